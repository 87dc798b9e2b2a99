/*
 * Extends the generic Guid-keyed repository for asset extra property configs with three list
 * queries, each returning a materialized list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs
{
    public interface IAssetExtraPropertyConfigRepository:IRepository<AssetExtraPropertyConfig,Guid>
    {
        /// <summary>
        /// Each query takes an optional cancellation token that defaults to none.
        /// </summary>
        Task<List<AssetExtraPropertyConfig>> GetListAllAsync(CancellationToken cancellationToken = default);
        Task<List<AssetExtraPropertyConfig>> GetEnabledListAsync(CancellationToken cancellationToken = default);
        Task<List<AssetExtraPropertyConfig>> GetGlobalListAsync(CancellationToken cancellationToken = default);
    }
}
