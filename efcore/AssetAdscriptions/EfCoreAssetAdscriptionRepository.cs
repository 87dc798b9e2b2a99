/*
 * Reads asset adscriptions through EF Core, adding lookup by name, filtered counting and filtered
 * listing to the ABP base repository. The count, the paged list and the full list all pass their
 * query through the one private filter, so a given text and config id set selects the same rows in
 * each. Only the list methods take the includeDetails flag, and only the paged list sorts and
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetAdscriptions
{
    public class EfCoreAssetAdscriptionRepository : EfCoreRepository<AssetManagementDbContext, AssetAdscription, Guid>, IAssetAdscriptionRepository
    {
        public EfCoreAssetAdscriptionRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Details add the adscription's extra property links; the config id filter reads the same
        /// navigation in SQL whether or not it is included.
        /// </summary>
        public override async Task<IQueryable<AssetAdscription>> WithDetailsAsync()
            => (await GetQueryableAsync()).Include(x => x.AssetExtraProperties);

        public Task<AssetAdscription> FindByNameAsync(string name, CancellationToken cancellationToken = default)
            => FirstOrDefaultAsync(x => x.Name == name, cancellationToken);

        public async Task<int> GetCountAsync(string filter = null, List<Guid> configIds = null)
            => await ApplyFilter(await GetQueryableAsync(), filter, configIds).CountAsync();

        /// <summary>
        /// Sorting is a Dynamic LINQ string such as "Name desc" and falls back to Key when blank.
        /// The sort comes before PageBy so each page is a stable slice, and the default
        /// maxResultCount returns every row after skipCount. The nullable includeDetails flag
        /// counts only when true; null and false both give the plain query.
        /// </summary>
        public async Task<List<AssetAdscription>> GetListAsync(string filter, List<Guid> configIds = null, string sorting = null,
            int skipCount = 0, int maxResultCount = int.MaxValue, bool? includeDetails = false)
            => await ApplyFilter(await GetQueryableAsync(includeDetails == true), filter, configIds)
                .OrderBy(string.IsNullOrWhiteSpace(sorting) ? nameof(AssetAdscription.Key) : sorting)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync();

        /// <summary>
        /// The same filter as the count, with no sorting or paging, so the order is whatever the
        /// database returns.
        /// </summary>
        public async Task<List<AssetAdscription>> GetListAllAsync(string filter = null, List<Guid> configIds = null, bool? includeDetails = false)
            => await ApplyFilter(await GetQueryableAsync(includeDetails == true), filter, configIds).ToListAsync();

        /// <summary>
        /// The text is searched in key, name and description; config ids keep the adscriptions linked to any of them.
        /// </summary>
        private static IQueryable<AssetAdscription> ApplyFilter(IQueryable<AssetAdscription> query, string filter, List<Guid> configIds)
            => query
                .WhereIf(!string.IsNullOrWhiteSpace(filter), x => x.Key.Contains(filter) || x.Name.Contains(filter) || x.Description.Contains(filter))
                .WhereIf(configIds != null && configIds.Count > 0,
                    x => x.AssetExtraProperties.Any(p => configIds.Contains(p.AssetExtraPropertyConfigId)));
    }
}
