using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetLinks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetLinks
{
    public class EfCoreAssetLinkRepository : EfCoreRepository<AssetManagementDbContext, AssetLink, Guid>, IAssetLinkRepository
    {
        public EfCoreAssetLinkRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<AssetLink> FindAsync(Guid sourceId, Guid assetId)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.SourceId == sourceId && x.AssetId == assetId);
    }
}
