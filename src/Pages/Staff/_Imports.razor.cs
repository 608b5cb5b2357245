/*
 * Declares the staff layout on a class whose Execute method does nothing.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;

namespace VelraTo.Client.Pages.Staff
{
    [Layout(typeof(StaffLayout))]
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
