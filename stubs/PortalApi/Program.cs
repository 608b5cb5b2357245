// Stand-in for the portal's back-end web API, which is not part of this code. It serves the
// client's files and answers the client's API calls from an in-memory store (PortalStore); email
// is written to the outbox folder (Outbox). Settings: the "Portal" section of appsettings.json.
using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common.Schools;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton(sp => sp.GetRequiredService<IConfiguration>().GetSection("Portal").Get<PortalSettings>());
builder.Services.AddSingleton<PortalStore>();
builder.Services.AddSingleton<Outbox>();

var app = builder.Build();
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

string Origin(HttpRequest request) => $"{request.Scheme}://{request.Host}";

// Sign-in and password reset
app.MapPost("api/auth/login", (LoginRequest req, PortalStore store) =>
{
    var user = store.FindUser(req.Email);
    if (user == null || !PortalStore.VerifyPassword(req.Password, user.PasswordHash))
        return Results.Json(new LoginResultModel { Message = "The email or password is not correct." }, statusCode: 401);
    return Results.Json(new LoginResultModel { IsSuccess = true, Token = store.CreateToken(user) });
});

app.MapPost("api/auth/forgotpassword", (ForgotPasswordRequest req, PortalStore store, Outbox outbox) =>
{
    var user = store.FindUser(req.Email);
    if (user != null)
    {
        string code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(1_000_000).ToString("D6");
        store.ResetCodes[user.Email] = (code, DateTime.UtcNow.AddMinutes(30));
        outbox.Write(user.Email, "Your password reset code", $"Your password reset code is {code}. It is good for 30 minutes.");
    }
    // The answer is the same for unknown addresses, so it does not tell who has an account.
    return Results.Ok();
});

app.MapPost("api/auth/resetpassword", (ResetPasswordRequest req, PortalStore store) =>
{
    var user = store.FindUser(req.Email);
    if (user == null || string.IsNullOrEmpty(req.NewPassword) || !store.ResetCodes.TryGetValue(user.Email, out var entry)
        || entry.ExpiresUtc < DateTime.UtcNow || !PortalStore.SameText(entry.Code, req.Code))
        return Results.BadRequest();
    store.ResetCodes.TryRemove(user.Email, out _);
    user.PasswordHash = PortalStore.HashPassword(req.NewPassword);
    return Results.Ok();
});

// Schools and account requests
app.MapGet("api/schools", (PortalSettings settings) =>
    settings.Schools.Select(s => new SchoolModel { Id = s.Id, Name = s.Name }));

CreateUserAccountRequestResultModel Failed(eCreateUserAccountRequestFailResultModel reason) =>
    new CreateUserAccountRequestResultModel { FailResult = reason };

// Stores the request and emails its verification link.
CreateUserAccountRequestResultModel StartRequest(CreateAccountRequestFromUrlModel model, HttpRequest request, PortalStore store, PortalSettings settings, Outbox outbox)
{
    var id = Guid.NewGuid();
    store.Requests[id] = new PortalStore.AccountRequest { Model = model };
    SendVerification(id, model.Email, model.RedirectUri, request, settings, outbox);
    return new CreateUserAccountRequestResultModel { IsSuccess = true, UserIdOrUserAccountRequestId = id };
}

void SendVerification(Guid id, string email, string redirectUri, HttpRequest request, PortalSettings settings, Outbox outbox)
{
    string dt = DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    string link = QueryHelpers.AddQueryString(Origin(request) + "/user/auth/createaccountemaildest", new Dictionary<string, string>
    {
        ["hash"] = PortalStore.Sign($"{id}|{dt}", settings.VerificationKey),
        ["uid"] = id.ToString(),
        ["dt"] = dt,
        ["redirectUri"] = redirectUri ?? ""
    });
    outbox.Write(email, "Please verify your email", $"Please open this link to verify your email and create your account; it is good for 24 hours:\n{link}");
}

app.MapPost("api/useraccountrequests", (CreateAccountRequestModel req, HttpRequest request, PortalStore store, PortalSettings settings, Outbox outbox) =>
{
    if (store.FindUser(req.Email) != null)
        return Failed(eCreateUserAccountRequestFailResultModel.UserAccountAlreadyExists);

    // Only the password's hash is kept.
    CreateAccountRequestFromUrlModel model = req;
    model.Email = req.Email.Trim();
    model.HashedPassword = PortalStore.HashPassword(req.Password);
    req.Password = null;
    if (settings.Schools.Any(s => s.EmailSuffixes.Any(suffix => model.Email.EndsWith("@" + suffix, StringComparison.OrdinalIgnoreCase))))
        return StartRequest(model, request, store, settings, outbox);

    // An unrecognised suffix: staff get the request as a link that OverrideAddUserAccount reads.
    string Field(string name, object value) => name + "=" + Uri.EscapeDataString(value?.ToString() ?? "");
    string account = string.Join("&",
        Field("email", model.Email), Field("firstname", model.FirstName), Field("lastname", model.LastName),
        Field("department", model.Department), Field("schoolid", model.SchoolId),
        Field("school", settings.Schools.FirstOrDefault(s => s.Id == model.SchoolId)?.Name),
        Field("title", model.JobTitle), Field("redirecturi", model.RedirectUri), Field("password", model.HashedPassword),
        Field("signup", model.SignUpForNewsletter), Field("doesagree", model.IAgreeToTermsAndPrivacy));
    string link = Origin(request) + "/admin/userauth/overrideadduseraccount?account=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(account)));
    outbox.Write(settings.StaffNoticeEmail, "Account request from an unrecognised email suffix", $"{model.FirstName} {model.LastName} <{model.Email}> asked for an account. Review the request here:\n{link}");
    return Failed(eCreateUserAccountRequestFailResultModel.EmailSuffixNotRecognized);
});

// Staff have already passed this request on, so its suffix is not checked.
app.MapPost("api/useraccountrequests/fromurl", (CreateAccountRequestFromUrlModel req, HttpRequest request, PortalStore store, PortalSettings settings, Outbox outbox) =>
    store.FindUser(req.Email) != null
        ? Failed(eCreateUserAccountRequestFailResultModel.UserAccountAlreadyExists)
        : StartRequest(req, request, store, settings, outbox));

app.MapPost("api/useraccountrequests/{id:guid}/resend", (Guid id, ResendRequest req, HttpRequest request, PortalStore store, PortalSettings settings, Outbox outbox) =>
{
    if (!store.Requests.TryGetValue(id, out var accountRequest))
        return Results.NotFound();
    SendVerification(id, accountRequest.Model.Email, req.RedirectUri, request, settings, outbox);
    return Results.Ok();
});

// The verification link: good for 24 hours and one use.
app.MapPost("api/useraccounts", (CreateUserAccountRequest req, PortalStore store, PortalSettings settings) =>
{
    var hash = req.HashContext;
    bool hasDate = DateTime.TryParseExact(hash?.HashDateStr, "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var made);
    if (hash == null || hash.HashId != req.UserAccountRequestId.ToString() || !hasDate
        || !PortalStore.SameText(PortalStore.Sign($"{hash.HashId}|{hash.HashDateStr}", settings.VerificationKey), hash.Hash)
        || DateTime.UtcNow - made > TimeSpan.FromHours(24)
        || !store.Requests.TryGetValue(req.UserAccountRequestId, out var accountRequest) || accountRequest.Used
        || store.FindUser(accountRequest.Model.Email) != null)
        return Results.BadRequest();

    accountRequest.Used = true;
    var model = accountRequest.Model;
    var user = new PortalStore.User { Email = model.Email, Name = $"{model.FirstName} {model.LastName}", Role = "customer", PasswordHash = model.HashedPassword };
    store.AddUser(user);
    return Results.Ok(user.Id);
});

// Discourse single sign-on, for signed-in users.
app.MapPost("api/sso/discourse", (DiscourseRequest req, HttpRequest request, PortalStore store, PortalSettings settings) =>
{
    var user = store.UserFromBearer(request);
    if (user == null)
        return Results.Unauthorized();
    if (req.Payload == null || !PortalStore.SameText(PortalStore.Sign(req.Payload, settings.DiscourseSecret), req.Sig?.ToLowerInvariant()))
        return Results.BadRequest();

    var incoming = QueryHelpers.ParseQuery(Encoding.UTF8.GetString(Convert.FromBase64String(req.Payload)));
    string outgoing = QueryHelpers.AddQueryString("", new Dictionary<string, string>
    {
        ["nonce"] = incoming["nonce"],
        ["email"] = user.Email,
        ["external_id"] = user.Id.ToString(),
        ["username"] = user.Email.Split('@')[0],
        ["name"] = user.Name
    }).TrimStart('?');
    string sso = Convert.ToBase64String(Encoding.UTF8.GetBytes(outgoing));
    string url = QueryHelpers.AddQueryString(incoming["return_sso_url"], new Dictionary<string, string>
    {
        ["sso"] = sso,
        ["sig"] = PortalStore.Sign(sso, settings.DiscourseSecret)
    });
    return Results.Ok(new DiscourseSSOResultModel { IsSuccess = true, DiscourseSSOUrl = url });
});

app.MapFallbackToFile("index.html");
app.Run();

record LoginRequest(string Email, string Password);
record ForgotPasswordRequest(string Email);
record ResetPasswordRequest(string Email, string Code, string NewPassword);
record ResendRequest(string RedirectUri);
record CreateUserAccountRequest(HashContextModel HashContext, Guid UserAccountRequestId);
record DiscourseRequest(string Payload, string Sig);

public partial class Program { }
