/*
 * Configures and starts a Blazor WebAssembly client. Main creates the host builder, passes its
 * service collection to AddServices, mounts the root App component, adds an HttpClient aimed at
 * the host's base address, then builds and runs the app. AddServices registers local storage,
 * authorization, one shared JsonSerializerSettings instance, the scoped client services, modal
 * support, and authorization policies that check the grant_type claim and roles. AddServices needs
 * only an IServiceCollection, so it can be called without a WebAssembly host builder.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.User;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.User;
using MitaLix.ClockWorksClientPortal.Client.Service.Customer;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Blazor;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Blazored.Modal;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using MitaLix.ClockWorksClientPortal.Entity.Common.Converters;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using MitaLix.ClockWorksClientPortal.Client.Service.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications;

namespace VelraTo.Client
{
    public class Program
    {
        /// <summary>
        /// Every registration must happen before Build, because the service collection cannot be
        /// changed after that.
        /// </summary>
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            AddServices(builder.Services);

            // The string "app" is a CSS selector, so App renders into the host page element that
            // matches it.
            builder.RootComponents.Add<App>("app");


            // Relative request URIs resolve against the address the app was served from.
            // Registering this one instance as a singleton means all consumers share it.
            builder.Services.AddSingleton(new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });

            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Registers every service but the HttpClient, whose address depends on where the app runs.
        /// </summary>
        public static void AddServices(IServiceCollection services)
        {
            // The anonymous object holds only the given collection. It lets the registrations
            // below keep the same builder.Services form that Main uses.
            var builder = new { Services = services };
            builder.Services.AddOptions();
            builder.Services.AddBlazoredLocalStorage();
            // This call registers authorization services without policies. The later call that
            // takes options adds the policies on top of the same registrations.
            builder.Services.AddAuthorizationCore();
            builder.Services.AddHttpContextAccessor();
            // AddHttpContextAccessor maps the interface. This line also maps the concrete class as
            // scoped, so asking for HttpContextAccessor directly gives a different instance than
            // asking for IHttpContextAccessor.
            builder.Services.AddScoped<HttpContextAccessor>();

            //Give backend control over the JSON serialization and settings used
            var _jsonSerializerSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            };

            //Serialize Enums from their names, not their ordinal values, so that we can add new Enum Values safely
            _jsonSerializerSettings.Converters.Add(new StringEnumConverter()
            {
                AllowIntegerValues = true,
                NamingStrategy = new CamelCaseNamingStrategy()
            });
            //Use these custom formats for our serialization, rather than the .Net defaults
            _jsonSerializerSettings.Converters.Add(new JsonTimeSpanConverter());
            // Newtonsoft picks the first converter in the list that can handle a type. With
            // AllowIntegerValues set, numeric enum values are still accepted when reading.
            _jsonSerializerSettings.Converters.Add(new JsonCustomDateTimeConverter());
            // The settings object itself is registered, so every consumer gets this same instance
            // and its converter list. Any change made to it later is seen everywhere.
            builder.Services.AddSingleton(typeof(JsonSerializerSettings), _jsonSerializerSettings);

            //Authentication
            builder.Services.AddScoped<ILocalStorageTimeSensitiveService, LocalStorageTimeSensitiveService>();
            // Authorization components and policy checks read the current user from the registered
            // AuthenticationStateProvider, which here is the JWT-based one. In WebAssembly, a
            // scoped service lives as long as the app.
            builder.Services.AddScoped<AuthenticationStateProvider, JwtAuthenticationStateProvider>();
            builder.Services.AddScoped<IAuthenticationService, AuthenticationService>();
            builder.Services.AddScoped<ICreateAccountService, CreateAccountService>();
            builder.Services.AddScoped<IUserAccountRequestService, UserAccountRequestService>();
            builder.Services.AddScoped<IMfaAuthenticationService, MfaAuthenticationService>();
            builder.Services.AddScoped<IUserAccountService, UserAccountService>();

            //Services and Features
            builder.Services.AddScoped<IDiscourseSSOService, DiscourseSSOService>();
            builder.Services.AddScoped<ISchoolService, SchoolService>();
            builder.Services.AddScoped<INotificationTemplateService, NotificationTemplateService>();

            //Licensing
            builder.Services.AddScoped<IClockWorkLicensingStatusService, ClockWorkLicensingStatusService>();
            builder.Services.AddScoped<ICustomerAccountService, CustomerAccountService>();

            builder.Services.AddBlazoredModal();

            //Make sure we can see when tokens need MFA or need a password change
            builder.Services.AddAuthorizationCore(options =>
            {
                // Policy claim checks compare these strings exactly, so they must match the values
                // inside the issued tokens.
                var GRANT_TYPE = "grant_type";
                var ACCESS_TOKEN = "access_token";
                var REFRESH_TOKEN = "refresh_token";

                // These grant_type values mark restricted tokens.
                var ACCESS_TOKEN_MFA_ONLY = "access_token_mfa_only";
                var ACCESS_TOKEN_PASSWORDCHANGE_ONLY = "access_token_passwordchange_only";

                // A restricted token fails this policy. For example, grant_type
                // access_token_mfa_only does not equal access_token.
                options.AddPolicy("BearerAccessToken", policy =>
                   policy.RequireAuthenticatedUser()
                         .RequireClaim(GRANT_TYPE, ACCESS_TOKEN)
                         .Build());

                // Role checks look at the identity's role claims, on top of the unrestricted grant
                // type.
                options.AddPolicy("StudentBearerAccessToken", policy =>
                   policy.RequireAuthenticatedUser()
                         .RequireClaim(GRANT_TYPE, ACCESS_TOKEN)
                         .RequireRole("student")
                         .Build());

                options.AddPolicy("StaffBearerAccessToken", policy =>
                   policy.RequireAuthenticatedUser()
                         .RequireClaim(GRANT_TYPE, ACCESS_TOKEN)
                         .RequireRole("staff")
                         .Build());

                // The policy name is the same as the role it requires.
                options.AddPolicy("student.veterans", policy =>
                   policy.RequireAuthenticatedUser()
                         .RequireClaim(GRANT_TYPE, ACCESS_TOKEN)
                         .RequireRole("student.veterans")
                         .Build());

                // Only a token whose grant_type is access_token_passwordchange_only passes. An
                // MFA-only token fails.
                options.AddPolicy("BearerAccessTokenPasswordChangeOnly", policy =>
                    policy.RequireAuthenticatedUser()
                          .RequireClaim(GRANT_TYPE, ACCESS_TOKEN_PASSWORDCHANGE_ONLY)
                          .Build());

                // RequireClaim with several values passes when the claim matches any one of them.
                // For example, access_token_mfa_only passes here but fails both BearerAccessToken
                // and the password-change-only policy.
                options.AddPolicy("BearerAccessTokenMfaOrPasswordChangeOnly", policy =>
                    policy.RequireAuthenticatedUser()
                          .RequireClaim(GRANT_TYPE, ACCESS_TOKEN_MFA_ONLY, ACCESS_TOKEN_PASSWORDCHANGE_ONLY)
                          .Build());
            });
        }
    }
}
