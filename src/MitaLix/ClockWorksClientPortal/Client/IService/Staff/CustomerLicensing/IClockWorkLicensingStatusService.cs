namespace MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing
{
    /// <summary>
    /// Customers' licensing status, for staff. Program registers it; no page calls it yet.
    /// </summary>
    public interface IClockWorkLicensingStatusService
    {
    }
}
