using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication
{
    public interface IAuthenticationService
    {
        /// <summary>
        /// Signs in; on success the token is stored and the user is signed in in the app.
        /// </summary>
        Task<LoginResultModel> LoginAsync(string email, string password);

        Task LogoutAsync();
    }
}
