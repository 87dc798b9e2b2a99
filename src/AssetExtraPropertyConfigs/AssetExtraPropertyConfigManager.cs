/*
 * Supplies asset extra-property configurations, either straight from the repository or through
 * distributed cache entries that expire one minute after being added. It also maps configurations
 * to the extend-property definitions of the asset entity type. Configurations are linked to
 * adscriptions through AdscriptionExtraProperty rows. In the enabled-by-adscription query, a
 * configuration with no link row counts for every adscription. The caches hold
 * AssetExtraPropertyConfigData lists that are turned back into entities on each read.
 * ClearCacheAsync removes all three cache keys; until it runs, readers can see old lists for up to
 * a minute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs.DataSeed;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs;

public class AssetExtraPropertyConfigManager : DomainService, IAssetExtraPropertyConfigManager, ITransientDependency
{
    private readonly IExtendPropertyRepository _extendPropertyRepository;
    private readonly IRepository<AdscriptionExtraProperty> _adscriptionExtraPropertyRepository;
    private readonly IAssetExtraPropertyConfigRepository _assetExtraPropertyConfigRepository;
    private readonly IAssetExtraPropertyConfigDataSeeder _assetExtraPropertyConfigDataSeeder;
    protected IDistributedCache<List<AssetExtraPropertyConfigData>> Configurations { get; }
    protected IDistributedCache<List<AdscriptionExtraProperty>> AdscriptionExtraPropertyConfigurations { get; }

    public AssetExtraPropertyConfigManager(
        IRepository<AdscriptionExtraProperty> adscriptionExtraPropertyRepository,
        IExtendPropertyRepository extendPropertyRepository,
        IAssetExtraPropertyConfigDataSeeder assetExtraPropertyConfigDataSeeder,
        IAssetExtraPropertyConfigRepository assetExtraPropertyConfigRepository,
        IDistributedCache<List<AssetExtraPropertyConfigData>> distributedCache,
        IDistributedCache<List<AdscriptionExtraProperty>> adscriptionExtraPropertyConfigurations)
    {
        _adscriptionExtraPropertyRepository = adscriptionExtraPropertyRepository;
        _extendPropertyRepository = extendPropertyRepository;
        _assetExtraPropertyConfigDataSeeder = assetExtraPropertyConfigDataSeeder;
        _assetExtraPropertyConfigRepository = assetExtraPropertyConfigRepository;
        Configurations = distributedCache;
        AdscriptionExtraPropertyConfigurations = adscriptionExtraPropertyConfigurations;
    }

    [UnitOfWork]
    public async Task<List<AssetExtraPropertyConfig>> GetConfigurationsOrAddAsync()
    {
        // Reads the repository directly, without the cache. When it returns nothing, the seeder
        // inserts default configs for the current tenant and its list is returned. The seeder
        // returns an empty list if it finds configs for that tenant.
        var items = await _assetExtraPropertyConfigRepository.GetListAllAsync();
        if (!items.Any())
        {
            items = await _assetExtraPropertyConfigDataSeeder.SeedAsync(CurrentTenant.Id);
        }

        return items;
    }

    /// <summary>
    /// 获取所有数据
    /// </summary>
    /// <returns></returns>
    public async Task<List<AssetExtraPropertyConfig>> GetConfigurationsAsync()
    {
        // Entries expire one minute after being added; a config change clears them at once through
        // the change handler.
        var data = await Configurations.GetOrAddAsync(
            AssetExtraPropertyConfig.FullListCacheKey,
            async () => (await _assetExtraPropertyConfigRepository.GetListAllAsync()).Select(x => AssetExtraPropertyConfigData.FromEntity(x)).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = System.TimeSpan.FromMinutes(1)
            }
        );

        // The cache stores data objects, not entities, so ToEntity rebuilds entities from them on
        // every call.
        return data.Select(x => x.ToEntity()).ToList();
    }

    public async Task<List<AssetExtraPropertyConfig>> GetEnabledExtendPropertyConfigurationsAsync()
    {
        // This uses its own key in the same cache as the full list, so the enabled list and the
        // full list are loaded and expire separately.
        var items = await Configurations.GetOrAddAsync(
            AssetExtraPropertyConfig.EnabledListCacheKey,
            async () => (await _assetExtraPropertyConfigRepository.GetEnabledListAsync()).Select(x => AssetExtraPropertyConfigData.FromEntity(x)).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = System.TimeSpan.FromMinutes(1)
            }
        );

        return items.Select(x => x.ToEntity()).ToList();
    }

    /// <summary>
    /// 获取可用的配置信息group
    /// </summary>
    /// <param name="adscriptionIds"></param>
    /// <returns></returns>
    public async Task<List<AssetExtraPropertyConfig>> GetEnabledAdscriptionExtendPropertyConfigurationsAsync(List<System.Guid> adscriptionIds)
    {
        // Example: enabled configs A, B and C, with links X→A and Y→B. For adscriptionIds [X], the
        // linked ids are {A} and the result is C then A. For null or empty ids, WhereIf skips the
        // filter and the result is C, A, B. The two ranges never overlap, and disabled configs
        // never appear because both come from the enabled list.
        var assetExtraPropertyConfigs = await GetEnabledExtendPropertyConfigurationsAsync();
        var adscriptionExtraProperty = await GetAdscriptionExtraPropertyAsync();
        var assetExtraPropertyConfigIds = adscriptionExtraProperty
            .WhereIf(!adscriptionIds.IsNullOrEmpty(), p => adscriptionIds.Contains(p.AssetAdscriptionId))
            .Select(p => p.AssetExtraPropertyConfigId).Distinct().ToList();

        var configs = new List<AssetExtraPropertyConfig>();
        configs.AddRange(assetExtraPropertyConfigs.Where(x => !adscriptionExtraProperty.Select(a => a.AssetExtraPropertyConfigId).Contains(x.Id)));
        configs.AddRange(assetExtraPropertyConfigs.Where(x => assetExtraPropertyConfigIds.Contains(x.Id)).ToList());

        return configs;
    }

    /// <summary>
    /// 获取：业态：配置 List键值对缓存
    /// </summary>
    /// <returns></returns>
    private async Task<List<AdscriptionExtraProperty>> GetAdscriptionExtraPropertyAsync()
    {
        // Loads and caches every link row for all adscriptions under a single key. Callers filter
        // this list in memory.
        var items = await AdscriptionExtraPropertyConfigurations.GetOrAddAsync(
            AssetExtraPropertyConfig.AssetExtraPropertyConfigCacheKey,
            async () =>
            (await LazyServiceProvider.LazyGetRequiredService<IRepository<AdscriptionExtraProperty>>().GetListAsync()).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = System.TimeSpan.FromMinutes(1)
            }
        );

        return items;
    }

    /// <summary>
    /// 获取：物业：附属配置表 列表键
    /// </summary>
    /// <param name="adscriptionIds">物业形态Id为空获取全局附店数据</param>
    /// <param name="isAddGlobal">是否获取全局信息：附加所有数据</param>
    /// <returns></returns>
    public async Task<List<ExtendProperty>> GetEnabledExtendPropertiesAsync(List<Guid> adscriptionIds = null, bool? isAddGlobal = default)
    {
        // Cases: no ids and isAddGlobal null gives all enabled configs, from the cache. Given ids
        // gives the enabled configs linked to them, read uncached. No ids and isAddGlobal false
        // gives nothing. When isAddGlobal is true, the global list is appended, so no ids with
        // true gives only the global configs.
        var configurations = new List<AssetExtraPropertyConfig>();

        //如果既没有业态，又不加全局，则获取所有
        if (adscriptionIds.IsNullOrEmpty() && !isAddGlobal.HasValue)
        {
            configurations = await GetEnabledExtendPropertyConfigurationsAsync();
        }
        else
        {
            //有业态
            if (!adscriptionIds.IsNullOrEmpty())
            {
                // Link rows and configs are read from the repositories here, not from the caches,
                // so this branch always sees current data.
                var ids = (await _adscriptionExtraPropertyRepository.GetListAsync(x => adscriptionIds.Contains(x.AssetAdscriptionId))).Select(e => e.AssetExtraPropertyConfigId).ToList();
                configurations = await _assetExtraPropertyConfigRepository.GetListAsync(x => ids.Contains(x.Id) && x.IsEnabled == true);
            }
        }

        if (isAddGlobal.GetValueOrDefault())
        {
            // A config that is both linked and global is added twice. The later Contains filter
            // makes that harmless.
            var globalConfigurations = await _assetExtraPropertyConfigRepository.GetGlobalListAsync();
            configurations.AddRange(globalConfigurations);
        }

        // Configurations map to extend properties by ColumnName equal to FieldName, limited to the
        // asset entity type. A config whose ColumnName matches no field adds nothing.
        var query = (await _extendPropertyRepository.GetQueryableAsync())
            .Where(x => x.EntityTypeName == Asset.EntityTypeName)
            .Where(x => configurations.Select(c => c.ColumnName).Contains(x.FieldName));

        // ToDynamicListAsync comes from System.Linq.Dynamic.Core and runs the query
        // asynchronously.
        return await query.ToDynamicListAsync<ExtendProperty>();
    }

    public async Task ClearCacheAsync()
    {
        // Removes the full list, the enabled list and the link cache, so the next read of each
        // reloads from the repository.
        await Configurations.RemoveAsync(AssetExtraPropertyConfig.FullListCacheKey);
        await Configurations.RemoveAsync(AssetExtraPropertyConfig.EnabledListCacheKey);
        await AdscriptionExtraPropertyConfigurations.RemoveAsync(AssetExtraPropertyConfig.AssetExtraPropertyConfigCacheKey);
    }

    public async Task<ExtendProperty> GetPropertyAsync(string colValue)
    {
        // Matches a config by ColumnValue, then finds the asset extend property named by its
        // ColumnName. It returns null when either lookup finds nothing, and it does not check
        // whether the config is enabled.
        var config = await _assetExtraPropertyConfigRepository.FirstOrDefaultAsync(x => x.ColumnValue == colValue);
        if (config != null)
        {
            return await _extendPropertyRepository.FirstOrDefaultAsync(x => x.FieldName == config.ColumnName && x.EntityTypeName == Asset.EntityTypeName);
        }
        return null;
    }

}
