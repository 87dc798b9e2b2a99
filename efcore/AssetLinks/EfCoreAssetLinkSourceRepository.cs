using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetLinks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetLinks
{
    public class EfCoreAssetLinkSourceRepository : EfCoreRepository<AssetManagementDbContext, AssetLinkSource, Guid>, IAssetLinkSourceRepository
    {
        public EfCoreAssetLinkSourceRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<AssetLinkSource> FindByNameAsync(string name)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.Name == name);
    }
}
