/*
 * Seeds link sources from configured options. Each AssetLinkSourceDataSeed entry describes one
 * source, AssetLinkSourceDataSeedOptions collects them, and AssetLinkSourceDataSeeder inserts
 * every entry whose name is not yet stored. The seeder runs inside a unit of work with the current
 * tenant switched to the given tenant. GuidGenerator and CurrentTenant are settable properties,
 * not constructor arguments, so they must be set before SeedAsync is called.
 */
using Jalrinix.AssetManagement.AssetLinks;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public class AssetLinkSourceDataSeed
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ClientName { get; set; }
        public string Url { get; set; }
    }

    public class AssetLinkSourceDataSeedOptions
    {
        public AssetLinkSourceDataSeedOptions()
        {
            // The list is created up front because its setter is private; configuration code can
            // only add entries to it.
            DataSeeds = new List<AssetLinkSourceDataSeed>();
        }

        public List<AssetLinkSourceDataSeed> DataSeeds { get; private set; }
    }

    public class AssetLinkSourceDataSeeder : IAssetLinkSourceDataSeeder, ITransientDependency
    {
        private readonly IAssetLinkSourceRepository _assetLinkSourceRepository;

        public IGuidGenerator GuidGenerator { get; set; }
        public ICurrentTenant CurrentTenant { get; set; }
        public AssetLinkSourceDataSeedOptions Options { get; set; }
        public AssetLinkSourceDataSeeder(
            IOptions<AssetLinkSourceDataSeedOptions> options,
            IAssetLinkSourceRepository assetLinkSourceRepository
            )
        {
            // Options are read once, when the seeder is built, so later changes to the options do
            // not reach this instance.
            Options = options.Value;
            _assetLinkSourceRepository = assetLinkSourceRepository;
        }

        [UnitOfWork]
        public virtual async Task SeedAsync(Guid? tenantId = null)
        {
            // The lookup and the insert run under the given tenant, and the previous tenant is
            // restored when the block ends.
            using (CurrentTenant.Change(tenantId))
            {

                foreach (var item in Options.DataSeeds)
                {

                    // Matching is by name only. An existing source is left as it is, even if its
                    // description, client name or URL differ from the seed entry, so running the
                    // seeder again adds nothing.
                    var assetLinkSource = await _assetLinkSourceRepository.FindByNameAsync(item.Name).ConfigureAwait(false);

                    if (assetLinkSource == null)
                    {
                        // The new source starts enabled and carries the tenantId that was passed
                        // in, matching the tenant scope set above.
                        assetLinkSource = new AssetLinkSource(
                                GuidGenerator.Create(),
                                item.Name,
                                item.ClientName,
                                item.Url,
                                item.Description,
                                tenantId
                            );

                        await _assetLinkSourceRepository.InsertAsync(assetLinkSource).ConfigureAwait(false);

                    }
                }
            }
        }
    }
}
