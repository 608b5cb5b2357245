namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication
{
    /// <summary>
    /// Multi-factor sign-in. Program registers it; no page calls it yet.
    /// </summary>
    public interface IMfaAuthenticationService
    {
    }
}
