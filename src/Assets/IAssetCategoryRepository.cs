using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetCategoryRepository : IRepository<AssetCategory, Guid>
    {
        /// <summary>
        /// FindByCategoryCodeAsync and FindByCodeAsync both take a code string and sit side by
        /// side; check which one a caller needs.
        /// </summary>
        Task<AssetCategory> FindByCategoryCodeAsync(string code);
        Task<AssetCategory> FindByCodeAsync(string code);
        Task<List<AssetCategory>> GetListAllAsync();
        /// <summary>
        /// Takes the id of the current category as its only argument.
        /// </summary>
        Task<List<AssetCategory>> GetListReversedAsync(Guid currentId);
    }
}
