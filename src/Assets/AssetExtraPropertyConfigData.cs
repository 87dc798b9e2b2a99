using System;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// Cacheable copy of the entity with public setters, because the entity's IsEnabled, TenantId
    /// and AdscriptionId have private setters.
    /// </summary>
    public class AssetExtraPropertyConfigData
    {
        public Guid Id { get; set; }

        public virtual string ColumnName { get; set; }

        public virtual string ColumnValue { get; set; }

        public virtual DateTime CreationTime { get;  set; }

        public virtual bool IsEnabled { get;  set; }
        
        /// <summary>
        /// 是否已删除
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// 租户ID
        /// </summary>
        public virtual Guid? TenantId { get; set; }
        
        /// <summary>
        /// 「资产类型」实体标识
        /// </summary>
        public virtual Guid? AdscriptionId { get; set; }

        /// <summary>
        /// Rebuilds a detached entity; IsDeleted is always false and CreationTime is not carried
        /// over, so it keeps its default value.
        /// </summary>
        public virtual AssetExtraPropertyConfig ToEntity()
        {
            return new AssetExtraPropertyConfig(Id, ColumnValue, ColumnName, IsEnabled, TenantId)
            {
                IsDeleted = false
            }.SetAdscriptionId(AdscriptionId);
        }
        
        /// <summary>
        /// 返回对象实例
        /// </summary>
        public static AssetExtraPropertyConfigData FromEntity(AssetExtraPropertyConfig entity)
        {
            // Copies every field, including CreationTime and IsDeleted, so the cached data matches
            // the stored row.
            return new ()
            {
                Id = entity.Id,
                ColumnValue = entity.ColumnValue,
                ColumnName = entity.ColumnName,
                CreationTime = entity.CreationTime,
                IsDeleted = entity.IsDeleted,
                TenantId = entity.TenantId,
                IsEnabled = entity.IsEnabled,
                AdscriptionId = entity.AdscriptionId
            };
        }
    }
}
