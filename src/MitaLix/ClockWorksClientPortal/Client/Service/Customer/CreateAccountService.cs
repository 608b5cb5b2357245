/*
 * Confirms an account request's verification link with the portal API and returns the id of the
 * created user.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Customer
{
    public class CreateAccountService : ICreateAccountService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;

        public CreateAccountService(HttpClient http, JsonSerializerSettings jsonSettings)
        {
            _http = http;
            _jsonSettings = jsonSettings;
        }

        public async Task<Guid?> CreateUserAccountAsync(HashContextModel hashContext, Guid userAccountRequestId)
        {
            // The parts of the hash and the request id are sent together in one body.
            var body = new { HashContext = hashContext, UserAccountRequestId = userAccountRequestId };
            var response = await _http.PostJsonAsync("api/useraccounts", body, _jsonSettings);
            // Any non-success status gives null. On success the body is read as a nullable Guid,
            // so a JSON null also gives null.
            return response.IsSuccessStatusCode ? await response.ReadJsonAsync<Guid?>(_jsonSettings) : null;
        }
    }
}
