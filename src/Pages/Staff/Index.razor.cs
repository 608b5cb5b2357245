/*
 * Renders a fixed staff landing page inside the staff layout at /staff, shown only to users in the
 * staff role.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace VelraTo.Client.Pages.Staff
{
    [Authorize(Roles = "staff")]
    [Route("/staff")]
    [Layout(typeof(StaffLayout))]
    public class Index : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers 0 to 2 identify each static block for render diffing and stay fixed
            // between renders.
            builder.AddMarkupContent(0, "<h1>Staff home page</h1>\r\n\r\n");
            builder.AddMarkupContent(1, "<div style=\"padding-top: 68px; padding-bottom: 68px;\">\r\n    <i class=\"fad fa-book-spells fa-9x\" aria-hidden=\"true\"></i>\r\n</div>\r\n\r\n");
            builder.AddMarkupContent(2, "<div style=\"font-style: italic\">No dashboard yet.</div>");
        }
    }
}
