/*
 * Sends password-reset requests to the portal API without a bearer token.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.User;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.User
{
    public class UserAccountService : IUserAccountService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;

        public UserAccountService(HttpClient http, JsonSerializerSettings jsonSettings)
        {
            _http = http;
            _jsonSettings = jsonSettings;
        }

        public async Task RequestPasswordResetCodeAsync(string email)
        {
            // The response is not read, so the caller learns nothing about whether the email is
            // known or whether the call failed.
            await _http.PostJsonAsync("api/auth/forgotpassword", new { Email = email }, _jsonSettings);
        }

        public async Task<bool> ResetPasswordAsync(string email, string code, string newPassword)
        {
            var response = await _http.PostJsonAsync("api/auth/resetpassword", new { Email = email, Code = code, NewPassword = newPassword }, _jsonSettings);
            // Only the status code counts: any non-success status gives false, not just a wrong or
            // expired code.
            return response.IsSuccessStatusCode;
        }
    }
}
