/*
 * Plugs the asset module's EF Core layer into an ABP application: it depends on the domain module
 * and the ABP EF Core module, so both are configured first, and then registers the module's
 * DbContext.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Jalrinix.AssetManagement.EntityFrameworkCore
{
    [DependsOn(
        typeof(AssetManagementDomainModule),
        typeof(AbpEntityFrameworkCoreModule)
    )]
    public class AssetManagementEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAbpDbContext<AssetManagementDbContext>();
        }
    }
}
