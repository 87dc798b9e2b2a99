/*
 * Holds a plain copy of AssetExtraPropertyConfig for keeping in the distributed cache. FromEntity
 * copies an entity's fields out, and ToEntity rebuilds an entity from them.
 */
using System;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs
{
    public class AssetExtraPropertyConfigData
    {
        public Guid Id { get; set; }
        public virtual string ColumnName { get; set; }

        public virtual string ColumnValue { get; set; }

        public virtual DateTime CreationTime { get; set; }

        public virtual bool IsEnabled { get; set; }

        public virtual bool IsDeleted { get; set; }
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 「资产类型」实体标识
        /// </summary>
        public virtual Guid? AdscriptionId { get; set; }
        /// <summary>
        /// Goes through the public constructor, which does not set CreationTime, so the rebuilt
        /// entity keeps the default DateTime. IsDeleted is forced to false whatever value was
        /// cached.
        /// </summary>
        public virtual AssetExtraPropertyConfig ToEntity()
        {
            return new AssetExtraPropertyConfig(Id, this.ColumnValue, this.ColumnName, this.IsEnabled, this.TenantId) { IsDeleted = false }.SetAdscriptionId(AdscriptionId);
        }

        /// <summary>
        /// Copies every field, including CreationTime and IsDeleted, so the cache holds values that
        /// ToEntity later drops.
        /// </summary>
        public static AssetExtraPropertyConfigData FromEntity(AssetExtraPropertyConfig entity)
        {
            return new AssetExtraPropertyConfigData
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
