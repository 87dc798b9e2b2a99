/*
 * Finds the extra property row of one asset by its asset id, returning null when the asset has
 * none; the rest comes from the ABP base repository.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Assets
{
    public class EfCoreAssetExtraPropertyRepository : EfCoreRepository<AssetManagementDbContext, AssetExtraProperty, Guid>, IAssetExtraPropertyRepository
    {
        public EfCoreAssetExtraPropertyRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public Task<AssetExtraProperty> FindByAssetAsync(Guid assetId)
            => FirstOrDefaultAsync(x => x.AssetId == assetId);
    }
}
