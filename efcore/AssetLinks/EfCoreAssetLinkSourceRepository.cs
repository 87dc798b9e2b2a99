/*
 * Finds a link source by exact name, returning null when none matches; if several share a name,
 * FirstOrDefault returns one of them with no order set.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetLinks;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetLinks
{
    public class EfCoreAssetLinkSourceRepository : EfCoreRepository<AssetManagementDbContext, AssetLinkSource, Guid>, IAssetLinkSourceRepository
    {
        public EfCoreAssetLinkSourceRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public Task<AssetLinkSource> FindByNameAsync(string name)
            => FirstOrDefaultAsync(x => x.Name == name);
    }
}
