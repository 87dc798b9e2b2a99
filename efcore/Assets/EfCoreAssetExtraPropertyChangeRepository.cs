/*
 * Stores and reads changes to asset extra properties using only the members of the ABP base
 * repository, keyed by Guid and with no added queries.
 */
using System;
using Jalrinix.AssetManagement.Assets;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Assets
{
    public class EfCoreAssetExtraPropertyChangeRepository : EfCoreRepository<AssetManagementDbContext, AssetExtraPropertyChange, Guid>, IAssetExtraPropertyChangeRepository
    {
        public EfCoreAssetExtraPropertyChangeRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }
    }
}
