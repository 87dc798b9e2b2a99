/*
 * Records a requested change to an asset's extra fields: which field, which kind of change, an
 * optional options string and a display name, optionally tied to one asset and one tenant. Rows go
 * to the table tm_asset_extra_property_change. As a full-audited aggregate root, each row also
 * gets ABP's creation, modification and soft-delete audit data. AssetExtraPropertyChangeData
 * carries only AssetId, FieldName, Action and Options, with no key, name, tenant or audit fields.
 */
using JetBrains.Annotations;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// Marked IMultiTenant, so ABP's data filter limits queries to rows whose TenantId matches the
    /// current tenant. Rows with a null TenantId belong to the host side.
    /// </summary>
    [Table("tm_asset_extra_property_change")]
    public class AssetExtraPropertyChange : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Protected, so only the ORM and subclasses can create an empty instance. Other code must
        /// use the constructor that requires an id and a field name.
        /// </summary>
        protected AssetExtraPropertyChange()
        {

        }

        /// <summary>
        /// Only id, assetId and fieldName are required. When omitted, the action defaults to ADD,
        /// and options, name and tenant default to null.
        /// </summary>
        public AssetExtraPropertyChange(
            Guid id,
            Guid? assetId,
            string fieldName,
            [CanBeNull] string name = null,
            AssetExtraPropertyChangeAction action = AssetExtraPropertyChangeAction.ADD,
            [CanBeNull] string options = null,
            Guid? tenantId = null
        ) : base(id)
        {
            AssetId = assetId;
            FieldName = fieldName;
            Action = action;
            Options = options;
            // Falls back to the field name when no display name is given. For example, name null
            // with fieldName "C3" gives Name "C3", while name "Color" keeps "Color".
            Name = name ?? fieldName;
            TenantId = tenantId;
        }


        /// <summary>
        /// Nullable, so a change can be recorded without pointing at any single asset.
        /// </summary>
        public Guid? AssetId { get; set; }
        /// <summary>
        /// 要变更的字段名称
        /// </summary>
        public virtual string FieldName { get; set; }
        /// <summary>
        /// 变更类型
        /// </summary>
        public virtual AssetExtraPropertyChangeAction Action { get; set; }
        /// <summary>
        /// 对应的数据字典
        /// </summary>
        public virtual string Options { get; set; }
        /// <summary>
        /// Set once from the constructor argument, with null meaning the host side rather than a
        /// tenant.
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 新名称
        /// </summary>
        public virtual string Name { get; set; }
    }

    /// <summary>
    /// Holds the same four change values as AssetExtraPropertyChange, without an Id or any audit,
    /// tenant or Name data. The [Table] attribute names the same table.
    /// </summary>
    [Table("tm_asset_extra_property_change")]
    public class AssetExtraPropertyChangeData
    {
        /// <summary>
        /// Nullable in the same way as AssetExtraPropertyChange.AssetId, so it can hold data for a
        /// change that is not tied to one asset.
        /// </summary>
        public Guid? AssetId { get; set; }
        /// <summary>
        /// 要变更的字段名称
        /// </summary>
        public virtual string FieldName { get; set; }
        /// <summary>
        /// 变更类型
        /// </summary>
        public virtual AssetExtraPropertyChangeAction Action { get; set; }
        /// <summary>
        /// 对应的数据字典
        /// </summary>
        public virtual string Options { get; set; }
    }
}
