/*
 * Signs the user out as soon as the page initializes and then sends them to the site root with
 * logout=1 in the query string; the page has no render content of its own.
 */
using System.Threading.Tasks;
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/logout")]
    public class Logout : ComponentBase
    {
        //==============================================================================================
        #region [ Declarations ]

        [Inject] private IAuthenticationService AuthService { get; set; }
        [Inject] private NavigationManager UriHelper { get; set; }

        #endregion

        //==============================================================================================
        #region [ Blazor Lifecycle Events ]

        protected override async Task OnInitializedAsync()
        {
            await AuthService.LogoutAsync();

            // Runs only after LogoutAsync completes, so the root page loads after sign-out has
            // finished.
            UriHelper.NavigateTo("/?logout=1");
        }

        #endregion
    }
}
