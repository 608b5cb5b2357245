using System;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount
{
    public interface ICreateAccountService
    {
        /// <summary>
        /// Confirms the email of an account request with its verification link and creates the
        /// account: the new user's id, or null when the link is wrong, used or stale.
        /// </summary>
        Task<Guid?> CreateUserAccountAsync(HashContextModel hashContext, Guid userAccountRequestId);
    }
}
