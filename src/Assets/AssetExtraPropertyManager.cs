/*
 * Writes extension values onto an asset's AssetExtraProperty row. Each enabled configuration maps
 * its ColumnName, the name callers use, to the entity property named by its ColumnValue, and the
 * value is set through reflection. CreateAsync and UpdateAsync save the row and publish a local
 * change event for each field they assign. ConvertExtraAsync only builds or edits the entity,
 * reports whether the row already existed, and leaves saving to the caller. Configurations that
 * name a missing property are logged and skipped, and enabled configurations are fetched again on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Volo.Abp.EventBus.Local;
using Volo.Abp;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetExtraPropertyManager : DomainService, IAssetExtraPropertyManager, ITransientDependency
    {
        private readonly IAssetExtraPropertyRepository _assetExtraPropertyRepository;
        private readonly AssetExtraPropertyConfigs.IAssetExtraPropertyConfigManager _assetExtraPropertyConfigManager;
        private readonly ILocalEventBus _localEventBus;
        public AssetExtraPropertyManager(IAssetExtraPropertyRepository assetExtraPropertyRepository, 
            AssetExtraPropertyConfigs.IAssetExtraPropertyConfigManager assetExtraPropertyConfigManager, ILocalEventBus localEventBus)
        {
            _assetExtraPropertyRepository = assetExtraPropertyRepository;
            _assetExtraPropertyConfigManager = assetExtraPropertyConfigManager;
            _localEventBus = localEventBus;
        }
        /// <summary>
        /// Returns null and creates nothing when no configuration is enabled. With saveNow false,
        /// the entity is built and events are published, but no row is inserted.
        /// </summary>
        public async Task<AssetExtraProperty> CreateAsync(Guid assetId, List<ExtendPropertyDescriptor> properties,bool saveNow = true)
        {
            var configurations = await _assetExtraPropertyConfigManager.GetEnabledExtendPropertyConfigurationsAsync().ConfigureAwait(false);
            if (configurations.Any())
            {
                var extraProperty = new AssetExtraProperty(GuidGenerator.Create(), assetId);
                var typeProperties = typeof(AssetExtraProperty).GetProperties();
                foreach (var configuration in configurations)
                {
                    // The loop runs over configurations, not descriptors. Each enabled column
                    // whose name appears among the descriptors is set, and descriptors with no
                    // configuration are ignored.
                    if (properties.Contains(configuration.ColumnName))
                    {
                        var typeProperty = typeProperties.FirstOrDefault(x => x.Name == configuration.ColumnValue);
                        if (typeProperty == null)
                        {
                            Logger.LogWarning("扩展属性" + configuration.ColumnName + "绑定的字段" + configuration.ColumnValue + "不存在");
                            continue;
                        }
                        var value = properties.GetValue(configuration.ColumnName);
                        // The value must be assignable to the property's type, or SetValue throws.
                        typeProperty.SetValue(extraProperty, value);
                        // The event is published for each field before the row is inserted.
                        await _localEventBus.PublishAsync(new AssetExtraPropertyChangedEventData(assetId, configuration.ColumnName, value)).ConfigureAwait(false);
                    }
                }
                if (saveNow)
                {
                    // Inserted with autoSave true, and the repository's returned entity replaces
                    // the local one.
                    extraProperty = await _assetExtraPropertyRepository.InsertAsync(extraProperty, true).ConfigureAwait(false);
                }
                return extraProperty;
            }
            return null;
        }

        public async Task<AssetExtraProperty> GetAsync(Guid assetId)
        {
            return await _assetExtraPropertyRepository.FindByAssetAsync(assetId).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the asset's existing row, or builds a new one with a fresh Guid if there is none.
        /// When no configuration is enabled, nothing is written and the loaded row is returned,
        /// which may be null.
        /// </summary>
        public async Task<AssetExtraProperty> UpdateAsync(Guid assetId, List<ExtendPropertyDescriptor> properties)
        {
            var extraProperty = await _assetExtraPropertyRepository.FindByAssetAsync(assetId).ConfigureAwait(false);
            var update = true;
            var configurations = await _assetExtraPropertyConfigManager.GetEnabledExtendPropertyConfigurationsAsync().ConfigureAwait(false);
            if (configurations.Any())
            {
                if (extraProperty == null)
                {
                    extraProperty = new AssetExtraProperty(GuidGenerator.Create(), assetId);
                    update = false;
                }
                var typeProperties = typeof(AssetExtraProperty).GetProperties();
                foreach (var item in properties)
                {
                    // Each descriptor uses the first configuration with a matching ColumnName. If
                    // the same field appears twice, the later value overwrites the earlier one,
                    // and both publish an event.
                    var configuration = configurations.FirstOrDefault(x => x.ColumnName == item.FieldName);
                    if (configuration != null)
                    {
                        var typeProperty = typeProperties.FirstOrDefault(x => x.Name == configuration.ColumnValue);
                        if (typeProperty == null)
                        {
                            Logger.LogWarning("扩展属性" + configuration.ColumnName + "绑定的字段" + configuration.ColumnValue + "不存在");
                            continue;
                        }
                        typeProperty.SetValue(extraProperty, item.Value);
                        await _localEventBus.PublishAsync(new AssetExtraPropertyChangedEventData(assetId, configuration.ColumnName, item.Value)).ConfigureAwait(false);
                    }
                }
                // The flag sends an existing row to UpdateAsync and a newly built one to
                // InsertAsync.
                if (update)
                {
                    await _assetExtraPropertyRepository.UpdateAsync(extraProperty, true).ConfigureAwait(false);
                }
                else
                {
                    await _assetExtraPropertyRepository.InsertAsync(extraProperty, true).ConfigureAwait(false);
                }
            }

            return extraProperty;
        }

        /// <summary>
        /// The boolean is true when the row already existed and false when it was just built. A new
        /// entity is built even with no enabled configuration, unlike UpdateAsync. Nothing is saved
        /// and no events are published.
        /// </summary>
        public async Task<(bool, AssetExtraProperty)> ConvertExtraAsync(Guid assetId, List<ExtendPropertyDescriptor> properties)
        {
            var update = true;
            var extraProperty = await _assetExtraPropertyRepository.FindByAssetAsync(assetId).ConfigureAwait(false);
            if (extraProperty == null)
            {
                extraProperty = new AssetExtraProperty(GuidGenerator.Create(), assetId);
                update = false;
            }
            var configurations = await _assetExtraPropertyConfigManager.GetEnabledExtendPropertyConfigurationsAsync().ConfigureAwait(false);
            if (configurations.Any())
            {
                var typeProperties = typeof(AssetExtraProperty).GetProperties();

                foreach (var item in properties)
                {
                    var configuration = configurations.FirstOrDefault(x => x.ColumnName == item.FieldName);
                    if (configuration != null)
                    {
                        var typeProperty = typeProperties.FirstOrDefault(x => x.Name == configuration.ColumnValue);
                        if (typeProperty == null)
                        {
                            Logger.LogWarning("扩展属性" + configuration.ColumnName + "绑定的字段" + configuration.ColumnValue + "不存在");
                            continue;
                        }
                        typeProperty.SetValue(extraProperty, item.Value);
                    }
                }
            }
            return (update, extraProperty);
        }
    }
}
