/*
 * Page reached after an account request, with the request's id in its route. Its resend action
 * asks the request service to send the verification email again for that id, passes on this page's
 * own redirectUri query value, and shows one of two messages depending on the answer.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.Common.Client.Blazor.Components.Helpers;
using VelraTo.Client.Shared;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    /// <summary>
    /// Shown once an account request is made: the verification email has gone out.
    /// </summary>
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/createaccountemailsent/regid/{RegId:guid}")]
    public partial class CreateAccountEmailSent : ComponentBase
    {
        [Inject] private IUserAccountRequestService userAccountRequestService { get; set; }
        [Inject] private NavigationManager navManager { get; set; }

        [Parameter]
        public Guid RegId { get; set; }

        private string _errorMessage = null;
        private string _infoMessage = null;

        private async Task ResendEmailClick()
        {
            // Both messages are cleared first, so after a second click only the newest outcome
            // shows.
            _infoMessage = null;
            _errorMessage = null;
            // A missing redirectUri becomes an empty string, and the value is URL-encoded before
            // it is given to the service.
            var redirectUrlParam = System.Net.WebUtility.UrlEncode(navManager.GetQueryStringParameter("redirectUri") ?? string.Empty);
            if (await userAccountRequestService.ResendCreateUserAccountEmailVerificationNotificationAsync(RegId, redirectUrlParam))
                _infoMessage = "Your verification email has been re-sent.  Please check your inbox.";
            else
                _errorMessage = "We were not able to re-send your verification email.";
        }
    }
}
