using Microsoft.AspNetCore.Components;

namespace MitaLix.Common.Client.Blazor.Components.Common
{
    /// <summary>
    /// A spinner with a message, shown while work is under way.
    /// </summary>
    public partial class CmpPleaseWait : ComponentBase
    {
        [Parameter]
        public string Message { get; set; }
    }
}
