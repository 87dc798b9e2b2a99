/*
 * Device identity and optional linked asset, stored in the distributed cache that
 * DeviceDataProviderBase reads.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Devices
{
    public class DeviceData
    {
        public Guid DeviceId { get; set; }
   
        public string DeviceName { get; set; }
        public string DeviceCode { get; set; }
        public Guid? AssetId { get; set; }
    }
    
    public class DeviceDataCache
    {
    }
}
