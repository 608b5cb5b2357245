using Microsoft.AspNetCore.Components;
using MitaLix.Common.Client.Blazor.Components.Helpers;
using VelraTo.Client.Shared;

namespace VelraTo.Client.Pages.Customer
{
    /// <summary>
    /// The home page. Logout sends users here with "logout=1", which adds an alert.
    /// </summary>
    [Layout(typeof(CustomerLayout))]
    [Route("/")]
    public partial class Index : ComponentBase
    {
        [Inject]
        private NavigationManager navManager { get; set; }

        private bool _loggedOut = false;

        protected override void OnParametersSet()
        {
            _loggedOut = navManager.GetQueryStringParameter("logout") == "1";
        }
    }
}
