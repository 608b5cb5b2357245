/*
 * Carries LoginLayout as its layout attribute and has no members.
 */
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;

namespace VelraTo.Client.Pages.Customer.Authentication
{
    [Layout(typeof(LoginLayout))]
    public class _Imports
    {
    }
}
