/*
 * Reads asset models through EF Core with text search, dynamic query conditions, sorting and
 * paging. The count, the paged list and the full list share one private filter, so a given text
 * and condition group selects the same models in each. Only the lists take the includeDetails
 * flag, which counts only when it is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.Abp.DynamicQuery.Filters;
using Jalrinix.AssetManagement.AssetModels;
using Jalrinix.Utility.Linqs;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.AssetModels
{
    public class EfCoreAssetModelRepository : EfCoreRepository<AssetManagementDbContext, AssetModel, Guid>, IAssetModelRepository
    {
        public EfCoreAssetModelRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Details are the model's extend property relations and its category.
        /// </summary>
        public override async Task<IQueryable<AssetModel>> WithDetailsAsync()
            => (await GetQueryableAsync()).Include(x => x.ExtendProperties).Include(x => x.Category);

        /// <summary>
        /// When sorting is blank the newest models come first by CreationTime; otherwise Dynamic
        /// LINQ parses the text, for example "Name" or "Code desc". Sorting before PageBy keeps
        /// pages stable, and the default maxResultCount returns every row after skipCount.
        /// </summary>
        public async Task<List<AssetModel>> GetListAsync(string filter, string sorting, DynamicQueryGroup dynamicQueryGroup = null,
            int skipCount = 0, int maxResultCount = int.MaxValue, bool? includeDetails = false)
            => await ApplyFilter(await GetQueryableAsync(includeDetails == true), filter, dynamicQueryGroup)
                .OrderBy(string.IsNullOrWhiteSpace(sorting) ? nameof(AssetModel.CreationTime) + " desc" : sorting)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync();

        public async Task<int> GetCountAsync(string filter, DynamicQueryGroup dynamicQueryGroup = null)
            => await ApplyFilter(await GetQueryableAsync(), filter, dynamicQueryGroup).CountAsync();

        public async Task<List<AssetModel>> GetListAllAsync(string filter, DynamicQueryGroup dynamicQueryGroup = null, bool? includeDetails = false)
            => await ApplyFilter(await GetQueryableAsync(includeDetails == true), filter, dynamicQueryGroup).ToListAsync();

        /// <summary>
        /// The text is searched in name, code, model code and description; the group's conditions must all hold.
        /// </summary>
        private static IQueryable<AssetModel> ApplyFilter(IQueryable<AssetModel> query, string filter, DynamicQueryGroup dynamicQueryGroup)
            => query
                .WhereIf(!string.IsNullOrWhiteSpace(filter), x => x.Name.Contains(filter) || x.Code.Contains(filter) ||
                                                                  x.AssetModelCode.Contains(filter) || x.Description.Contains(filter))
                .Where(dynamicQueryGroup?.Conditions);
    }
}
