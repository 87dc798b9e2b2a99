/*
 * Looks up one asset link by its source id and asset id together, returning null when no link has
 * that pair; everything else comes from the ABP base repository.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetLinks;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetLinks
{
    public class EfCoreAssetLinkRepository : EfCoreRepository<AssetManagementDbContext, AssetLink, Guid>, IAssetLinkRepository
    {
        public EfCoreAssetLinkRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public Task<AssetLink> FindAsync(Guid sourceId, Guid assetId)
            => FirstOrDefaultAsync(x => x.SourceId == sourceId && x.AssetId == assetId);
    }
}
