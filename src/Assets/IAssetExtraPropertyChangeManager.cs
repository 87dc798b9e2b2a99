/*
 * Domain service contract for extra property change data that lists the changes of one field and
 * refreshes them, both taking an optional asset id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetExtraPropertyChangeManager : IDomainService,ITransientDependency
    {
        Task<List<AssetExtraPropertyChangeData>> GetListAsync(string fieldName, Guid? assetId = null);

        Task RefreshAsync(string fieldName, Guid? assetId = null);
        
    }
}
