/*
 * Looks up DeviceData only in the distributed cache, with no fallback to a store; a cache miss
 * gives null.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Devices
{
    public abstract class DeviceDataProviderBase : DomainService, IDeviceDataProvider
    {
        IDistributedCache<DeviceData> DistributedCache { get; set; }
        
        public DeviceDataProviderBase(IDistributedCache<DeviceData> distributedCache)
        {
            DistributedCache = distributedCache;
        }
        
        public virtual async Task<DeviceData> FindAsync(Guid deviceId)
        {
            return (await DistributedCache.GetAsync(deviceId.ToString()).ConfigureAwait(false));
        }

        /// <summary>
        /// Uses the asset id string as the key in the same cache as FindAsync, so device ids and
        /// asset ids share one key space.
        /// </summary>
        public virtual async Task<DeviceData> FindByAssetAsync(Guid assetId)
        {
            return (await DistributedCache.GetAsync(assetId.ToString()).ConfigureAwait(false));
        }
    }
}
