/*
 * Marks an otherwise empty class in the Admin namespace with the staff layout attribute.
 */
using Microsoft.AspNetCore.Components;
using VelraTo.Client.Shared;

namespace VelraTo.Client.Pages.Admin
{
    [LayoutAttribute(typeof(StaffLayout))]
    public class _Imports
    {

    }//class
}//namespace
