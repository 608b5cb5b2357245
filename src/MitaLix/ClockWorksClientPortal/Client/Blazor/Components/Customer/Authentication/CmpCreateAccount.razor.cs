/*
 * Collects an account request into _req, checks it in the browser and sends it through
 * IUserAccountRequestService, after loading the school list when the component starts. The
 * redirect URI from the query string is stored on the request at start and carried on to the
 * email-sent page. Each result of the request leads to exactly one outcome: navigation, the
 * already-exists flag, an info message or an error message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Common.Schools;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using MitaLix.Common.Client.Blazor.Components.Helpers;

namespace MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Customer.Authentication
{
    /// <summary>
    /// The account form. A request from a known email suffix leads to the email-sent page; one
    /// from an unknown suffix goes to staff for review.
    /// </summary>
    public partial class CmpCreateAccount : ComponentBase
    {
        [Inject]
        private IUserAccountRequestService userAccountRequestService { get; set; }

        [Inject]
        private ISchoolService schoolService { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        /// <summary>
        /// Bound by the form and sent as it is; RedirectUri is filled in when the component starts.
        /// </summary>
        private CreateAccountRequestModel _req = new CreateAccountRequestModel();
        private List<SchoolModel> _schools = new List<SchoolModel>();
        private string _confirmPassword;
        private bool _accountAlreadyExists = false;
        private string _errorMessage = null;
        private string _infoMessage = null;

        /// <summary>
        /// Runs once before the first render; the school list feeds the school choice.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _req.RedirectUri = navManager.GetQueryStringParameter("redirectUri");
            _schools = await schoolService.GetSchoolsAsync();
        }

        private async Task CreateAccountAsync()
        {
            // All three outcome fields are reset so that only the latest attempt's result shows.
            _errorMessage = null;
            _infoMessage = null;
            _accountAlreadyExists = false;

            // SchoolId 0 is the int default, so it counts as no school chosen. Any blank text
            // field, including a password made only of spaces, stops the request here.
            if (new[] { _req.Email, _req.FirstName, _req.LastName, _req.Department, _req.JobTitle, _req.Password }.Any(string.IsNullOrWhiteSpace) || _req.SchoolId == 0)
            {
                _errorMessage = "Please fill in every field.";
                return;
            }
            if (_req.Password != _confirmPassword)
            {
                _errorMessage = "The passwords do not match.";
                return;
            }
            if (!_req.IAgreeToTermsAndPrivacy)
            {
                _errorMessage = "Please agree to the terms of use and the privacy policy.";
                return;
            }

            var resp = await userAccountRequestService.CreateUserAccountRequestAsync(_req);
            // The request id goes in the path and the redirect URI goes URL-encoded in the query,
            // with null treated as empty; for example '/home?x=1' becomes
            // '?redirectUri=%2Fhome%3Fx%3D1'. Both None and
            // ApiCallToGetUserByEmailReturnedException fall through to the general error.
            if (resp.IsSuccess)
                navManager.NavigateTo($"/user/auth/createaccountemailsent/regid/{resp.UserIdOrUserAccountRequestId}?redirectUri={WebUtility.UrlEncode(_req.RedirectUri ?? string.Empty)}");
            else if (resp.FailResult == eCreateUserAccountRequestFailResultModel.UserAccountAlreadyExists)
                _accountAlreadyExists = true;
            else if (resp.FailResult == eCreateUserAccountRequestFailResultModel.EmailSuffixNotRecognized)
                _infoMessage = "We do not recognise your email address, so your request has gone to our staff for review. We will email you once your account is ready to be set up.";
            else
                _errorMessage = "There was a problem and we were not able to create your account.  Please try again later.";
        }
    }
}
