/*
 * Seeds adscription records from the configured options list in one unit of work, after switching
 * the current tenant to the requested one. Each descriptor is matched to a stored record by Key. A
 * missing record is inserted with a generated id. An existing one has its name and description
 * overwritten. Running the seeder again therefore updates records instead of duplicating them.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.AssetAdscriptions.DataSeed;

public class AssetAdscriptionDataSeeder : IAssetAdscriptionDataSeeder, ITransientDependency
{
    public ICurrentTenant CurrentTenant { get; set; }
    public IGuidGenerator GuidGenerator { get; set; }

    private readonly IAssetAdscriptionRepository _assetAdscriptionRepository;

    protected AssetAdscriptionOptions Options { get; }

    public AssetAdscriptionDataSeeder(
        IOptions<AssetAdscriptionOptions> options,
        IAssetAdscriptionRepository assetAdscriptionRepository)
    {
        Options = options.Value;
        _assetAdscriptionRepository = assetAdscriptionRepository;
    }

    [UnitOfWork]
    public virtual async Task SeedAsync(Guid? tenantId = default)
    {
        // The lookup below runs inside this tenant scope, and disposing the scope restores the
        // previous tenant once every descriptor is handled.
        using (CurrentTenant.Change(tenantId))
        {
            foreach (var item in Options.Data)
            {
                //seed
                var adscription = await _assetAdscriptionRepository.FindAsync(x => x.Key == item.Key);

                // Key is the only match criterion and is never rewritten. Two descriptors with the
                // same Key both update the one record, and the later one wins.
                if (adscription is null)
                {
                    adscription = new AssetAdscription(GuidGenerator.Create(), item.Key, item.Name, item.Description, tenantId);
                    await _assetAdscriptionRepository.InsertAsync(adscription, autoSave: true);
                }
                else
                {
                    adscription.Name = item.Name;
                    adscription.Description = item.Description;
                    await _assetAdscriptionRepository.UpdateAsync(adscription, autoSave: true);
                }


            }
        }
    }
}
