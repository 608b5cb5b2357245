/*
 * Implements IClockWorkLicensingStatusService, whose interface declares no members, so this class
 * is empty.
 */
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Staff.CustomerLicensing
{
    public class ClockWorkLicensingStatusService : IClockWorkLicensingStatusService
    {
    }
}
