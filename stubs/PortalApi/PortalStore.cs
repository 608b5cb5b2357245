// Part of the stand-in for the portal's back-end API: its state, kept in memory, and the
// password hashes, signatures and sign-in tokens that it makes and checks.
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

public class PortalStore
{
    public class User
    {
        public Guid Id { get; init; } = Guid.NewGuid();
        public string Email { get; init; }
        public string Name { get; init; }
        public string Role { get; init; }
        public string PasswordHash { get; set; }
    }

    public class AccountRequest
    {
        public CreateAccountRequestFromUrlModel Model { get; init; }
        public bool Used { get; set; }
    }

    public ConcurrentDictionary<string, User> Users { get; } = new(StringComparer.OrdinalIgnoreCase);
    public ConcurrentDictionary<Guid, AccountRequest> Requests { get; } = new();
    public ConcurrentDictionary<string, (string Code, DateTime ExpiresUtc)> ResetCodes { get; } = new(StringComparer.OrdinalIgnoreCase);

    private readonly SymmetricSecurityKey _tokenKey;

    public PortalStore(PortalSettings settings)
    {
        _tokenKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings.TokenKey));
        var staff = settings.StaffUser;
        AddUser(new User { Email = staff.Email, Name = staff.Name, Role = "staff", PasswordHash = HashPassword(staff.Password) });
    }

    public User FindUser(string email)
    {
        return email != null && Users.TryGetValue(email.Trim(), out var user) ? user : null;
    }

    public void AddUser(User user)
    {
        Users[user.Email] = user;
    }

    /// <summary>
    /// "salt:hash", both base64: PBKDF2 with SHA-256 over a random 16-byte salt.
    /// </summary>
    public static string HashPassword(string password)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(16);
        byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100_000, HashAlgorithmName.SHA256, 32);
        return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
    }

    public static bool VerifyPassword(string password, string storedHash)
    {
        string[] parts = (storedHash ?? "").Split(':');
        if (password == null || parts.Length != 2) return false;
        byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(parts[0]), 100_000, HashAlgorithmName.SHA256, 32);
        return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String(parts[1]));
    }

    /// <summary>
    /// The lower-case hex HMAC-SHA256 of the text.
    /// </summary>
    public static string Sign(string text, string key)
    {
        return Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(text)));
    }

    public static bool SameText(string expected, string given)
    {
        return given != null && CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(expected), Encoding.UTF8.GetBytes(given));
    }

    /// <summary>
    /// A sign-in token for the user, valid for an hour.
    /// </summary>
    public string CreateToken(User user)
    {
        var claims = new[]
        {
            new Claim("sub", user.Id.ToString()),
            new Claim("name", user.Name),
            new Claim("email", user.Email),
            new Claim("role", user.Role),
            new Claim("grant_type", "access_token")
        };
        var token = new JwtSecurityToken(claims: claims, expires: DateTime.UtcNow.AddHours(1), signingCredentials: new SigningCredentials(_tokenKey, SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(token);
    }

    /// <summary>
    /// The user whose valid token the request carries as its bearer token, or null.
    /// </summary>
    public User UserFromBearer(HttpRequest request)
    {
        string header = request.Headers.Authorization;
        if (header == null || !header.StartsWith("Bearer ")) return null;
        var parameters = new TokenValidationParameters { ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = _tokenKey };
        try
        {
            var principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(header.Substring(7), parameters, out _);
            return FindUser(principal.FindFirst("email")?.Value);
        }
        catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
        {
            return null;
        }
    }
}
