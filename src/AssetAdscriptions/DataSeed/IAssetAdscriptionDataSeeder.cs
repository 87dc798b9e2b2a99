/*
 * Declares a transient seeding step for asset adscriptions, optionally scoped to one tenant.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.AssetManagement.AssetAdscriptions.DataSeed
{
    public interface IAssetAdscriptionDataSeeder : ITransientDependency
    {
        Task SeedAsync(Guid? tenantId = null);
    }
}
