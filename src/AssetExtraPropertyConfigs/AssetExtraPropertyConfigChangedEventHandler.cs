/*
 * Removes the cached configuration lists whenever an AssetExtraPropertyConfig entity changes, so
 * the next reader has to rebuild them from current data.
 */
using System.Threading.Tasks;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using System;
using System.Collections.Generic;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs
{
    public class AssetExtraPropertyConfigChangedEventHandler :
        ILocalEventHandler<EntityChangedEventData<AssetExtraPropertyConfig>>,
        ITransientDependency
    {
        protected IDistributedCache<List<AssetExtraPropertyConfigData>> Configurations { get; }

        public AssetExtraPropertyConfigChangedEventHandler(IDistributedCache<List<AssetExtraPropertyConfigData>> configurations)
        {
            Configurations = configurations;
        }

        public async Task HandleEventAsync(EntityChangedEventData<AssetExtraPropertyConfig> eventData)
        {
            // The event data is not inspected: every change to any config clears both the full
            // list and the enabled list, in that order.
            await Configurations.RemoveAsync(AssetExtraPropertyConfig.FullListCacheKey).ConfigureAwait(false);
            await Configurations.RemoveAsync(AssetExtraPropertyConfig.EnabledListCacheKey).ConfigureAwait(false);
        }
    }
}
