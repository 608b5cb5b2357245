/*
 * Checks that the home page shows the logged-out alert for logout=1 and no alert markup without
 * it.
 */
using Bunit;
using Index = VelraTo.Client.Pages.Customer.Index;

namespace VelraTo.Client.Tests;

public class HomePageTests : PortalTestContext
{
    [Fact]
    public void ShowsTheLoggedOutAlertOnlyAfterLogout()
    {
        Nav.NavigateTo("/?logout=1");
        Assert.Contains("logged out", Render<Index>().Markup);

        Nav.NavigateTo("/");
        Assert.DoesNotContain("alert", Render<Index>().Markup);
    }
}
