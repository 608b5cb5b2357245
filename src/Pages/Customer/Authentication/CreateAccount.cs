/*
 * Maps the account-creation route to a page, rendered inside LoginLayout, whose whole output is a
 * single CmpCreateAccount component with no parameters or child content.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MitaLix.ClockWorksClientPortal.Client.Blazor.Components.Customer.Authentication;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    [Route("/user/auth/createaccount")]
    public class CreateAccount : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CmpCreateAccount>(0);
            builder.CloseComponent();
        }
    }
}
