/*
 * Sends account requests, whether from the form or from an invitation link, and resend requests to
 * the portal API.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Customer
{
    public class UserAccountRequestService : IUserAccountRequestService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;

        public UserAccountRequestService(HttpClient http, JsonSerializerSettings jsonSettings)
        {
            _http = http;
            _jsonSettings = jsonSettings;
        }

        public async Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestAsync(CreateAccountRequestModel request)
        {
            // The body is parsed whatever the status code; callers depend on IsSuccess and
            // FailResult in that body.
            return await (await _http.PostJsonAsync("api/useraccountrequests", request, _jsonSettings)).ReadJsonAsync<CreateUserAccountRequestResultModel>(_jsonSettings);
        }

        public async Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestFromUrlAsync(CreateAccountRequestFromUrlModel request)
        {
            return await (await _http.PostJsonAsync("api/useraccountrequests/fromurl", request, _jsonSettings)).ReadJsonAsync<CreateUserAccountRequestResultModel>(_jsonSettings);
        }

        public async Task<bool> ResendCreateUserAccountEmailVerificationNotificationAsync(Guid userAccountRequestId, string urlEncodedRedirectUri)
        {
            // Decoded here so that the body carries the plain URI; for example '%2Fhome%3Fx%3D1'
            // becomes '/home?x=1'. The request id goes in the path.
            var body = new { RedirectUri = WebUtility.UrlDecode(urlEncodedRedirectUri) };
            // True only for a success status; the body is not read.
            return (await _http.PostJsonAsync($"api/useraccountrequests/{userAccountRequestId}/resend", body, _jsonSettings)).IsSuccessStatusCode;
        }
    }
}
