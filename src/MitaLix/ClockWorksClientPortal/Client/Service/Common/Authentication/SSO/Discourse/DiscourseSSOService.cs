/*
 * Passes a Discourse sign-on request to the portal API on behalf of the signed-in user, sending
 * the stored JWT as the bearer token.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication.SSO.Discourse
{
    public class DiscourseSSOService : IDiscourseSSOService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;
        private readonly ILocalStorageTimeSensitiveService _storage;

        public DiscourseSSOService(HttpClient http, JsonSerializerSettings jsonSettings, ILocalStorageTimeSensitiveService storage)
        {
            _http = http;
            _jsonSettings = jsonSettings;
            _storage = storage;
        }

        public async Task<DiscourseSSOResultModel> TryAuthenticate(string payload, string sig)
        {
            // This is null when no token is stored or the stored token has expired, and the
            // request then goes without an Authorization header.
            string token = await _storage.GetItemAsync(JwtAuthenticationStateProvider.TokenStorageKey);
            var response = await _http.PostJsonAsync("api/sso/discourse", new { Payload = payload, Sig = sig }, _jsonSettings, token);
            // A failed status gives a default result, with IsSuccess false and no URL, instead of
            // reading the body.
            return response.IsSuccessStatusCode ? await response.ReadJsonAsync<DiscourseSSOResultModel>(_jsonSettings) : new DiscourseSSOResultModel();
        }
    }
}
