/*
 * Checks that an email and a password were entered, then signs in with the trimmed email and the
 * password as typed. On success it navigates to SuccessfulLoginUrl; on failure it shows the
 * message that the service returned.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Authentication
{
    /// <summary>
    /// The sign-in form. A good sign-in navigates to SuccessfulLoginUrl.
    /// </summary>
    public partial class CmpLogin : ComponentBase
    {
        [Inject]
        private IAuthenticationService authService { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        [Parameter] public string Title { get; set; }
        [Parameter] public string SuccessfulLoginUrl { get; set; }
        [Parameter] public string ForceChangePasswordUrl { get; set; }
        [Parameter] public string CreateAccountUrl { get; set; }
        [Parameter] public bool HideCreateAccount { get; set; }
        [Parameter] public bool HideHelp { get; set; }
        [Parameter] public string ForgotPasswordUrl { get; set; }
        [Parameter] public string MfaUserUrl { get; set; }
        [Parameter] public string MfaDeviceUrl { get; set; }
        [Parameter] public RenderFragment Help { get; set; }
        [Parameter] public RenderFragment Terms { get; set; }

        private string _email;
        private string _password;
        private string _errorMessage = null;

        private async Task LoginAsync()
        {
            // Reset so that a previous failure's message does not linger.
            _errorMessage = null;
            // Whitespace counts as a missing email, but the password is checked only for null or
            // empty, so a password of spaces is sent as it is.
            if (string.IsNullOrWhiteSpace(_email) || string.IsNullOrEmpty(_password))
            {
                _errorMessage = "Please enter your email and password.";
                return;
            }

            // Only the email is trimmed; the password must reach the service unchanged.
            var result = await authService.LoginAsync(_email.Trim(), _password);
            if (result.IsSuccess)
                navManager.NavigateTo(SuccessfulLoginUrl);
            else
                _errorMessage = result.Message;
        }
    }
}
