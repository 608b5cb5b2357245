using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MitaLix.Common.Client.Blazor.Components.Helpers;
//- Classes to this namespace
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse;
using VelraTo.Client.Shared;

namespace VelraTo.Client.Pages.Common.Authentication.sso
{
    [LayoutAttribute(typeof(LoginLayout))]
    [Route("/common/auth/sso/discourse")]
    public partial class Discourse : ComponentBase
    {
        //
        // External services config by Injection
        //
        [Inject]
        private IDiscourseSSOService discourseSSOService { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }

        /// <summary>
        /// This stays false unless the service rejects the payload and signature.
        /// </summary>
        private bool _ssoFailed = false;

        //
        // Methods
        //
        protected override async Task OnInitializedAsync() /* This runs after User arrives at this page or refreshes it. */
        {
            //
            // Collect query string from Discourse as parameters.
            //
            string payload = WebExtension.GetQueryStringParameter(navManager, "sso");
            string sig = WebExtension.GetQueryStringParameter(navManager, "sig");

            //
            // Check to see if user is logged in.
            //
            var authState = await authStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            if(user.Identity.IsAuthenticated){
                // Payload and signature are only checked for a signed-in user. Anyone else is sent
                // to log in first.
                var result = await discourseSSOService.TryAuthenticate(payload,sig); /* This calls our service we wrote to decode authentication */
                // On success the user leaves this page for the URL returned by the service.
                if(result.IsSuccess){
                    // Redirect user to location which will authenticate user with Discourse.
                    navManager.NavigateTo(result.DiscourseSSOUrl,false); /* This redirects the user to the 3rd party website */
                }else{
                    _ssoFailed = true; /* Shows the error message in Discourse.razor */
                }
            }else{
                // Redirect the user to the login page first, we will then kindly redirect the user back to this page after login.
                string queryString = new Uri(navManager.Uri).Query;
                Console.WriteLine("QueryString=" + queryString);
                // Uri.Query keeps its leading '?', or is empty when there is no query. The whole
                // path plus query is encoded as one redirectUri value, so its own '&' cannot split
                // the login query. For example, "?sso=a&sig=b" ends up as "%3Fsso%3Da%26sig%3Db".
                string urlEncodedQueryString = System.Net.WebUtility.UrlEncode("common/auth/sso/discourse" + queryString);
                navManager.NavigateTo("/user/auth/login?redirectUri=" + urlEncodedQueryString,false); /* This redirects the user to the login page */
            }
            
        }//method
    }//class
}//namespace
