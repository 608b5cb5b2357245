using System;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount
{
    /// <summary>
    /// Requests for a new account; each one is confirmed through a link emailed to its address.
    /// </summary>
    public interface IUserAccountRequestService
    {
        Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestAsync(CreateAccountRequestModel request);

        Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestFromUrlAsync(CreateAccountRequestFromUrlModel request);

        /// <summary>
        /// Emails a new verification link; the redirect URI arrives URL-encoded.
        /// </summary>
        Task<bool> ResendCreateUserAccountEmailVerificationNotificationAsync(Guid userAccountRequestId, string urlEncodedRedirectUri);
    }
}
