// Stand-in for the Blazored.Modal package, which no registry here serves. The portal calls only
// AddBlazoredModal(), and no page opens a modal, so it registers nothing.
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.Modal
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazoredModal(this IServiceCollection services)
        {
            return services;
        }
    }
}
