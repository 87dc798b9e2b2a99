using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// Read methods used by the manager for the uncached lists; GetEnabledListAsync backs the
    /// enabled cache and GetListAllAsync backs the full list.
    /// </summary>
    public interface IAssetExtraPropertyConfigRepository : IRepository<AssetExtraPropertyConfig, Guid>
    {
        Task<List<AssetExtraPropertyConfig>> GetListAllAsync(CancellationToken cancellationToken = default);
        
        Task<List<AssetExtraPropertyConfig>> GetEnabledListAsync(CancellationToken cancellationToken = default);


    }
}
