/*
 * Declares an empty class carrying a Layout attribute that names CustomerLayout.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;

namespace VelraTo.Client.Pages.Customer
{
    [Layout(typeof(CustomerLayout))]
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
