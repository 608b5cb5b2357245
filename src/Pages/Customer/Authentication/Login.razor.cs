/*
 * Hosts the shared login component and supplies the routes, flags and two markup fragments it is
 * given as parameters. The successful-login target is computed on each render from the injected
 * navigation manager, while the other targets are fixed routes among the authentication pages. The
 * help and terms content is passed as render fragments, which the login component renders wherever
 * it places them.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Authentication;
using MitaLix.Common.Client.Blazor.Components.Helpers;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/login")]
    public class Login : ComponentBase
    {
        //==============================================================================================
        #region [ Declarations ]

        [Inject] private NavigationManager navManager { get; set; }

        #endregion

        //==============================================================================================
        #region [ Rendering ]

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CmpLogin>(0);
            builder.AddAttribute(1, "Title", "Login");
            // Evaluated each time the tree is built, so it reflects the navigation state at that
            // render and is not cached.
            builder.AddAttribute(2, "SuccessfulLoginUrl", navManager.GetLoginRedirectUri());
            builder.AddAttribute(3, "ForceChangePasswordUrl", "/user/auth/fchangepwd");
            builder.AddAttribute(4, "CreateAccountUrl", "/user/auth/createaccount");
            builder.AddAttribute(5, "HideCreateAccount", false);
            builder.AddAttribute(6, "HideHelp", true);
            builder.AddAttribute(7, "ForgotPasswordUrl", "/user/auth/forgotpassword");
            builder.AddAttribute(8, "MfaUserUrl", "/user/auth/mfaverify");
            builder.AddAttribute(9, "MfaDeviceUrl", "/user/auth/mfaverifydevice");
            // The fragment writes into its own builder, so its sequence number is separate from
            // the outer sequence and does not clash with it.
            builder.AddAttribute(10, "Help", (RenderFragment)(helpBuilder =>
            {
                helpBuilder.AddMarkupContent(11,
                    "<ul style=\"list-style: none; padding-left: 0; \">" +
                    "<li><a href=\"#\">Get Login Help ></a></li>" +
                    "<li><a href=\"/user/auth/forgotpassword\">Reset Your Password ></a></li>" +
                    "<li><a href=\"#\">Two-Step Verification - FAQ ></a></li>" +
                    "<li><a href=\"/user/help/contactus\">Contact Us ></a></li>" +
                    "</ul>");
            }));
            // Passed the same way as Help, as a RenderFragment the login component renders.
            builder.AddAttribute(12, "Terms", (RenderFragment)(termsBuilder =>
            {
                // Both links open in a new tab through target="_blank", which their title text
                // tells the reader.
                termsBuilder.AddMarkupContent(13, "<a style=\"color:white;\" class=\"btn btn-link footer-link\" role=\"button\" target=\"_blank\" title=\"Terms of use (opens in new window)\" href=\"/user/policy/terms\">Terms of use</a>");
                termsBuilder.AddMarkupContent(14, "<a style=\"color:white;\" class=\"btn btn-link footer-link\" role=\"button\" target=\"_blank\" title=\"Privacy policy (opens in new window)\" href=\"/user/policy/privacy\">Privacy Policy</a>");
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
