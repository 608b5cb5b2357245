/*
 * Drives the Login and Logout pages and the stored token against the in-process back end, checking
 * the address reached, the signed-in user and the localStorage dictionary.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using VelraTo.Client.Pages.Customer.Authentication;

namespace VelraTo.Client.Tests;

public class SignInTests : PortalTestContext
{
    /// <summary>
    /// Types the credentials into #email and #password, then submits; the test reads the outcome
    /// from the returned component.
    /// </summary>
    private IRenderedComponent<Login> SubmitLogin(string email, string password)
    {
        var cut = Render<Login>();
        cut.Find("#email").Change(email);
        cut.Find("#password").Change(password);
        cut.Find("form").Submit();
        return cut;
    }

    [Fact]
    public async Task GoodPasswordGoesOnToTheRedirectTargetAndSignsIn()
    {
        Nav.NavigateTo("/user/auth/login?redirectUri=%2Fstaff");
        SubmitLogin(StaffEmail, StaffPassword);

        WaitFor(() => Assert.EndsWith("/staff", Nav.Uri));
        Assert.Equal("Sam Staff", (await UserAsync()).Identity.Name);
    }

    [Fact]
    public void WrongPasswordShowsTheRefusalAndStoresNoToken()
    {
        var cut = SubmitLogin(StaffEmail, "wrong");

        cut.WaitForAssertion(() => Assert.Contains("not correct", cut.Find(".alert").TextContent), Wait);
        // An empty dictionary shows no token stayed in localStorage after the refusal.
        Assert.Empty(LocalStorage);
    }

    [Fact]
    public async Task LogoutSignsOutAndGoesHome()
    {
        await SignInAsync(StaffEmail, StaffPassword);

        Render<Logout>();

        WaitFor(() => Assert.EndsWith("/?logout=1", Nav.Uri));
        Assert.False((await UserAsync()).Identity.IsAuthenticated);
        Assert.Empty(LocalStorage);
    }

    [Fact]
    public async Task ExpiredTokenCountsAsSignedOutAndIsRemoved()
    {
        var storage = Services.GetRequiredService<ILocalStorageTimeSensitiveService>();
        await SignInAsync(StaffEmail, StaffPassword);
        // Overwrites the token under the same key with an expiry one second past, so the next read
        // treats it as expired and clears it.
        await storage.SetItemAsync(JwtAuthenticationStateProvider.TokenStorageKey, "token", DateTime.UtcNow.AddSeconds(-1));

        Assert.False((await UserAsync()).Identity.IsAuthenticated);
        Assert.Empty(LocalStorage);
    }
}
