/*
 * Seeds the module's reference data for one tenant when ABP data seeding runs. It delegates to
 * five seeders, awaiting each in turn so they run one after another rather than concurrently, and
 * passes each the context's tenant id, which is null when seeding the host. An exception from any
 * seeder stops the remaining ones.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Auditing;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Jalrinix.AssetManagement.AssetAdscriptions.DataSeed;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs.DataSeed;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;

namespace Jalrinix.AssetManagement.Data
{
    /// <summary>
    /// Excluded from ABP auditing, so seeding calls are not recorded as audited actions.
    /// </summary>
    [DisableAuditing]
    public class AssetManagementDataSeedContributor:IDataSeedContributor,ITransientDependency
    {
        private readonly IAssetAdscriptionDataSeeder 
            _assetAdscriptionDataSeeder;
        private readonly IAssetExtraPropertyConfigDataSeeder
            _assetExtraPropertyConfigDataSeeder;
        private readonly IAssetCategoryDataSeeder
            _assetCategoryDataSeeder;
        private readonly IAssetLinkSourceDataSeeder
            _assetLinkSourceDataSeeder;

        private readonly IExtendPropertyDataSeeder _extendPropertyDataSeeder;

        public AssetManagementDataSeedContributor(
            IAssetAdscriptionDataSeeder assetAdscriptionDataSeeder, 
            IAssetExtraPropertyConfigDataSeeder assetExtraPropertyConfigDataSeeder,
            IAssetCategoryDataSeeder assetCategoryDataSeeder, 
            IAssetLinkSourceDataSeeder assetLinkSourceDataSeeder, 
            IExtendPropertyDataSeeder extendPropertyDataSeeder
          )
        {
            _assetAdscriptionDataSeeder = assetAdscriptionDataSeeder;
            _assetExtraPropertyConfigDataSeeder = assetExtraPropertyConfigDataSeeder;
            _assetCategoryDataSeeder = assetCategoryDataSeeder;
            _assetLinkSourceDataSeeder = assetLinkSourceDataSeeder;
            _extendPropertyDataSeeder = extendPropertyDataSeeder;
        }
        public async  Task SeedAsync(DataSeedContext context)
        {
            // Extend property definitions are seeded first, then link sources, extra property
            // configs, adscriptions and categories in the order written; reordering changes which
            // data already exists when each later seeder runs.
            await _extendPropertyDataSeeder.SeedAsync(context.TenantId).ConfigureAwait(false);

            await _assetLinkSourceDataSeeder.SeedAsync(context.TenantId).ConfigureAwait(false);

            await _assetExtraPropertyConfigDataSeeder.SeedAsync(context.TenantId).ConfigureAwait(false);

            await _assetAdscriptionDataSeeder.SeedAsync(context.TenantId).ConfigureAwait(false);

            await _assetCategoryDataSeeder.SeedAsync(context.TenantId).ConfigureAwait(false);
        }
    }
}
