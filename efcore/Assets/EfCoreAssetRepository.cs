/*
 * Reads assets through EF Core for lists, ids, counts, single lookups and change tracking.
 * ApplyFilterAsync turns the same arguments into one filtered query for the id list, the detailed
 * list and the count, and Sort orders it before paging, so all three agree on which assets match.
 * Detailed results are finished by WithExtraPropertiesAsync, which loads the matching extra
 * property rows in one more query and pairs each row with its asset. The soft-delete filter
 * service is used only by the change query, which must also see deleted assets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.Assets.Models;
using Jalrinix.Utility.Linqs;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Assets
{
    public class EfCoreAssetRepository : EfCoreRepository<AssetManagementDbContext, Asset, Guid>, IAssetRepository
    {
        private readonly IDataFilter<ISoftDelete> _softDeleteFilter;

        public EfCoreAssetRepository(AssetManagementDbContext dbContext, IDataFilter<ISoftDelete> softDeleteFilter) : base(dbContext)
        {
            _softDeleteFilter = softDeleteFilter;
        }

        /// <summary>
        /// Details are the asset's tags (with their tag), links, link sources, positions, adscriptions and category.
        /// </summary>
        public override async Task<IQueryable<Asset>> WithDetailsAsync()
            => (await GetQueryableAsync())
                .Include(x => x.Tags).ThenInclude(x => x.Tag)
                .Include(x => x.AssetLinks)
                .Include(x => x.AssetLinkSources)
                .Include(x => x.AssetLinkedPositions)
                .Include(x => x.AssetAdscriptions).ThenInclude(x => x.AssetAdscription)
                .Include(x => x.Category)
                .AsSplitQuery();

        /// <summary>
        /// Only ids are loaded: filtering and sorting run on the plain query without includes, and
        /// the Select limits the SQL to the id column.
        /// </summary>
        public async Task<List<Guid>> GetIdsAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null,
            List<Guid> assetLinkSourceIds = null, List<string> tags = null, List<Guid> assetAdscriptionIds = null,
            List<NameValue> extendProperties = null, List<DynamicCondition> dynamicConditions = null, int skipCount = 0,
            int maxResultCount = int.MaxValue, string sorting1 = null, string sorting2 = null, CancellationToken cancellationToken = default)
            => await Sort(await ApplyFilterAsync(await GetQueryableAsync(), filter, status, isLinked, assetLinkSourceIds, tags,
                    assetAdscriptionIds, extendProperties, dynamicConditions), sorting1, sorting2)
                .PageBy(skipCount, maxResultCount)
                .Select(x => x.Id)
                .ToListAsync(cancellationToken);

        /// <summary>
        /// The page is cut and loaded first, and extra properties are added afterwards, so that
        /// second query touches only the assets on the page.
        /// </summary>
        public async Task<List<AssetWithDetail>> GetListWithDetailAsync(string filter = null, AssetStatus? status = null,
            bool? isLinked = null, List<Guid> assetLinkSourceIds = null, List<string> tags = null,
            List<Guid> assetAdscriptionIds = null, List<NameValue> extendProperties = null,
            List<DynamicCondition> dynamicConditions = null, int skipCount = 0, int maxResultCount = int.MaxValue,
            string sorting1 = null, string sorting2 = null, CancellationToken cancellationToken = default)
            => await WithExtraPropertiesAsync(await Sort(await ApplyFilterAsync(await WithDetailsAsync(), filter, status, isLinked,
                    assetLinkSourceIds, tags, assetAdscriptionIds, extendProperties, dynamicConditions), sorting1, sorting2)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync(cancellationToken));

        /// <summary>
        /// Uses the same filter as the lists but no sorting or paging, so the total for a paged
        /// view matches the rows those lists can return.
        /// </summary>
        public async Task<int> GetCountAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null,
            List<Guid> assetLinkSourceIds = null, List<string> tags = null, List<Guid> assetAdscriptionIds = null,
            List<NameValue> extendProperties = null, List<DynamicCondition> dynamicConditions = null,
            CancellationToken cancellationToken = default)
            => await (await ApplyFilterAsync(await GetQueryableAsync(), filter, status, isLinked, assetLinkSourceIds, tags,
                assetAdscriptionIds, extendProperties, dynamicConditions)).CountAsync(cancellationToken);

        public Task<List<Asset>> GetByIdsAsync(params Guid[] ids)
            => GetListAsync(x => ids.Contains(x.Id));

        /// <summary>
        /// An empty ids array gives an empty list; ids that match no asset are simply missing, and
        /// nothing orders the result by the array.
        /// </summary>
        public async Task<List<AssetWithDetail>> GetByIdsWithDetailAsync(params Guid[] ids)
            => await WithExtraPropertiesAsync(await (await WithDetailsAsync()).Where(x => ids.Contains(x.Id)).ToListAsync());

        public Task<Asset> FindByCodeAsync(string code, CancellationToken cancellationToken = default)
            => FirstOrDefaultAsync(x => x.Code == code, cancellationToken);

        /// <summary>
        /// Counts assets per storage place in the database; assets with no place share one group
        /// whose key is null.
        /// </summary>
        public async Task<List<AssetCountByPositionModel>> GetCountByPositionAsync()
            => await (await GetQueryableAsync())
                .GroupBy(x => x.PlaceOfStorage)
                .Select(g => new AssetCountByPositionModel { PlaceOfStorage = g.Key, Count = g.Count() })
                .ToListAsync();

        public async Task<AssetWithDetail> FindByIdWithDetailsAsync(Guid id)
            => (await GetByIdsWithDetailAsync(id)).FirstOrDefault();

        /// <summary>
        /// Assets created, modified or deleted after lastQueryTime and up to queryTime; deleted ones are included.
        /// </summary>
        public async Task<List<AssetWithDetail>> GetAssetChangeWithDetailAsync(DateTime lastQueryTime, DateTime queryTime)
        {
            // The filter is off only inside this block, so both queries, for the assets and for
            // their extra properties, run while deleted rows are visible. The window excludes
            // lastQueryTime and includes queryTime, so passing each queryTime back as the next
            // lastQueryTime covers time without repeats: an asset modified exactly at t1 falls in
            // the window that ends at t1, not the next one.
            using (_softDeleteFilter.Disable())
            {
                return await WithExtraPropertiesAsync(await (await WithDetailsAsync())
                    .Where(x => (x.CreationTime > lastQueryTime && x.CreationTime <= queryTime) ||
                                (x.LastModificationTime > lastQueryTime && x.LastModificationTime <= queryTime) ||
                                (x.DeletionTime > lastQueryTime && x.DeletionTime <= queryTime))
                    .ToListAsync());
            }
        }

        /// <summary>
        /// Take(1) stops at the first asset with the code, so only that asset's extra property row
        /// is loaded; null comes back when no asset has the code.
        /// </summary>
        public async Task<AssetWithDetail> FindByCodeWithDetailsAsync(string code)
            => (await WithExtraPropertiesAsync(await (await WithDetailsAsync()).Where(x => x.Code == code).Take(1).ToListAsync())).FirstOrDefault();

        /// <summary>
        /// The one set of filters behind the list, the ids and the count, built from the asset specifications.
        /// </summary>
        protected virtual async Task<IQueryable<Asset>> ApplyFilterAsync(IQueryable<Asset> query, string filter, AssetStatus? status,
            bool? isLinked, List<Guid> assetLinkSourceIds, List<string> tags, List<Guid> assetAdscriptionIds,
            List<NameValue> extendProperties, List<DynamicCondition> dynamicConditions)
        {
            // Status and adscription ids add a condition only when given; the specifications
            // receive their arguments as they are passed in.
            query = query
                .Where(new AssetFilterSpecification(filter).ToExpression())
                .WhereIf(status.HasValue, x => x.Status == status)
                .Where(new AssetExtraPropertyLinkedSpecification(assetLinkSourceIds, isLinked).ToExpression())
                .Where(new AssetTagFilterSpecification(tags).ToExpression())
                .WhereIf(!assetAdscriptionIds.IsNullOrEmpty(),
                    x => x.AssetAdscriptions.Any(a => assetAdscriptionIds.Contains(a.AssetAdscriptionId)))
                .Where(dynamicConditions);
            if (!extendProperties.IsNullOrEmpty())
            {
                // This query is never run on its own; used inside the Any below it becomes an
                // EXISTS test in the same SQL, so no extra property rows are loaded to filter
                // assets.
                var extraProperties = (await GetDbContextAsync()).AssetExtraProperties
                    .Where(new AssetExtraPropertyFilterSpecification(extendProperties).ToExpression());
                query = query.Where(x => extraProperties.Any(e => e.AssetId == x.Id));
            }

            return query;
        }

        /// <summary>
        /// Sorting1 first, then sorting2; newest first when neither is given.
        /// </summary>
        protected virtual IQueryable<Asset> Sort(IQueryable<Asset> query, string sorting1, string sorting2)
        {
            // Blank entries are dropped before joining: "Name" and "Code desc" give "Name,Code
            // desc", which Dynamic LINQ reads as a first and a second key, while "Name" and null
            // give just "Name".
            var sorting = string.Join(",", new[] { sorting1, sorting2 }.Where(x => !string.IsNullOrWhiteSpace(x)));
            return query.OrderBy(sorting.IsNullOrEmpty() ? nameof(Asset.CreationTime) + " desc" : sorting);
        }

        protected virtual async Task<List<AssetWithDetail>> WithExtraPropertiesAsync(List<Asset> assets)
        {
            var ids = assets.Select(x => x.Id).ToList();
            // One query loads the extra property rows of all given assets; ToDictionaryAsync
            // allows at most one row per asset id and throws on a second.
            var extraProperties = await (await GetDbContextAsync()).AssetExtraProperties
                .Where(x => ids.Contains(x.AssetId))
                .ToDictionaryAsync(x => x.AssetId);
            // Results keep the order of the input list, and an asset with no extra property row
            // gets a null ExtraProperty.
            return assets.Select(x => new AssetWithDetail(x, extraProperties.GetValueOrDefault(x.Id))).ToList();
        }
    }
}
