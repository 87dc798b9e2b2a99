/*
 * Serves the change records for one extra-property field from a distributed cache, and loads them
 * from the repository only on a cache miss. GetListAsync and RefreshAsync both build their key
 * with GetKey, so RefreshAsync removes exactly the entry that GetListAsync fills. The next read
 * after a refresh then reloads from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetExtraPropertyChangeManager : IAssetExtraPropertyChangeManager, ITransientDependency
    {
        protected IDistributedCache<List<AssetExtraPropertyChangeData>> Cache { get; }

        private readonly IAssetExtraPropertyChangeRepository _repository;
        public AssetExtraPropertyChangeManager(IAssetExtraPropertyChangeRepository repository,
            IDistributedCache<List<AssetExtraPropertyChangeData>> distributedCache)
        {
            _repository = repository;
            Cache = distributedCache;
        }

        public async Task<List<AssetExtraPropertyChangeData>> GetListAsync(string fieldName, Guid? assetId = null)
        {
            // On a miss the factory runs the query, and its list is stored under the key. Later
            // calls return the cached list until RefreshAsync removes it.
            return await Cache.GetOrAddAsync(GetKey(fieldName, assetId), async () =>
            {
                var source = (await _repository.GetQueryableAsync().ConfigureAwait(false)).Where(x => x.FieldName == fieldName)
                    .WhereIf(assetId.HasValue, x => x.AssetId == assetId);
                var result = (await source.ToDynamicListAsync<AssetExtraPropertyChange>().ConfigureAwait(false))
                    .Select(x =>
                    {
                        // Entities are copied into plain data objects, and those copies are what
                        // gets cached.
                        return new AssetExtraPropertyChangeData
                        {
                            AssetId = x.AssetId,
                            FieldName = x.FieldName,
                            Action = x.Action,
                            Options = x.Options
                        };
                    }).ToList();
                return result;
            }).ConfigureAwait(false);
        }
        private string GetKey(string fieldName, Guid? assetId = null)
        {
            // For field "Color" with no asset the key is "Color|". With an asset, the Guid in "N"
            // format (32 hex digits, no hyphens) follows the bar. The field-wide entry and each
            // per-asset entry are therefore separate keys.
            return fieldName + "|" + (assetId.HasValue ? assetId.Value.ToString("N") : "");
        }
        public async Task RefreshAsync(string fieldName, Guid? assetId = null)
        {
            // Only this one key is removed. Refreshing a per-asset entry leaves the field-wide
            // entry in place, and refreshing the field-wide entry leaves the per-asset entries in
            // place.
            await Cache.RemoveAsync(GetKey(fieldName, assetId)).ConfigureAwait(false);
        }
    }
}
