/*
 * Repository contract for AssetModel that adds filtered queries: a paged list, a matching count
 * and an unpaged list, each taking a text filter and an optional DynamicQueryGroup.
 */
using Jalrinix.Abp.DynamicQuery.Filters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.AssetModels
{
    public interface IAssetModelRepository : IRepository<AssetModel, Guid>
    {
        /// <summary>
        /// The defaults skip nothing and take up to int.MaxValue, so leaving out paging returns
        /// every match; includeDetails defaults to false.
        /// </summary>
        Task<List<AssetModel>> GetListAsync(string filter,
            string sorting,
            DynamicQueryGroup dynamicQueryGroup = null,
            int skipCount = 0,
            int maxResultCount = int.MaxValue,
            bool? includeDetails = false);
        Task<int> GetCountAsync(string filter, DynamicQueryGroup dynamicQueryGroup = null);

        Task<List<AssetModel>> GetListAllAsync(string filter,
            DynamicQueryGroup dynamicQueryGroup = null,
            bool? includeDetails = false);
    }
}
