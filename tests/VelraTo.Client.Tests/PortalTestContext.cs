using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.JSInterop.Infrastructure;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;

namespace VelraTo.Client.Tests;

/// <summary>
/// A bUnit context with the client's own services (Program.AddServices), whose HttpClient reaches
/// the stand-in back end in process; its outbox is a temporary folder and the browser's
/// localStorage a dictionary.
/// </summary>
public class PortalTestContext : BunitContext
{
    public const string StaffEmail = "staff@portal.example";
    public const string StaffPassword = "Staff-Passw0rd";

    public WebApplicationFactory<global::Program> Api { get; }
    public string OutboxFolder { get; } = Directory.CreateTempSubdirectory("outbox").FullName;
    public Dictionary<string, string> LocalStorage { get; } = new();

    public PortalTestContext()
    {
        Api = new WebApplicationFactory<global::Program>().WithWebHostBuilder(b => b.UseSetting("Portal:Outbox", OutboxFolder));
        // bUnit's stand-in authorization service would hide the real one that Program adds.
        Services.RemoveAll<IAuthorizationService>();
        Program.AddServices(Services);
        Services.AddSingleton(Api.CreateClient());
        JSInterop.AddInvocationHandler(new LocalStorageHandler<string>(LocalStorage));
        JSInterop.AddInvocationHandler(new LocalStorageHandler<IJSVoidResult>(LocalStorage));
    }

    /// <summary>
    /// How long a test waits for the stand-in's answer to reach the page.
    /// </summary>
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    public NavigationManager Nav => Services.GetRequiredService<NavigationManager>();

    public PortalStore Store => Api.Services.GetRequiredService<PortalStore>();

    public Task<LoginResultModel> SignInAsync(string email, string password) =>
        Services.GetRequiredService<IAuthenticationService>().LoginAsync(email, password);

    public async Task<System.Security.Claims.ClaimsPrincipal> UserAsync() =>
        (await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User;

    public void WaitFor(Action assertion)
    {
        var deadline = DateTime.UtcNow + Wait;
        while (true)
        {
            try { assertion(); return; }
            catch (Exception) when (DateTime.UtcNow < deadline) { Thread.Sleep(20); }
        }
    }

    /// <summary>
    /// The emails in the outbox to the address, oldest first.
    /// </summary>
    public string[] Emails(string to) => Directory.GetFiles(OutboxFolder).Order()
        .Select(File.ReadAllText).Where(text => text.StartsWith($"To: {to}\n")).ToArray();

    public static string Link(string email) => Regex.Match(email, @"http\S+").Value;

    /// <summary>
    /// Sets each input, found by id, as a user typing into it would.
    /// </summary>
    public static void Fill(IRenderedComponent<IComponent> cut, params (string Id, object Value)[] fields)
    {
        foreach (var (id, value) in fields)
            cut.Find("#" + id).Change(value);
    }

    protected override void Dispose(bool disposing)
    {
        Api.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Answers Blazored.LocalStorage's localStorage calls from the dictionary.
    /// </summary>
    private class LocalStorageHandler<T> : JSRuntimeInvocationHandlerBase<T>
    {
        private readonly Dictionary<string, string> _items;

        public LocalStorageHandler(Dictionary<string, string> items)
            : base(invocation => invocation.Identifier.StartsWith("localStorage."), false)
        {
            _items = items;
        }

        protected override Task<T> HandleAsync(JSRuntimeInvocation invocation)
        {
            base.HandleAsync(invocation);
            string key = (string)invocation.Arguments[0];
            if (invocation.Identifier == "localStorage.setItem")
                _items[key] = (string)invocation.Arguments[1];
            else if (invocation.Identifier == "localStorage.removeItem")
                _items.Remove(key);
            else if (invocation.Identifier == "localStorage.getItem")
                return Task.FromResult((T)(object)_items.GetValueOrDefault(key));
            return Task.FromResult(default(T));
        }
    }
}
