/*
 * Creates a default set of asset adscription records for a tenant, inserting each built-in
 * category name that the repository cannot already find by name. Because existing names are
 * skipped, running it again adds only the missing categories.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.AssetAdscriptions;

public interface IAssetAdscriptionDataSeeder : ITransientDependency
{
    Task SeedAsync(Guid? tenantId = default);
}

public class AssetAdscriptionDataSeeder : IAssetAdscriptionDataSeeder, ITransientDependency
{
    public ICurrentTenant CurrentTenant { get; set; }
    
    public IGuidGenerator GuidGenerator { get; set; }

    private readonly IAssetAdscriptionRepository _assetAdscriptionRepository;
    
    /// <summary>
    /// Each entry becomes one record, used both as the name that is looked up and as the first two
    /// string arguments of the new entity.
    /// </summary>
    protected string[] DefaultCategories = new string[] { "房屋和建筑物", "办公设备", "专用设备", "文物和陈列品", "图书", "家具用具", "运输设备", "机械设备", "器具", "仪器", "工具", "其他" };

    public AssetAdscriptionDataSeeder(IAssetAdscriptionRepository assetAdscriptionRepository)
    {
        _assetAdscriptionRepository = assetAdscriptionRepository;
    }

    [UnitOfWork]
    public virtual async Task SeedAsync(Guid? tenantId = default)
    {
        // The lookups and inserts run under the given tenant, and the previous tenant is restored
        // when the using block ends.
        using (CurrentTenant.Change(tenantId))
        {
            foreach (var item in DefaultCategories)
            {
                var entity = await _assetAdscriptionRepository.FindByNameAsync(item);

                // Only a missing name leads to an insert, so duplicates are not created on
                // repeated seeding.
                if (entity is null)
                {
                    entity = new AssetAdscription(GuidGenerator.Create(),item, item, tenantId: tenantId);
                    // autoSave writes each record right away, so a later name in the same loop
                    // sees it if the list repeats a name.
                    await _assetAdscriptionRepository.InsertAsync(entity, autoSave: true);
                }
            }
        }
    }
}
