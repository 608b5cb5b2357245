/*
 * Turns the stored JWT into the app's current user and pushes changes when AuthenticationService
 * signs a user in or out. State reads go through the time-sensitive storage, so an expired token
 * yields an anonymous user.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    /// <summary>
    /// The user from the stored sign-in token's claims ("name" and "role" as the name and role
    /// claims), or an anonymous user when no token is stored.
    /// </summary>
    public class JwtAuthenticationStateProvider : AuthenticationStateProvider
    {
        /// <summary>
        /// The shared key under which AuthenticationService stores the token and
        /// DiscourseSSOService reads it.
        /// </summary>
        public const string TokenStorageKey = "authToken";

        private readonly ILocalStorageTimeSensitiveService _storage;

        public JwtAuthenticationStateProvider(ILocalStorageTimeSensitiveService storage)
        {
            _storage = storage;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            return new AuthenticationState(BuildUser(await _storage.GetItemAsync(TokenStorageKey)));
        }

        public void NotifyUserAuthentication(string token)
        {
            NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(BuildUser(token))));
        }

        public void NotifyUserLogout()
        {
            NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(BuildUser(null))));
        }

        private static ClaimsPrincipal BuildUser(string token)
        {
            // An identity with no authentication type reports IsAuthenticated as false, which
            // gives the anonymous user for a null or empty token.
            if (string.IsNullOrEmpty(token))
                return new ClaimsPrincipal(new ClaimsIdentity());
            var claims = new JwtSecurityTokenHandler().ReadJwtToken(token).Claims;
            // Giving an authentication type makes the identity authenticated. The last two
            // arguments choose which claim types serve as Name and as roles.
            return new ClaimsPrincipal(new ClaimsIdentity(claims, "jwt", "name", "role"));
        }
    }
}
