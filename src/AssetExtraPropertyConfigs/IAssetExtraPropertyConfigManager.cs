/*
 * Declares the domain service contract for asset extra property configurations. It covers reading
 * all of them, the enabled ones overall or for given adscription ids, the enabled extend
 * properties, one property by column value, and clearing a cache. It is registered as transient
 * through ITransientDependency, so each resolve gets a new instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs
{
    /// <summary>
    /// 资产扩展属性配置管理器
    /// </summary>
    public interface IAssetExtraPropertyConfigManager : IDomainService,ITransientDependency
    {
        /// <summary>
        /// Returns the same list type as GetConfigurationsAsync; whether anything is added, and
        /// what, is left to the implementation.
        /// </summary>
        Task<List<AssetExtraPropertyConfig>> GetConfigurationsOrAddAsync();
        
        /// <summary>
        /// 获取资产扩展属性配置
        /// </summary>
        /// <returns></returns>
        Task<List<AssetExtraPropertyConfig>> GetConfigurationsAsync();
        /// <summary>
        /// 获取已启用的扩展属性配置
        /// </summary>
        /// <returns></returns>
        Task<List<AssetExtraPropertyConfig>> GetEnabledExtendPropertyConfigurationsAsync();
        
        /// <summary>
        /// 获得某个配置分类下已启用的扩展属性配置
        /// </summary>
        /// <returns></returns>
        Task<List<AssetExtraPropertyConfig>> GetEnabledAdscriptionExtendPropertyConfigurationsAsync(List<Guid> adscriptionIds);

        /// <summary>
        /// 获取已启用的扩展属性
        /// </summary>
        /// <param name="adscriptionIds">配置分类类型，如果该参数不为空，在结果中会排除掉不属于该分类的属性</param>
        /// <param name="isAddGlobal"></param>
        /// <returns></returns>
        Task<List<ExtendProperty>> GetEnabledExtendPropertiesAsync(List<Guid> adscriptionIds = null, bool? isAddGlobal = null);

        /// <summary>
        /// 清空缓存
        /// </summary>
        /// <returns></returns>
        Task ClearCacheAsync();

        /// <summary>
        /// Looks up one extend property by a column value string; the result when none matches is
        /// set by the implementation.
        /// </summary>
        Task<ExtendProperty> GetPropertyAsync(string colValue);
    }
}
