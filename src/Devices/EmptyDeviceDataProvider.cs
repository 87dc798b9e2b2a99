/*
 * Concrete provider that adds nothing, so both lookups are plain cache reads from the base class.
 */
using Volo.Abp.DependencyInjection;
using Volo.Abp.Caching;

namespace Jalrinix.AssetManagement.Devices
{
    public class EmptyDeviceDataProvider : DeviceDataProviderBase
    {
        public EmptyDeviceDataProvider(IDistributedCache<DeviceData> distributedCache) : base(distributedCache)
        {
        }
    }
}
