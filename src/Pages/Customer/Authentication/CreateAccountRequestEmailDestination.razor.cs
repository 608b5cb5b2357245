/*
 * Completes account creation when the visitor arrives from a verification email link.
 * OnInitializedAsync reads the hash, uid and dt query values into a HashContextModel, requires uid
 * to parse as a Guid, and passes both to the create-account service. The outcome sets
 * workflowStatus, which picks which of three panels is visible: a wait spinner, a failure panel
 * with a resend button, or a success panel with a login button. The resend handler reuses the
 * parsed request id, and both handlers read redirectUri directly from the current URL rather than
 * from saved state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common.Adapters;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.Common.Client.Blazor.Components.Common;
using MitaLix.Common.Client.Blazor.Components.Helpers;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/createaccountemaildest")]
    public class CreateAccountRequestEmailDestination : ComponentBase
    {
        /// <summary>
        /// Each state matches one visible panel in BuildRenderTree; DefaultStatus is the waiting
        /// state held until initialization sets a result.
        /// </summary>
        internal enum eCreateAccountRequestDestinationStatus
        {
            DefaultStatus,
            CreateAccountSucceeded,
            CreateAccountFailed
        }

        //==============================================================================================
        #region [ Declarations ]

        [Inject] private IUserAccountRequestService userAccountRequestService { get; set; }
        [Inject] private ICreateAccountService createAccountService { get; set; }
        [Inject] private NavigationManager navManager { get; set; }
        private string _errorMessage = null;
        private string _infoMessage = null;
        /// <summary>
        /// Stays null when uid is missing or is not a Guid; ResendEmailClick checks it for that
        /// reason.
        /// </summary>
        private Guid? userAccountRequestId = null;
        /// <summary>
        /// Holds the three link values as read; every field is an empty string rather than null
        /// when its parameter is absent.
        /// </summary>
        private HashContextModel hashContext = null;

        eCreateAccountRequestDestinationStatus workflowStatus = eCreateAccountRequestDestinationStatus.DefaultStatus;

        #endregion
        //==============================================================================================
        #region [ Rendering ]

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The error and info alerts do not depend on workflowStatus and only ResendEmailClick
            // sets them, so they appear above whichever panel is current.
            if (_errorMessage != null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "alert alert-danger");
                builder.AddAttribute(2, "role", "alert");
                builder.AddContent(3, _errorMessage);
                builder.CloseElement();
            }

            if (_infoMessage != null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "alert alert-success");
                builder.AddAttribute(6, "role", "alert");
                builder.AddContent(7, _infoMessage);
                builder.CloseElement();
            }

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "id", "pleasewait");
            // All three panels are always in the markup; each gets a style from CssAdapter based
            // on whether workflowStatus matches its own state.
            builder.AddAttribute(10, "style", "padding-top: 50px; padding-bottom: 50px; " + CssAdapter.GetIsVisibleDisplayStyle(workflowStatus == eCreateAccountRequestDestinationStatus.DefaultStatus));
            builder.OpenComponent<CmpPleaseWait>(11);
            builder.AddAttribute(12, "Message", "Please wait ...");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "id", "emailVerifyFailed");
            builder.AddAttribute(15, "role", "alert");
            builder.AddAttribute(16, "class", "alert alert-warning");
            builder.AddAttribute(17, "style", CssAdapter.GetIsVisibleDisplayStyle(workflowStatus == eCreateAccountRequestDestinationStatus.CreateAccountFailed));
            builder.AddMarkupContent(18, "<h3>Something went wrong and your request could not be verified.</h3>");
            builder.AddMarkupContent(19, "<p>This could be due to the link in your email having expired.  Please click the 'Re-send verification email' button below to try again.  Once you receive the new email click the embedded link and follow the on-screen instructions.  If you continue to have problems please <a href=\"/user/help/contactus\">contact us</a> for assistance.</p>");
            builder.OpenElement(20, "p");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "class", "btn btn-lg btn-primary");
            // The resend button sits only in the failure panel, so it is offered only after
            // creation fails or the uid is unusable.
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendEmailClick));
            builder.AddContent(24, "Re-send verification email");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "id", "emailVerifySucceeded");
            builder.AddAttribute(27, "style", CssAdapter.GetIsVisibleDisplayStyle(workflowStatus == eCreateAccountRequestDestinationStatus.CreateAccountSucceeded));
            builder.AddMarkupContent(28, "<h1>Your account has been successfully created!</h1>");
            builder.AddMarkupContent(29, "<p>Your account is ready; you can login at any time.</p>");
            builder.OpenElement(30, "button");
            builder.AddAttribute(31, "class", "btn btn-lg btn-primary");
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginButtonClick));
            builder.AddContent(33, "Login");
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
        //==============================================================================================
        #region [ Lifecycle Events ]

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Only the three listed names are requested; a missing one makes FirstOrDefault return
            // null, which the ?? turns into an empty string.
            var queryStringParameters = navManager.GetQueryStringParameters(new[] { "hash", "uid", "dt" });
            hashContext = new HashContextModel()
            {
                Hash = queryStringParameters.FirstOrDefault(g => g.Name == "hash")?.Value ?? "",
                HashId = queryStringParameters.FirstOrDefault(g => g.Name == "uid")?.Value ?? "",
                HashDateStr = queryStringParameters.FirstOrDefault(g => g.Name == "dt")?.Value ?? ""
            };

            // double check it's a guid so it doesn't break the next if statement
            var userAccountRequestIdStr = hashContext.HashId;
            // Example: uid "abc" fails TryParse and gives null, a blank uid gives null without
            // parsing, and a well-formed Guid string gives that Guid.
            userAccountRequestId = string.IsNullOrWhiteSpace(userAccountRequestIdStr) || (!Guid.TryParse(userAccountRequestIdStr, out Guid id)) ?
                                        null :
                                        id;

            // if the user account request id is missing then it's no point continuing
            if (!userAccountRequestId.HasValue)
            {
                // Returning here skips the service call, so the failure panel shows without any
                // request being made.
                workflowStatus = eCreateAccountRequestDestinationStatus.CreateAccountFailed;
                return;
            }

            // this is the point where the email is confirmed and the account is created
            var userId = await createAccountService.CreateUserAccountAsync(hashContext, userAccountRequestId.Value);
            // Both null and Guid.Empty count as failure; any other Guid counts as success.
            var isSuccess = userId.HasValue && userId.Value != Guid.Empty;

            workflowStatus = isSuccess ?
                                eCreateAccountRequestDestinationStatus.CreateAccountSucceeded :
                                eCreateAccountRequestDestinationStatus.CreateAccountFailed;
        }

        #endregion

        //==============================================================================================
        #region [ Private Methods ]

        private void LoginButtonClick()
        {
            // A missing redirectUri becomes an empty string before encoding, so the login URL
            // always carries the parameter.
            var redirectUrlParam = System.Net.WebUtility.UrlEncode(navManager.GetQueryStringParameter("redirectUri") ?? string.Empty);
            navManager.NavigateTo("/user/auth/login?redirectUri=" + redirectUrlParam);
        }

        private async void ResendEmailClick()
        {
            // Both messages are cleared first so an alert from an earlier attempt does not stay
            // beside the new result.
            _infoMessage = null;
            _errorMessage = null;

            // make sure we have an entity, otherwise it's no point carrying on
            if (!userAccountRequestId.HasValue)
            {
                // Reached when the link's uid was missing or invalid, because the failure panel
                // and this button are shown in that case.
                _errorMessage = "Missing registration id.  Can't re-send.";
                StateHasChanged();
                return;
            }

            // if we do then we can try resending the email transaction
            var redirectUrlParam = System.Net.WebUtility.UrlEncode(navManager.GetQueryStringParameter("redirectUri") ?? string.Empty);
            // The redirect URI is passed already URL-encoded, so the service receives the encoded
            // form. The result is not checked, so the confirmation message always follows once the
            // call returns.
            // A call that throws, such as on a network failure, shows an error instead of ending the
            // app from this async void handler.
            try { await userAccountRequestService.ResendCreateUserAccountEmailVerificationNotificationAsync(userAccountRequestId.Value, redirectUrlParam); }
            catch (Exception)
            {
                // Only a thrown call reaches here; a call that returns normally always ends with
                // the success message below.
                _errorMessage = "There was a problem and we were not able to re-send your verification email.  Please try again.";
                StateHasChanged();
                return;
            }

            // Shown after the awaited call returns, and the explicit re-render is needed because
            // this runs after an await in an async void handler.
            _infoMessage = "Your verification email has been re-sent.  Please check your inbox.";
            StateHasChanged();
        }

        #endregion
    }
}
