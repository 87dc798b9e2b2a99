using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Assets
{
    public class EfCoreAssetExtraPropertyRepository : EfCoreRepository<AssetManagementDbContext, AssetExtraProperty, Guid>, IAssetExtraPropertyRepository
    {
        public EfCoreAssetExtraPropertyRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<AssetExtraProperty> FindByAssetAsync(Guid assetId)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.AssetId == assetId);
    }
}
