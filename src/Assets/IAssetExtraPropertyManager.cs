/*
 * Domain service contract for an asset's extra property entity, built from extend property
 * descriptor lists and addressed by asset id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Assets;

public interface IAssetExtraPropertyManager:IDomainService,ITransientDependency
{
    /// <summary>
    /// Returns a tuple that pairs an isChange flag with the entity.
    /// </summary>
    Task<(bool isChange, AssetExtraProperty entity)> ConvertExtraAsync(Guid assetId, List<ExtendPropertyDescriptor> properties);
    /// <summary>
    /// saveNow defaults to true.
    /// </summary>
    Task<AssetExtraProperty> CreateAsync(Guid assetId,List<ExtendPropertyDescriptor> properties,bool saveNow = true);
    Task<AssetExtraProperty> UpdateAsync(Guid assetId, List<ExtendPropertyDescriptor> properties);
    Task<AssetExtraProperty> GetAsync(Guid assetId);
}
