/*
 * Covers the invitation link and the email verification link. InvitationLink builds the base64
 * account query that the createaccountu page reads, with the password already hashed.
 * OpenVerificationLinkAsync makes a request through the request service and navigates to the link
 * in the single email it causes. RenderDestination waits until the named panel of the destination
 * page is shown. The tests check that a link creates the account once, and that a changed, reused
 * or day-old link shows the failure panel.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Bunit;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using VelraTo.Client.Pages.Customer.Authentication;
using Microsoft.Extensions.DependencyInjection;

namespace VelraTo.Client.Tests;

public class InvitationAndVerificationTests : PortalTestContext
{
    private const string DanEmail = "dan@unknown.org";
    private const string DanPassword = "Dan-Pass1";

    private static string InvitationLink(string email)
    {
        // Each value is percent-encoded, so a hashed password's '+', '/' and '=' reach the page as
        // they are. The base64 of the whole text is then appended without escaping.
        string account = $"email={Uri.EscapeDataString(email)}&firstname=Dan&lastname=Ray&schoolid=1&title=Dean"
            + $"&password={Uri.EscapeDataString(PortalStore.HashPassword(DanPassword))}&doesagree=true";
        return "/user/auth/createaccountu?account=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(account));
    }

    /// <summary>
    /// Makes Dan's account request and opens the link of its verification email.
    /// </summary>
    private async Task<string> OpenVerificationLinkAsync()
    {
        await Services.GetRequiredService<IUserAccountRequestService>().CreateUserAccountRequestFromUrlAsync(new CreateAccountRequestFromUrlModel
        {
            Email = DanEmail, FirstName = "Dan", LastName = "Ray", SchoolId = 1, HashedPassword = PortalStore.HashPassword(DanPassword)
        });
        string link = Link(Assert.Single(Emails(DanEmail)));
        Nav.NavigateTo(link);
        return link;
    }

    private IRenderedComponent<CreateAccountRequestEmailDestination> RenderDestination(string panel)
    {
        var cut = Render<CreateAccountRequestEmailDestination>();
        // The page shows a panel by setting display: block in its style, so this waits for that
        // style rather than for the element to exist.
        cut.WaitForAssertion(() => Assert.Contains("display: block", cut.Find(panel).GetAttribute("style")), Wait);
        return cut;
    }

    [Fact]
    public void InvitationLinkMakesARequestAndEmailsItsVerificationLink()
    {
        Nav.NavigateTo(InvitationLink(DanEmail));
        Render<CreateAccountFromUrl>().Find("button").Click();

        WaitFor(() => Assert.Matches("/user/auth/createaccountemailsent/regid/[0-9a-f-]{36}", Nav.Uri));
        Assert.Contains("/user/auth/createaccountemaildest?hash=", Assert.Single(Emails(DanEmail)));
    }

    [Fact]
    public void InvitationForAnExistingAccountShowsTheLogInPrompt()
    {
        Nav.NavigateTo(InvitationLink(StaffEmail));
        var cut = Render<CreateAccountFromUrl>();
        cut.Find("button").Click();

        cut.WaitForAssertion(() => Assert.Contains("Your account already exists", cut.Markup), Wait);
        cut.Find("button").Click();
        // The invitation carries no redirect address, so the login page gets an empty redirectUri.
        WaitFor(() => Assert.Equal("http://localhost/user/auth/login?redirectUri=", Nav.Uri));
    }

    [Fact]
    public async Task VerificationLinkCreatesTheAccountOnce()
    {
        string link = await OpenVerificationLinkAsync();
        RenderDestination("#emailVerifySucceeded");

        // Signing in with the invited password proves the account was created from the request's
        // stored hash.
        Assert.True((await SignInAsync(DanEmail, DanPassword)).IsSuccess);

        // Opening the same link again, once the account exists, must show the failure panel.
        Nav.NavigateTo(link);
        RenderDestination("#emailVerifyFailed");
    }

    [Fact]
    public async Task TamperedLinkFailsAndResendWritesANewEmail()
    {
        string link = await OpenVerificationLinkAsync();
        // Inserting a 0 at the start of the hash value makes it differ from the signature, so the
        // link fails.
        Nav.NavigateTo(link.Replace("hash=", "hash=0"));
        var cut = RenderDestination("#emailVerifyFailed");

        cut.Find("#emailVerifyFailed button").Click();

        cut.WaitForAssertion(() => Assert.Contains("re-sent", cut.Find(".alert-success").TextContent), Wait);
        // The resend writes a second verification email, and the tampered link has not created the
        // account.
        Assert.Equal(2, Emails(DanEmail).Length);
        Assert.False((await SignInAsync(DanEmail, DanPassword)).IsSuccess);
    }

    [Fact]
    public async Task LinkOlderThanADayFails()
    {
        string link = await OpenVerificationLinkAsync();
        string uid = Regex.Match(link, "uid=([^&]+)").Groups[1].Value;
        // Going back 25 hours puts the link one hour past the 24-hour limit.
        string dt = DateTime.UtcNow.AddHours(-25).ToString("yyyyMMddHHmmss");
        // The hash is made as the verification signature is: lower-case hex HMAC-SHA256 over
        // "uid|dt". With this key, the link differs from a fresh one only in its age.
        string hash = Convert.ToHexStringLower(HMACSHA256.HashData(
            Encoding.UTF8.GetBytes("stand-in verification-link key: change it for any real use"), Encoding.UTF8.GetBytes($"{uid}|{dt}")));
        Nav.NavigateTo($"/user/auth/createaccountemaildest?hash={hash}&uid={uid}&dt={dt}");

        RenderDestination("#emailVerifyFailed");
    }
}
