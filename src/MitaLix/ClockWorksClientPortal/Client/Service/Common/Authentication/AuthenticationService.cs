/*
 * Signs a user in and out against the portal API. The JWT is kept in time-limited local storage,
 * and the JWT state provider is told of each change so the app's signed-in user changes at once.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly HttpClient _http;
        private readonly JsonSerializerSettings _jsonSettings;
        private readonly ILocalStorageTimeSensitiveService _storage;
        private readonly JwtAuthenticationStateProvider _authStateProvider;

        public AuthenticationService(HttpClient http, JsonSerializerSettings jsonSettings, ILocalStorageTimeSensitiveService storage, AuthenticationStateProvider authStateProvider)
        {
            _http = http;
            _jsonSettings = jsonSettings;
            _storage = storage;
            // The registered AuthenticationStateProvider must be a JwtAuthenticationStateProvider;
            // any other type makes this cast throw InvalidCastException.
            _authStateProvider = (JwtAuthenticationStateProvider)authStateProvider;
        }

        public async Task<LoginResultModel> LoginAsync(string email, string password)
        {
            var response = await _http.PostJsonAsync("api/auth/login", new { Email = email, Password = password }, _jsonSettings);
            var result = await response.ReadJsonAsync<LoginResultModel>(_jsonSettings);
            // The result is read from the body whatever the status code, so a refused sign-in
            // depends on the API answering with IsSuccess set to false.
            if (result.IsSuccess)
            {
                // The token is kept until it expires itself.
                await _storage.SetItemAsync(JwtAuthenticationStateProvider.TokenStorageKey, result.Token, new JwtSecurityTokenHandler().ReadJwtToken(result.Token).ValidTo);
                // The token is stored before notifying, so later calls to
                // GetAuthenticationStateAsync find the same token.
                _authStateProvider.NotifyUserAuthentication(result.Token);
            }
            return result;
        }

        public async Task LogoutAsync()
        {
            // The token is removed first, so a later state read also sees an anonymous user.
            await _storage.RemoveItemAsync(JwtAuthenticationStateProvider.TokenStorageKey);
            _authStateProvider.NotifyUserLogout();
        }
    }
}
