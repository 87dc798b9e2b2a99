using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;

namespace Jalrinix.AssetManagement.Assets;

/// <summary>
/// Drops both cached config lists on any insert, update or delete of a config, so readers see the
/// change before the one-minute expiry.
/// </summary>
public class AssetExtraPropertyConfigChangedEventHandler : ILocalEventHandler<EntityChangedEventData<AssetExtraPropertyConfig>>, ITransientDependency
{
    public AssetExtraPropertyConfigChangedEventHandler(IDistributedCache<List<AssetExtraPropertyConfig>> configurations)
    {
        Configurations = configurations;
    }

    protected IDistributedCache<List<AssetExtraPropertyConfig>> Configurations { get; }

    /// <summary>
    /// The category link list is not removed here and refreshes only when its cache entry expires.
    /// </summary>
    public async Task HandleEventAsync(EntityChangedEventData<AssetExtraPropertyConfig> eventData)
    {
        await Configurations.RemoveAsync(AssetExtraPropertyConfig.FullListCacheKey);
        await Configurations.RemoveAsync(AssetExtraPropertyConfig.EnabledListCacheKey);
    }
}
