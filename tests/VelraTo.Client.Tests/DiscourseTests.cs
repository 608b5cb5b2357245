/*
 * Tests the Discourse sign-on page with a payload built as a forum would send it: a nonce and a
 * return address, base64-encoded and signed with the test secret. A signed-in user is sent to the
 * return address with a newly signed payload. A wrong signature leaves the address unchanged. A
 * signed-out user goes to the login page with the whole page address as redirectUri.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using VelraTo.Client.Pages.Common.Authentication.sso;

namespace VelraTo.Client.Tests;

public class DiscourseTests : PortalTestContext
{
    private const string Secret = "stand-in discourse secret";
    private const string ReturnUrl = "http://forum.test/session/sso_login";

    private static string Sign(string text) =>
        Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(Secret), Encoding.UTF8.GetBytes(text)));

    private static readonly string Payload =
        Convert.ToBase64String(Encoding.UTF8.GetBytes("nonce=n-42&return_sso_url=" + Uri.EscapeDataString(ReturnUrl)));

    private static string PageAddress(string sig) =>
        $"/common/auth/sso/discourse?sso={Uri.EscapeDataString(Payload)}&sig={sig}";

    [Fact]
    public async Task SignedInUserIsSentBackToTheForumWithASignedPayload()
    {
        await SignInAsync(StaffEmail, StaffPassword);
        Nav.NavigateTo(PageAddress(Sign(Payload)));
        Render<Discourse>();

        WaitFor(() => Assert.StartsWith(ReturnUrl + "?", Nav.Uri));
        var back = QueryHelpers.ParseQuery(new Uri(Nav.Uri).Query);
        // The outgoing payload must carry a lower-case hex signature made with the same secret.
        Assert.Equal(Sign(back["sso"]), back["sig"]);
        var sso = QueryHelpers.ParseQuery(Encoding.UTF8.GetString(Convert.FromBase64String(back["sso"])));
        Assert.Equal("n-42", sso["nonce"]);
        Assert.Equal(StaffEmail, sso["email"]);
    }

    [Fact]
    public async Task BadSignatureLeavesTheUserOnThePage()
    {
        await SignInAsync(StaffEmail, StaffPassword);
        string address = PageAddress(Sign(Payload + "x"));
        Nav.NavigateTo(address);
        Render<Discourse>();

        // Nothing here can be awaited, so half a second gives the page time to navigate if it were
        // going to.
        await Task.Delay(500);
        Assert.Equal("http://localhost" + address, Nav.Uri);
    }

    [Fact]
    public void SignedOutUserGoesToLoginAndBack()
    {
        string address = PageAddress(Sign(Payload));
        Nav.NavigateTo(address);
        Render<Discourse>();

        // The address loses its leading slash and is percent-encoded whole, including its own
        // query.
        WaitFor(() => Assert.Equal("http://localhost/user/auth/login?redirectUri=" + Uri.EscapeDataString(address.TrimStart('/')), Nav.Uri));
    }
}
