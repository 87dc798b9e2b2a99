/*
 * Creates default extra-property configurations for a tenant that has none: one config per public
 * string property of AssetExtraProperty, using the property name as the column value. It returns
 * only the configs it inserted. When the tenant already has configs, it returns an empty list
 * instead of the existing ones, so callers cannot use the result to read stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs.DataSeed;

public class AssetExtraPropertyConfigDataSeeder : IAssetExtraPropertyConfigDataSeeder, ITransientDependency
{
    private readonly IAssetExtraPropertyConfigRepository _assetExtraPropertyConfigRepository;

    public IGuidGenerator GuidGenerator { get; set; }
    public ICurrentTenant CurrentTenant { get; set; }

    public AssetExtraPropertyConfigDataSeeder(IAssetExtraPropertyConfigRepository assetExtraPropertyConfigRepository)
    {
        _assetExtraPropertyConfigRepository = assetExtraPropertyConfigRepository;
    }

    [UnitOfWork]
    public virtual async Task<List<AssetExtraPropertyConfig>> SeedAsync(Guid? tenantId = default)
    {
        var result = new List<AssetExtraPropertyConfig>();

        using var tenantScope = CurrentTenant.Change(tenantId);
        // Compares TenantId explicitly, so a null tenantId checks only host-level rows.
        var hasConfigs = await _assetExtraPropertyConfigRepository.AnyAsync(x => x.TenantId == tenantId);

        if (!hasConfigs)
        {
            // Non-string properties such as numbers or dates are skipped, so only string columns
            // get a default config.
            var fields = typeof(AssetExtraProperty).GetProperties();
            foreach (var property in fields)
            {
                if (property.PropertyType == typeof(string))
                {
                    var columnValue = property.Name;
                    // autoSave writes each row right away within the unit of work, so a failure
                    // part way through rolls back with that unit of work.
                    var config = await _assetExtraPropertyConfigRepository.InsertAsync(new AssetExtraPropertyConfig(GuidGenerator.Create(), columnValue, null, false, tenantId), autoSave: true);
                    result.Add(config);
                }
            }

            return result;
        }

        return result;
    }
}
