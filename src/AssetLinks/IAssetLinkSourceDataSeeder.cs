/*
 * Transient seeder contract for asset link sources, where the tenant id defaults to null.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public interface IAssetLinkSourceDataSeeder : ITransientDependency
    {
        Task SeedAsync(Guid? tenantId = null);
    }
}
