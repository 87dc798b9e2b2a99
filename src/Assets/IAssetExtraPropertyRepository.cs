/*
 * Repository for asset extra property entities, with an added lookup keyed by asset id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Assets;

public interface IAssetExtraPropertyRepository:IRepository<AssetExtraProperty, Guid>
{
    Task<AssetExtraProperty> FindByAssetAsync(Guid assetId);
}
