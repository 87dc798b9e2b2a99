/*
 * Asset repository contract with filtered, paged and sorted queries, plus lookups by id, code and
 * change time. GetIdsAsync, GetListWithDetailAsync and GetCountAsync take the same filter
 * parameters, so keep those lists in step whenever one changes, so that pages and counts use the
 * same filters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Assets.Models;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetRepository:IRepository<Asset,Guid>
    {
        /// <summary>
        /// Filters cover status, linked state, link sources, tags, adscription ids, extend property
        /// name-value pairs and dynamic conditions, and results are ordered by two strings,
        /// sorting1 and sorting2. skipCount defaults to 0 and maxResultCount to int.MaxValue, so
        /// leaving both out returns every match.
        /// </summary>
        Task<List<Guid>> GetIdsAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null, List<Guid> assetLinkSourceIds = null, List<string> tags = null, List<Guid> assetAdscriptionIds = null, List<NameValue> extendProperties = null, List<Jalrinix.Utility.Linqs.DynamicCondition> dynamicConditions = null, int skipCount = 0, int maxResultCount = int.MaxValue, string sorting1 = null, string sorting2 = null, CancellationToken cancellationToken = default);

        Task<List<AssetWithDetail>> GetListWithDetailAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null, List<Guid> assetLinkSourceIds = null, List<string> tags = null, List<Guid> assetAdscriptionIds = null, List<NameValue> extendProperties = null, List<Jalrinix.Utility.Linqs.DynamicCondition> dynamicConditions = null, int skipCount = 0, int maxResultCount = int.MaxValue, string sorting1 = null, string sorting2 = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes only the filters, with no paging or sorting arguments.
        /// </summary>
        Task<int> GetCountAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null, List<Guid> assetLinkSourceIds = null, List<string> tags = null, List<Guid> assetAdscriptionIds = null, List<NameValue> extendProperties = null, List<Jalrinix.Utility.Linqs.DynamicCondition> dynamicConditions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// params lets callers pass ids inline or as an array.
        /// </summary>
        Task<List<Asset>> GetByIdsAsync(params Guid[] ids);
        
        Task<List<AssetWithDetail>> GetByIdsWithDetailAsync(params Guid[] ids);
        
        Task<Asset> FindByCodeAsync(string code,CancellationToken cancellationToken = default);
        Task<List<AssetCountByPositionModel>> GetCountByPositionAsync();

        Task<AssetWithDetail> FindByIdWithDetailsAsync(Guid id);
        /// <summary>
        /// Takes two DateTime bounds, lastQueryTime and queryTime.
        /// </summary>
        Task<List<AssetWithDetail>> GetAssetChangeWithDetailAsync(DateTime lastQueryTime, DateTime queryTime);
        Task<AssetWithDetail> FindByCodeWithDetailsAsync(string code);

    }
}
