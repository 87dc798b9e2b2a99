/*
 * Transient provider contract that returns device data either by device id or by asset id.
 */
using System;
using Volo.Abp.DependencyInjection;
using System.Threading.Tasks;

namespace Jalrinix.AssetManagement.Devices
{
    public interface IDeviceDataProvider:ITransientDependency
    {
        Task<DeviceData> FindAsync(Guid deviceId);
        Task<DeviceData> FindByAssetAsync(Guid assetId);
    }
}
