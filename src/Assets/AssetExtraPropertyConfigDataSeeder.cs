using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.Assets;

public interface IAssetExtraPropertyConfigDataSeeder : ITransientDependency
{
    Task<List<AssetExtraPropertyConfig>> SeedAsync(Guid? tenantId = default);
}

/// <summary>
/// Creates one disabled config per string property of AssetExtraProperty for a tenant.
/// </summary>
public class AssetExtraPropertyConfigDataSeeder : IAssetExtraPropertyConfigDataSeeder, ITransientDependency
{
    private readonly IAssetExtraPropertyConfigRepository _assetExtraPropertyConfigRepository;
    public IGuidGenerator GuidGenerator { get; set; }

    public AssetExtraPropertyConfigDataSeeder(IAssetExtraPropertyConfigRepository assetExtraPropertyConfigRepository)
    {
        _assetExtraPropertyConfigRepository = assetExtraPropertyConfigRepository;
    }

    [UnitOfWork]
    public virtual async Task<List<AssetExtraPropertyConfig>> SeedAsync(Guid? tenantId = default)
    {
        List<AssetExtraPropertyConfig> result = new List<AssetExtraPropertyConfig>();
        // Only string-typed properties become configs, so AssetExtraProperty has three string
        // properties and one int property gives three rows.
        var properties = typeof(AssetExtraProperty).GetProperties();

        foreach (var propertyInfo in properties)
        {
            if (propertyInfo.PropertyType == typeof(String))
            {
                var code = propertyInfo.Name;
                // The property name goes into ColumnValue and ColumnName stays null. Saving
                // immediately means every returned row is persisted. It does not check for
                // existing rows, so calling it twice duplicates them.
                var data = await _assetExtraPropertyConfigRepository.InsertAsync(new AssetExtraPropertyConfig(GuidGenerator.Create(),code,null,false,tenantId),true);
                result.Add(data);
            }
        }
        return result;
    }
}
