/*
 * Renders App at /staff in three sign-in states and checks where routing lands: an anonymous
 * visitor goes to login with the escaped address in redirectUri, the staff user sees the staff
 * page, and a user with the customer role goes home.
 */
using Bunit;

namespace VelraTo.Client.Tests;

public class RoutingTests : PortalTestContext
{
    [Fact]
    public void AnonymousVisitorAtAStaffPageGoesToLoginWithRedirectUri()
    {
        Nav.NavigateTo("/staff");
        Render<App>();

        // WaitFor retries for up to Wait, since the redirect can land after Render returns.
        WaitFor(() => Assert.Equal("http://localhost/user/auth/login?redirectUri=http%3A%2F%2Flocalhost%2Fstaff", Nav.Uri));
    }

    [Fact]
    public async Task StaffUserSeesTheStaffPage()
    {
        await SignInAsync(StaffEmail, StaffPassword);
        Nav.NavigateTo("/staff");
        var cut = Render<App>();

        cut.WaitForAssertion(() => Assert.Contains("Staff home page", cut.Markup), Wait);
        Assert.Contains("Hello, Sam Staff!", cut.Markup);
    }

    [Fact]
    public async Task SignedInUserWithoutTheRoleGoesHome()
    {
        Store.AddUser(new PortalStore.User { Email = "cara@northfield.edu", Name = "Cara", Role = "customer", PasswordHash = PortalStore.HashPassword("pw") });
        await SignInAsync("cara@northfield.edu", "pw");
        Nav.NavigateTo("/staff");
        Render<App>();

        WaitFor(() => Assert.Equal("http://localhost/", Nav.Uri));
    }
}
