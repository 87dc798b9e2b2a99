// Stand-in for the module of Volo.Abp.Ddd.Domain (not served by NuGet); it also stands for the
// modules it depends on: caching, data, event bus, JSON and multi-tenancy.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Caching;
using Volo.Abp.Data;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Modularity;
using Volo.Abp.Reflection;

namespace Volo.Abp.Domain
{
    public class AbpDddDomainModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddDistributedMemoryCache();
            context.Services.AddSingleton(typeof(IDistributedCache<>), typeof(DistributedCache<>));
            context.Services.AddSingleton(typeof(IDataFilter<>), typeof(DataFilter<>));
        }

        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            // Handler interfaces are not exposed by the naming convention, so the handler classes
            // are found among the registrations of every module.
            var handlers = context.Services
                .Select(s => s.ImplementationType)
                .Where(t => t != null && !t.IsAbstract && !t.IsGenericTypeDefinition &&
                            (ReflectionHelper.IsAssignableToGenericType(t, typeof(ILocalEventHandler<>)) ||
                             ReflectionHelper.IsAssignableToGenericType(t, typeof(IDistributedEventHandler<>))))
                .Distinct()
                .ToList();
            Configure<AbpEventBusOptions>(options => options.Handlers.AddIfNotContains(handlers));
        }
    }
}
