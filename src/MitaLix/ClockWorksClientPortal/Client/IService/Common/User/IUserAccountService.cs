using System.Threading.Tasks;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.User
{
    public interface IUserAccountService
    {
        /// <summary>
        /// Asks for a password reset code, which is emailed to a known address.
        /// </summary>
        Task RequestPasswordResetCodeAsync(string email);

        /// <summary>
        /// Sets a new password with the emailed code; false when the code is wrong or has expired.
        /// </summary>
        Task<bool> ResetPasswordAsync(string email, string code, string newPassword);
    }
}
