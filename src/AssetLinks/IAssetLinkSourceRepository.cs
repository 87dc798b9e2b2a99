/*
 * Guid-keyed repository for asset link sources, with an added lookup by name.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.AssetLinks;

public interface IAssetLinkSourceRepository:IRepository<AssetLinkSource,Guid>
{
    Task<AssetLinkSource> FindByNameAsync(string name);
}
