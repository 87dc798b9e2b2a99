/*
 * Writes a remotely supplied value into one extra property of an asset. The id argument is JSON
 * naming the asset and field. The writer reads the asset's tenant with the multi-tenant filter
 * disabled, then switches to that tenant and updates the single field through the extra property
 * manager. Every exception is caught and logged, so callers never see a failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Json;
using Volo.Abp.MultiTenancy;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.Utility;
using Jalrinix.ValueTaker.RemoteValues;
using Volo.Abp.Data;

namespace Jalrinix.AssetManagement.RemoteValues
{
    /// <summary>
    /// ReplaceServices makes this class take the place of an earlier IValueWriter registration in
    /// the container.
    /// </summary>
    [Dependency(ReplaceServices = true)]
    public class ExtendPropertyValueWriter:IValueWriter,ITransientDependency
    {
        public ILogger<ExtendPropertyValueWriter> Logger { get; set; }

        private readonly IJsonSerializer _jsonSerializer;
        private readonly IAssetExtraPropertyManager _assetExtraPropertyManager;
        private readonly IAssetRepository _assetRepository;

        public ExtendPropertyValueWriter(
            ILogger<ExtendPropertyValueWriter> logger,
            IJsonSerializer jsonSerializer, 
            IAssetExtraPropertyManager assetExtraPropertyManager,
            IAssetRepository assetRepository)
        {
            Logger = logger ?? NullLogger<ExtendPropertyValueWriter>.Instance;
            _jsonSerializer = jsonSerializer;
            _assetExtraPropertyManager = assetExtraPropertyManager;
            _assetRepository = assetRepository;
        }

        public async Task WriteAsync(string id, string value)
        {
            try
            {
                var data = _jsonSerializer.Deserialize<AssetPropertyData>(id);
                // Field names beginning with "2" get an "a" prefix, so "2x" becomes "a2x"; other
                // names pass through unchanged.
                if (data.FieldName.StartsWith("2"))
                {
                    data.FieldName = "a" + data.FieldName;
                }

                Guid? tenantId = null;
                // The caller may run outside the asset's tenant, so the tenant filter is switched
                // off to find the asset and read its TenantId.
                using (DataFilter.Disable())
                {
                    tenantId = (await _assetRepository.GetAsync(data.AssetId)
                            .ConfigureAwait(false))
                        .TenantId;
                }
                // The update runs as the asset's own tenant, and the previous tenant is restored
                // when the block exits.
                using (CurrentTenant.Change(tenantId))
                {
                    await _assetExtraPropertyManager.UpdateAsync(
                            data.AssetId,
                            new List<ExtendPropertyDescriptor>()
                            {
                                new ExtendPropertyDescriptor()
                                {
                                    FieldName = data.FieldName, 
                                    Value = value
                                }
                            }
                        )
                        .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        public ICurrentTenant CurrentTenant { get; set; }

        public IDataFilter<IMultiTenant> DataFilter { get; set; }
    }
}
