/*
 * Turns one base64 query value into an account-creation request and lets the visitor submit it. On
 * initialization the "account" value is decoded from base64 as UTF-8 text, split on '&' into
 * name/value pairs, and the pairs fill a request model held in _req. The setup button sends _req
 * to the user-account request service. The response either moves on to the email-sent page or sets
 * _errorMessage or _accountAlreadyExists and re-renders, which switches the view to an alert. Both
 * navigation paths carry _req.RedirectUri forward, URL-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using MitaLix.Common.Client.Blazor.Components.Helpers;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/createaccountu")]
    public class CreateAccountFromUrl : ComponentBase
    {
        //==============================================================================================
        #region [ Declarations ]

        [Inject] private IUserAccountRequestService userAccountRequestService { get; set; }
        [Inject] private NavigationManager navManager { get; set; }
        /// <summary>
        /// Null means no error alert; any non-null text is shown in a danger alert above whichever
        /// branch below is rendered.
        /// </summary>
        private string _errorMessage = null;
        /// <summary>
        /// When true, the login prompt replaces the setup button; only the UserAccountAlreadyExists
        /// result sets it.
        /// </summary>
        private bool _accountAlreadyExists = false;

        /// <summary>
        /// Built once in OnInitialized and read by both click handlers, so a click depends on
        /// initialization having filled it.
        /// </summary>
        private CreateAccountRequestFromUrlModel _req = null;

        /// <summary>
        /// Decoded text of the account value, in query-string form, e.g.
        /// "firstname=X&amp;schoolid=7&amp;signup=true" before it is split.
        /// </summary>
        private string _account { get; set; }

        #endregion
        //==============================================================================================
        #region [ Rendering ]

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "padding-top: 0; padding-bottom: 18px;");
            builder.AddAttribute(2, "class", "row");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-8 offset-md-2 shadow");
            builder.AddAttribute(5, "style", "padding-top: 36px; padding-bottom: 76px;");

            // The error alert does not exclude the branches below, so an error can show above
            // either the login prompt or the setup button.
            if (_errorMessage != null)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "alert alert-danger");
                builder.AddAttribute(8, "role", "alert");
                builder.AddContent(9, _errorMessage);
                builder.CloseElement();
            }

            if (_accountAlreadyExists)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "alert alert-info");
                builder.AddAttribute(12, "role", "alert");
                builder.AddMarkupContent(13, "<div>Your account already exists. Please click on the 'Login' button below to login to your account.</div>");
                builder.OpenElement(14, "button");
                builder.AddAttribute(15, "class", "btn btn-lg btn-primary");
                // The handler is bound through EventCallback so the click runs on this component.
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginButtonClick));
                builder.AddContent(17, "Log in to your account");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(18, "<h2>Create Account</h2>");
                builder.AddMarkupContent(19, "<div style=\"padding-bottom: 24px; padding-top: 12px;\">Your account is ready to be setup.  Please click the button below to begin.</div>");
                builder.OpenElement(20, "button");
                builder.AddAttribute(21, "class", "btn btn-lg btn-primary");
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BtnCreateAccountClick));
                builder.AddContent(23, "Setup Account");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
        //==============================================================================================
        #region [ Lifecycle Events ]

        protected override void OnInitialized()
        {
            var account = navManager.GetQueryStringParameter("account");
            // convert the string back from base64

            _account = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(account));

            // split it into query params
            string[] rawParams = _account.Split('&');

            // split each parameter into two parts - name and value
            var items = new List<QueryStringParameter>();
            // Each raw piece becomes one named item, or is skipped; later lookups search items by
            // lower-case name.
            foreach (string rawParam in rawParams)
            {
                int equalIndex = rawParam.IndexOf('=');
                // A value below 1 skips pieces with no '=' (IndexOf gives -1) and pieces with an
                // empty name such as "=x" (index 0).
                if (equalIndex < 1) continue;

                // Names are trimmed and lower-cased, so " FirstName =X" matches the lookup key
                // "firstname"; values are trimmed and then URL-decoded, so "Smith%20Jr" or
                // "Smith+Jr" both become "Smith Jr".
                string name = rawParam.Substring(0, equalIndex).ToLower().Trim();
                string value = System.Net.WebUtility.UrlDecode(rawParam.Substring(equalIndex + 1).Trim());

                // now add it to our items collection
                if (items.Any(g => g.Name == name)) continue;    // duplicate item; don't replace it as we take the first one
                items.Add(new QueryStringParameter(name, value));
            }

            // populate the fields from the query string
            _req = new CreateAccountRequestFromUrlModel()
            {
                Email = items.GetQueryStringParameterString("email"),
                FirstName = items.GetQueryStringParameterString("firstname"),
                LastName = items.GetQueryStringParameterString("lastname"),
                Department = items.GetQueryStringParameterString("department"),
                SchoolId = items.GetQueryStringParameterInt("schoolid"),
                JobTitle = items.GetQueryStringParameterString("title"),
                RedirectUri = items.GetQueryStringParameterString("redirecturi"),
                HashedPassword = items.GetQueryStringParameterString("password"),
                SignUpForNewsletter = items.GetQueryStringParameterBool("signup"),
                IAgreeToTermsAndPrivacy = items.GetQueryStringParameterBool("doesagree"),
            };

            base.OnInitialized();
        }

        #endregion

        //==============================================================================================
        #region [ Private Methods ]

        private async void BtnCreateAccountClick()
        {
            // navigate to the create account email destination page
            // A call that throws, such as on a network failure, gets the general message below
            // instead of ending the app from this async void handler.
            CreateUserAccountRequestResultModel resp;
            try { resp = await userAccountRequestService.CreateUserAccountRequestFromUrlAsync(_req); }
            catch (Exception) { resp = new CreateUserAccountRequestResultModel(); }

            // On success the returned id goes into the path and the redirect URI into the query; a
            // null RedirectUri becomes an empty string before encoding, so the redirectUri
            // parameter is always present.
            if (resp.IsSuccess)
                navManager.NavigateTo($"/user/auth/createaccountemailsent/regid/{resp.UserIdOrUserAccountRequestId}?redirectUri={System.Net.WebUtility.UrlEncode(_req.RedirectUri ?? string.Empty)}");
            else
            {
                // Only two fail results get their own handling; any other value falls to the
                // general message in the last branch.
                if (resp.FailResult == eCreateUserAccountRequestFailResultModel.ApiCallToGetUserByEmailReturnedException)
                {
                    _errorMessage = "There was a problem and we were not able to create your account.  The support team has been notified; we will look into this and get back to you shortly.";
                    // The field changes after an await inside an async void handler, so an
                    // explicit re-render is needed for the alert to appear.
                    StateHasChanged();
                }
                else if (resp.FailResult == eCreateUserAccountRequestFailResultModel.UserAccountAlreadyExists)
                {
                    _accountAlreadyExists = true;
                    // Re-rendering with this flag set swaps the setup button for the login prompt.
                    StateHasChanged();
                }
                else
                {
                    _errorMessage = "There was a problem and we were not able to create your account.  If you clicked on the link you received in your email, please contact us at support@helpdesk.example for assistance.";
                    StateHasChanged();
                }
            }
        }

        private void LoginButtonClick()
        {
            // Reads _req, so this relies on OnInitialized having built the request; a null
            // RedirectUri is sent as an empty parameter.
            navManager.NavigateTo("/user/auth/login?redirectUri=" + System.Net.WebUtility.UrlEncode(_req.RedirectUri ?? string.Empty));
        }
        #endregion
    }
}
