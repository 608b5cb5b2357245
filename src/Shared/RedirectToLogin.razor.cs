/*
 * Sends the user to the login page when they are anonymous or their token only allows a password
 * change or MFA step, passing the current address as the return target. Fully signed-in users go
 * to the site root instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace VelraTo.Client.Shared
{
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }

        [Inject]
        NavigationManager Navigation { get; set; }

        /// <summary>
        /// Renders nothing; all the work happens during initialization.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }

        protected override async Task OnInitializedAsync()
        {
            string navUri = Navigation.Uri;
            var authState = await authStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            bool isAuthenticated = user.Identity.IsAuthenticated;
            if (!isAuthenticated) // Not even partially authenticated
            {
                // A forced load leaves client-side routing so the server handles the login page.
                Navigation.NavigateTo(GetChallengeUri(navUri), true);
            }
            else
            {
                // Check to see if fully authenticated (User logged in, no challenge)
                bool isFullAuth = !
                    (user.Claims.Any(c => c.Type == "grant_type" 
                                       && c.Value.Equals("access_token_passwordchange_only", StringComparison.OrdinalIgnoreCase)) 
                  || user.Claims.Any(c => c.Type == "grant_type" 
                                       && c.Value.Equals("access_token_mfa_only", StringComparison.OrdinalIgnoreCase)));

                // Either restricted grant_type value, matched case-insensitively, sends the user
                // back to the challenge.
                if (isFullAuth)
                {
                    Navigation.NavigateTo("/", false);
                }
                else
                {
                    Navigation.NavigateTo(GetChallengeUri(navUri), true);
                }
            }
        }

        private string GetChallengeUri(string navUri)
        {
            const string loginPath = "/user/auth/login";
            if (String.IsNullOrEmpty(navUri))
                return loginPath;

            return loginPath + "?redirectUri=" + WebUtility.UrlEncode(navUri);
        }

    }
}
