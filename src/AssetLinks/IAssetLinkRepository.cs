/*
 * Asset link repository that adds a lookup of one link by source id and asset id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public interface IAssetLinkRepository : IRepository<AssetLink, Guid>
    {
        Task<AssetLink> FindAsync(Guid sourceId, Guid assetId);
    }
}
