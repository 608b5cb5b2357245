/*
 * Runs the forgot-password page end to end. ResetWith asks for the staff user's code, takes the
 * six-digit code from the single email and submits either that code or one made from it, together
 * with a new password. Sign-in attempts afterwards show which password now holds.
 */
using System.Text.RegularExpressions;
using Bunit;
using VelraTo.Client.Pages.Customer.Authentication;

namespace VelraTo.Client.Tests;

public class ForgotPasswordTests : PortalTestContext
{
    /// <summary>
    /// Asks for the staff user's code, then submits the code that chooseCode makes of it, with a new password.
    /// </summary>
    private IRenderedComponent<ForgotPassword> ResetWith(Func<string, string> chooseCode)
    {
        var cut = Render<ForgotPassword>();
        cut.Find("#email").Change(StaffEmail);
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => cut.Find("#code"), Wait);
        // The pattern \b\d{6}\b takes the first run of exactly six digits, which is how the code
        // appears, zero-padded, in the email.
        string code = Regex.Match(Assert.Single(Emails(StaffEmail)), @"\b\d{6}\b").Value;

        cut.Find("#code").Change(chooseCode(code));
        cut.Find("#newpassword").Change("New-Pass1");
        cut.Find("#confirmpassword").Change("New-Pass1");
        cut.Find("form").Submit();
        return cut;
    }

    [Fact]
    public async Task CodeFromTheEmailSetsTheNewPassword()
    {
        ResetWith(code => code);

        WaitFor(() => Assert.Equal("http://localhost/user/auth/login", Nav.Uri));
        Assert.False((await SignInAsync(StaffEmail, StaffPassword)).IsSuccess);
        Assert.True((await SignInAsync(StaffEmail, "New-Pass1")).IsSuccess);
    }

    [Fact]
    public async Task WrongCodeGivesAMessageAndKeepsThePassword()
    {
        // Any code other than the real one will do. Choosing between two fixed codes guarantees a
        // difference: a real code of 000000 gives 000001, and any other real code gives 000000.
        var cut = ResetWith(code => code == "000000" ? "000001" : "000000");

        cut.WaitForAssertion(() => Assert.Contains("wrong or has expired", cut.Find(".alert-danger").TextContent), Wait);
        Assert.True((await SignInAsync(StaffEmail, StaffPassword)).IsSuccess);
    }
}
