/*
 * Reads asset categories, with lookups by code and by category code, and walks a category's parent
 * chain one lookup at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Assets
{
    public class EfCoreAssetCategoryRepository : EfCoreRepository<AssetManagementDbContext, AssetCategory, Guid>, IAssetCategoryRepository
    {
        public EfCoreAssetCategoryRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public override async Task<IQueryable<AssetCategory>> WithDetailsAsync()
            => (await GetQueryableAsync()).Include(x => x.Adscription);

        public Task<AssetCategory> FindByCategoryCodeAsync(string code)
            => FirstOrDefaultAsync(x => x.CategoryCode == code);

        public Task<AssetCategory> FindByCodeAsync(string code)
            => FirstOrDefaultAsync(x => x.Code == code);

        public Task<List<AssetCategory>> GetListAllAsync()
            => GetListAsync();

        /// <summary>
        /// The current category and its parents, from the current one up to the root.
        /// </summary>
        public async Task<List<AssetCategory>> GetListReversedAsync(Guid currentId)
        {
            var result = new List<AssetCategory>();
            var category = await FindAsync(currentId, false);
            // Each step loads the parent by ParentId without details, one query per level.
            // Checking the ids already collected stops the walk if the parents lead back to a
            // category seen before. Example: C with parent B, B with parent A, and A with no
            // parent gives [C, B, A]; an unknown currentId gives an empty list.
            while (category != null && result.All(x => x.Id != category.Id))
            {
                result.Add(category);
                category = category.ParentId.HasValue ? await FindAsync(category.ParentId.Value, false) : null;
            }

            return result;
        }
    }
}
