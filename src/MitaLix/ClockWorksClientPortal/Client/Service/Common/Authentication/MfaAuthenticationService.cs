/*
 * Implements IMfaAuthenticationService, whose interface declares no members, so this class is
 * empty.
 */
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    public class MfaAuthenticationService : IMfaAuthenticationService
    {
    }
}
