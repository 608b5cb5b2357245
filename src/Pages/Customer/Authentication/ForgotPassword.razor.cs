/*
 * Renders the shared forgot-password component as this page and points it back to the login route,
 * both after a successful reset and after a cancel.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Authentication;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/forgotpassword")]
    public class ForgotPassword : ComponentBase
    {
        #region [ Declarations ]

        [Inject] private NavigationManager navManager { get; set; }

        #endregion

        #region [ Rendering ]

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CmpForgotPassword>(0);
            // Both outcome URLs are the same login route, with no redirect parameter added.
            builder.AddAttribute(1, "SuccessfulResetPasswordUrl", "/user/auth/login");
            builder.AddAttribute(2, "CancelResetPasswordUrl", "/user/auth/login");
            builder.CloseComponent();
        }

        #endregion
    }
}
