/*
 * Drives a two-step password reset. SendCodeAsync checks the email, asks the service for a code
 * and sets _codeSent so the markup can move on to the code step. ResetPasswordAsync then checks
 * the code and both passwords before asking the service to set the new password, trimming the same
 * _email again. A good reset navigates to SuccessfulResetPasswordUrl, and Cancel navigates to
 * CancelResetPasswordUrl.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.User;

namespace MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Authentication
{
    /// <summary>
    /// Asks for a reset code for an email, then sets a new password with the emailed code.
    /// </summary>
    public partial class CmpForgotPassword : ComponentBase
    {
        [Inject]
        private IUserAccountService userAccountService { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        [Parameter] public string SuccessfulResetPasswordUrl { get; set; }
        [Parameter] public string CancelResetPasswordUrl { get; set; }

        private string _email;
        private string _code;
        private string _newPassword;
        private string _confirmPassword;
        private bool _codeSent = false;
        private string _errorMessage = null;
        private string _infoMessage = null;

        private async Task SendCodeAsync()
        {
            // Cleared first so that an old error does not stay on screen after a new attempt.
            _errorMessage = null;
            if (string.IsNullOrWhiteSpace(_email))
            {
                _errorMessage = "Please enter your email.";
                return;
            }

            await userAccountService.RequestPasswordResetCodeAsync(_email.Trim());
            // This is set whether or not the email has an account, because the request's result is
            // not read here; the info text is worded to fit either case.
            _codeSent = true;
            _infoMessage = "If an account has this email, we have sent a code to it. The code is good for 30 minutes.";
        }

        private async Task ResetPasswordAsync()
        {
            _errorMessage = null;
            // The checks run in order and stop at the first failure, so the service is called only
            // when every field is filled and both passwords match.
            if (string.IsNullOrWhiteSpace(_code) || string.IsNullOrEmpty(_newPassword) || string.IsNullOrEmpty(_confirmPassword))
                _errorMessage = "Please fill in every field.";
            else if (_newPassword != _confirmPassword)
                _errorMessage = "The passwords do not match.";
            else if (await userAccountService.ResetPasswordAsync(_email.Trim(), _code.Trim(), _newPassword))
                navManager.NavigateTo(SuccessfulResetPasswordUrl);
            else
                _errorMessage = "The code is wrong or has expired.";
        }

        private void Cancel()
        {
            navManager.NavigateTo(CancelResetPasswordUrl);
        }
    }
}
