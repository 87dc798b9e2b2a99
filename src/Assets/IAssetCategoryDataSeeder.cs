/*
 * Transient seeder contract for asset categories, where callers may pass a tenant id or omit it.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetCategoryDataSeeder : ITransientDependency
    {
        Task SeedAsync(Guid? tenantId = null);
    }
}
