/*
 * Implements ICustomerAccountService, an interface with no members, so this class is empty.
 */
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Staff.UserAccount
{
    public class CustomerAccountService : ICustomerAccountService
    {
    }
}
