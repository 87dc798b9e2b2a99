/*
 * Reads asset extra-property configurations, their links to adscriptions and the asset-typed
 * extend properties they enable. Configuration lists go through a distributed cache as data
 * records that expire one minute after being filled, and are turned back into entities on every
 * read. The enabled list is cached under one key that both enabled-configuration methods share, so
 * whichever runs first fills it for the other. The extend-property queries take the enabled
 * configurations and keep the asset-typed properties whose FieldName matches a configuration's
 * ColumnName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs.DataSeed;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp.Caching;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Localization;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.Assets;

public interface IAssetExtraPropertyConfigManager : IDomainService,ITransientDependency
{
    Task<List<AssetExtraPropertyConfig>> GetConfigurationsOrAddAsync();
    Task<List<AssetExtraPropertyConfig>> GetConfigurationsAsync();
    Task<List<ExtendProperty>> GetEnabledExtendPropertiesAsync(Guid? adscriptionId = null,bool isAll = true);
    Task<List<AssetExtraPropertyConfig>> GetEnabledExtendPropertyConfigurationsAsync();
    Task<List<AssetExtraPropertyConfig>> GetEnabledAdscriptionExtendPropertyConfigurationsAsync(Guid? adscriptionId);
}

public class AssetExtraPropertyConfigManager : DomainService, IAssetExtraPropertyConfigManager
    
{
    private readonly IAssetExtraPropertyConfigRepository _assetExtraPropertyConfigRepository;
    private readonly IAssetExtraPropertyConfigDataSeeder _assetExtraPropertyConfigDataSeeder;
    private readonly IExtendPropertyRepository _extendPropertyRepository;
    /// <summary>
    /// Holds data records rather than entities; callers get fresh entities built with ToEntity each
    /// time.
    /// </summary>
    protected IDistributedCache<List<AssetExtraPropertyConfigData>> Configurations { get; }
    protected IDistributedCache<List<AdscriptionExtraProperty>> AdscriptionExtraPropertyConfigurations { get; }


    public AssetExtraPropertyConfigManager(IExtendPropertyRepository extendPropertyRepository, IAssetExtraPropertyConfigDataSeeder assetExtraPropertyConfigDataSeeder,IAssetExtraPropertyConfigRepository assetExtraPropertyConfigRepository,IDistributedCache<List<AssetExtraPropertyConfigData>> distributedCache, IDistributedCache<List<AdscriptionExtraProperty>> adscriptionExtraPropertyConfigurations)
    {
        _extendPropertyRepository = extendPropertyRepository;
        _assetExtraPropertyConfigDataSeeder = assetExtraPropertyConfigDataSeeder;
        _assetExtraPropertyConfigRepository = assetExtraPropertyConfigRepository;
        Configurations = distributedCache;
        AdscriptionExtraPropertyConfigurations = adscriptionExtraPropertyConfigurations;
    }


    public async Task<List<AssetExtraPropertyConfig>> GetConfigurationsAsync()
    {
        // The repository is queried only on a cache miss, so changes to stored configurations can
        // stay invisible for up to one minute.
        var configurations = await Configurations.GetOrAddAsync(
            AssetExtraPropertyConfig.FullListCacheKey,
            async () => (await _assetExtraPropertyConfigRepository.GetListAllAsync()).Select(x => AssetExtraPropertyConfigData.FromEntity(x)).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
            }
        );
        return configurations.Select(x => x.ToEntity()).ToList();
    }
    
    [UnitOfWork]
    public async Task<List<AssetExtraPropertyConfig>> GetConfigurationsOrAddAsync()
    {
        // Bypasses the cache and reads the repository directly.
        var data = await _assetExtraPropertyConfigRepository.GetListAllAsync();

        if (!data.Any())
        {
            // Seeds only when no configuration exists and returns the seeded list. A cached full
            // list that was filled while the table was empty keeps returning nothing until it
            // expires.
            data = await _assetExtraPropertyConfigDataSeeder.SeedAsync(CurrentTenant.Id);
        }

        return data;
    }
    
    
    /// <summary>
    /// 通过已开启的 资产扩展字段配置 查询 扩展字段列表
    /// </summary>
    public async Task<List<ExtendProperty>> GetEnabledExtendPropertiesAsync(Guid? adscriptionId = null,bool isAll = true)
    {
        var configurations = await GetEnabledExtendPropertyConfigurationsAsync();

        // With isAll false, only configurations whose own AdscriptionId equals the argument are
        // kept; a null argument then matches configurations with a null AdscriptionId. With isAll
        // true the argument is ignored.
        if (!isAll)
        {
            configurations = configurations
                .Where(x => x.AdscriptionId == adscriptionId).ToList();
        }

        // The column names become a membership test in the query, so an empty configuration list
        // yields an empty result.
        return await (await _extendPropertyRepository.GetQueryableAsync())
            .Where(x => x.EntityTypeName == Asset.EntityTypeName)
            .Where(x => configurations.Select(c => c.ColumnName).Contains(x.FieldName)).ToDynamicListAsync<ExtendProperty>();
    }
    
    
    public async Task<List<ExtendProperty>> GetEnabledExtendPropertiesAsync(Guid? adscriptionId = null)
    {
        // Unlike the overload above, this one selects configurations through the adscription link
        // records, not through the configuration's own AdscriptionId.
        var configurations = await GetEnabledAdscriptionExtendPropertyConfigurationsAsync(adscriptionId);

        return await (await _extendPropertyRepository.GetQueryableAsync())
            .Where(x => x.EntityTypeName == Asset.EntityTypeName)
            .Where(x => configurations.Select(c => c.ColumnName).Contains(x.FieldName)).ToDynamicListAsync<ExtendProperty>();
    }
    
    /// <summary>
    /// 获得 资产类型扩展字段关联 缓存
    /// </summary>
    public async Task<List<AdscriptionExtraProperty>> GetAdscriptionExtraPropertyAsync()
    {
        // The link repository is resolved lazily and only when the cache misses.
        var links = await AdscriptionExtraPropertyConfigurations.GetOrAddAsync(
            AssetExtraPropertyConfig.AssetExtraPropertyConfigCacheKey,
            async () => (await LazyServiceProvider.LazyGetRequiredService<IRepository<AdscriptionExtraProperty>>().GetListAsync()).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
            }
        );
        return links;
    }


    /// <summary>
    /// 获得已开启的 资产扩展字段配置 缓存
    /// </summary>
    public async Task<List<AssetExtraPropertyConfig>> GetEnabledExtendPropertyConfigurationsAsync()
    {
        // Uses the same key as the adscription-filtered method below, so both read the same cached
        // enabled list.
        var configurations = await Configurations.GetOrAddAsync(
            AssetExtraPropertyConfig.EnabledListCacheKey,
            async () => (await _assetExtraPropertyConfigRepository.GetEnabledListAsync()).Select(x => AssetExtraPropertyConfigData.FromEntity(x)).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
            }
        );
        return configurations.Select(x => x.ToEntity()).ToList();
    }

    /// <summary>
    /// 获得已开启的 资产扩展字段配置 缓存
    /// </summary>
    public async Task<List<AssetExtraPropertyConfig>> GetEnabledAdscriptionExtendPropertyConfigurationsAsync(Guid? adscriptionId)
    {
        var configurations = await Configurations.GetOrAddAsync(
            AssetExtraPropertyConfig.EnabledListCacheKey,
            async () => (await _assetExtraPropertyConfigRepository.GetEnabledListAsync()).Select(x => AssetExtraPropertyConfigData.FromEntity(x)).ToList(),
            () => new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
            }
        );
        
        var adscriptionData = await GetAdscriptionExtraPropertyAsync();
        
        // With no adscriptionId every link is kept. Example: links (A,c1), (B,c1), (B,c2): for A
        // the ids are [c1]; for null they are [c1,c1,c2].
        var assetExtraPropertyConfigIds =  adscriptionData.WhereIf(adscriptionId.HasValue, p => p.AssetAdscriptionId == adscriptionId).Select(p => p.AssetExtraPropertyConfigId).ToList();
        // Filtering walks the enabled configurations, so an id repeated in the link list still
        // yields that configuration once. Enabled configurations with no matching link are
        // dropped.
        configurations = configurations.Where(x => assetExtraPropertyConfigIds.Contains(x.Id)).ToList();
        
        return configurations.Select(x => x.ToEntity()).ToList();
    }
}
