/*
 * Defines a tenant-scoped, soft-deletable configuration entity that pairs a column name with a
 * column value and may be tied to an adscription id. Its enabled flag changes only through Enable
 * and Disable. The static keys, built from the type's full name plus a suffix, name the cached
 * config lists that the changed-event handler removes.
 */
using System;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs
{
    public class AssetExtraPropertyConfig : AggregateRoot<Guid>, IHasCreationTime, ISoftDelete, IMultiTenant
    {
        /// <summary>
        /// The ".Full" suffix marks the cached list of all configs, as opposed to the ".Enabled"
        /// list.
        /// </summary>
        public static string FullListCacheKey = (typeof(AssetExtraPropertyConfig).FullName + ".Full");
        public static string EnabledListCacheKey = (typeof(AssetExtraPropertyConfig).FullName + ".Enabled");
        public static string AssetExtraPropertyConfigCacheKey = (typeof(AssetExtraPropertyConfig).FullName + ".Enabled");

        public AssetExtraPropertyConfig()
        {

        }

        /// <summary>
        /// isEnabled defaults to false, so a config built without it stays disabled until Enable is
        /// called.
        /// </summary>
        public AssetExtraPropertyConfig(Guid id, string columnValue, string columnName = null, bool isEnabled = false, Guid? tenantId = null) : base(id)
        {
            ColumnName = columnName;
            ColumnValue = columnValue;
            IsEnabled = isEnabled;
            TenantId = tenantId;
        }

        public virtual Guid? TenantId { get; private set; }

        public virtual string ColumnName { get; set; }

        public virtual string ColumnValue { get; set; }

        public virtual DateTime CreationTime { get; private set; }

        public virtual bool IsEnabled { get; private set; }

        public virtual void Enable()
        {
            IsEnabled = true;
        }

        public virtual void Disable()
        {
            IsEnabled = false;
        }

        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// 「资产类型」实体标识
        /// </summary>
        public virtual Guid? AdscriptionId { get; private set; }

        /// <summary>
        /// Returns this so it can be chained onto construction, as
        /// AssetExtraPropertyConfigData.ToEntity does; calling it with no argument clears the id.
        /// </summary>
        public virtual AssetExtraPropertyConfig SetAdscriptionId(Guid? adscriptionId = null)
        {
            AdscriptionId = adscriptionId;
            return this;
        }
    }
}
