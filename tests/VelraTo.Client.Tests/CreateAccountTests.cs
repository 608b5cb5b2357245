/*
 * Drives the account-request form through bUnit. RenderForm waits for the school list before
 * anything is typed. SubmitForm fills every field and submits; only the email and the confirming
 * password vary between calls. The tests use the navigation address, the markup and the emails
 * read back per address to check three outcomes of a submit: a recognised suffix, an existing
 * account and an unrecognised suffix. They also check the two form errors that send no request.
 */
using Bunit;
using VelraTo.Client.Pages.Admin.UserAuthentication;
using VelraTo.Client.Pages.Customer.Authentication;

namespace VelraTo.Client.Tests;

public class CreateAccountTests : PortalTestContext
{
    private IRenderedComponent<CreateAccount> RenderForm()
    {
        var cut = Render<CreateAccount>();
        // Waits until a school with value 1 is listed, since SubmitForm selects that value.
        cut.WaitForAssertion(() => cut.Find("#school option[value='1']"), Wait);
        return cut;
    }

    private IRenderedComponent<CreateAccount> SubmitForm(string email, string confirmPassword = "Ann-Pass1")
    {
        var cut = RenderForm();
        var fields = new (string, object)[]
        {
            ("email", email), ("firstname", "Ann"), ("lastname", "Lee"), ("school", "1"), ("department", "Math"),
            ("jobtitle", "Teacher"), ("password", "Ann-Pass1"), ("confirmpassword", confirmPassword), ("doesagree", true)
        };
        foreach (var (id, value) in fields)
            cut.Find("#" + id).Change(value);
        cut.Find("form").Submit();
        return cut;
    }

    [Fact]
    public void RecognisedSuffixEmailsAVerificationLinkAndResendsIt()
    {
        Nav.NavigateTo("/user/auth/createaccount?redirectUri=%2Fstaff");
        SubmitForm("ann@northfield.edu");

        // The redirectUri given to the form is carried on to the sent page and is still
        // percent-encoded there.
        WaitFor(() => Assert.Matches(@"/user/auth/createaccountemailsent/regid/[0-9a-f-]{36}\?redirectUri=%2Fstaff$", Nav.Uri));
        // The request id is the path segment before the query: for
        // ".../regid/<id>?redirectUri=%2Fstaff", splitting on '/' and '?' leaves
        // "redirectUri=%2Fstaff" last and the id second to last.
        string requestId = Nav.Uri.Split('/', '?')[^2];
        Assert.Contains($"http://localhost/user/auth/createaccountemaildest?hash=", Link(Assert.Single(Emails("ann@northfield.edu"))));
        Assert.Contains($"uid={requestId}", Emails("ann@northfield.edu")[0]);

        var sent = Render<CreateAccountEmailSent>(p => p.Add(c => c.RegId, Guid.Parse(requestId)));
        sent.Find("button").Click();
        sent.WaitForAssertion(() => Assert.Contains("re-sent", sent.Find(".alert-success").TextContent), Wait);
        // The resend writes a second email to the same address, so the count goes from one to two.
        Assert.Equal(2, Emails("ann@northfield.edu").Length);
    }

    [Fact]
    public void ExistingAccountGivesALinkToLogIn()
    {
        var cut = SubmitForm(StaffEmail);

        cut.WaitForAssertion(() => Assert.Contains("already exists", cut.Markup), Wait);
        Assert.NotNull(cut.Find("a[href='/user/auth/login']"));
        // An empty outbox folder shows that no email of any kind was written.
        Assert.Empty(Directory.GetFiles(OutboxFolder));
    }

    [Fact]
    public void UnrecognisedSuffixGoesToStaffWhoSeeTheRequest()
    {
        var cut = SubmitForm("bob@unknown.org");

        cut.WaitForAssertion(() => Assert.Contains("staff for review", cut.Markup), Wait);
        Nav.NavigateTo(Link(Assert.Single(Emails("staff@portal.example"))));
        var page = Render<OverrideAddUserAccount>();

        Assert.Contains("bob@unknown.org", page.Markup);
        Assert.Contains("Northfield College (1)", page.Markup);
        // The staff page turns the request into an invitation link for the createaccountu page.
        Assert.StartsWith("http://localhost/user/auth/createaccountu?account=", page.Find("textarea").TextContent);
        // The requester is sent nothing at this stage; only the staff address gets an email.
        Assert.Empty(Emails("bob@unknown.org"));
    }

    [Fact]
    public void MissingFieldOrUnequalPasswordsGiveAMessageAndNoRequest()
    {
        var empty = RenderForm();
        empty.Find("form").Submit();
        empty.WaitForAssertion(() => Assert.Contains("Please fill in every field.", empty.Find(".alert-danger").TextContent), Wait);

        var unequal = SubmitForm("ann@northfield.edu", confirmPassword: "other");
        unequal.WaitForAssertion(() => Assert.Contains("do not match", unequal.Find(".alert-danger").TextContent), Wait);
        Assert.Empty(Directory.GetFiles(OutboxFolder));
    }
}
