/*
 * Reads extra property configs: all of them, only the enabled ones, or the enabled ones that no
 * adscription links to. The last query reaches into the adscription link table of the same
 * DbContext, so the check runs in the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetExtraPropertyConfigs
{
    public class EfCoreAssetExtraPropertyConfigRepository : EfCoreRepository<AssetManagementDbContext, AssetExtraPropertyConfig, Guid>, IAssetExtraPropertyConfigRepository
    {
        public EfCoreAssetExtraPropertyConfigRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public Task<List<AssetExtraPropertyConfig>> GetListAllAsync(CancellationToken cancellationToken = default)
            => GetListAsync(cancellationToken: cancellationToken);

        public Task<List<AssetExtraPropertyConfig>> GetEnabledListAsync(CancellationToken cancellationToken = default)
            => GetListAsync(x => x.IsEnabled, cancellationToken: cancellationToken);

        /// <summary>
        /// Enabled configs that no adscription links to, shared by every adscription.
        /// </summary>
        public async Task<List<AssetExtraPropertyConfig>> GetGlobalListAsync(CancellationToken cancellationToken = default)
        {
            // The DbContext is fetched first so the lambda can name its AdscriptionExtraProperties
            // set, and EF Core turns the Any into a correlated NOT EXISTS subquery instead of
            // loading the links.
            var dbContext = await GetDbContextAsync();
            return await (await GetQueryableAsync())
                .Where(x => x.IsEnabled && !dbContext.AdscriptionExtraProperties.Any(a => a.AssetExtraPropertyConfigId == x.Id))
                .ToListAsync(cancellationToken);
        }
    }
}
