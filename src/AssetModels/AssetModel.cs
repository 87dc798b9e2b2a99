/*
 * Asset model aggregate: a tenant-scoped, fully audited record of a model's name, codes, category,
 * units, manufacturer and managing organization unit, plus extend properties kept in two forms.
 * ExtendPropertyInfo holds a free-form string that starts as "{}", and ExtendProperties holds
 * relations to template/property id pairs. The Set, Add and Remove methods return the same
 * instance so calls can be chained. The collection's setter is private, so outside code can change
 * its contents but cannot replace it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using Jalrinix.AssetManagement.Assets;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetModels
{
    /// <summary>
    /// 资产型号
    /// </summary>
    public class AssetModel : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Evaluated on each access; it returns the full type name, here
        /// "Jalrinix.AssetManagement.AssetModels.AssetModel".
        /// </summary>
        public static string EntityTypeName => typeof(AssetModel).FullName;

        /// <summary>
        /// 扩展属性配置数据
        /// </summary>
        public virtual string ExtendPropertyInfo { get; private set; } = "{}";

        /// <summary>
        /// Parameterless constructor; it still creates an empty collection so that ExtendProperties
        /// is not null.
        /// </summary>
        protected AssetModel()
        {
            ExtendProperties = new Collection<AssetModelExtendPropertyRelation>();
        }

        /// <summary>
        /// Code is not among these parameters and stays null until SetCode is called;
        /// ExtendPropertyInfo keeps its "{}" default.
        /// </summary>
        public AssetModel(Guid id,
            string name,
            string assetModelCode,
            string description,
            Guid? categoryId,
            string importance,
            Guid? statusGroupId,
            Guid? unitGroupId,
            Guid? unitId,
            string specification,
            string factory,
            string country,
            string supplier,
            Guid? manageOrganizationUnitId,
            Guid? tenantId = null)
                : base(id)
        {
            TenantId = tenantId;
            Name = name;
            AssetModelCode = assetModelCode;
            Description = description;
            CategoryId = categoryId;
            Importance = importance;
            StatusGroupId = statusGroupId;
            UnitGroupId = unitGroupId;
            UnitId = unitId;
            Specification = specification;
            Factory = factory;
            Country = country;
            Supplier = supplier;
            ManageOrganizationUnitId = manageOrganizationUnitId;

            ExtendProperties = new Collection<AssetModelExtendPropertyRelation>();
        }

        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public virtual string Code { get; set; }

        public virtual AssetModel SetCode(string code)
        {
            this.Code = code;
            return this;
        }

        /// <summary>
        /// 型号代码
        /// </summary>
        public virtual string AssetModelCode { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public virtual Guid? CategoryId { get; set; }

        /// <summary>
        /// 资产类别
        /// </summary>
        public virtual AssetCategory Category { get; set; }

        /// <summary>
        /// 重要性
        /// </summary>
        public virtual string Importance { get; set; }

        /// <summary>
        /// 状态组
        /// </summary>
        public virtual Guid? StatusGroupId { get; set; }

        /// <summary>
        /// 单位分组
        /// </summary>
        public virtual Guid? UnitGroupId { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public virtual Guid? UnitId { get; set; }

        /// <summary>
        /// 规格型号
        /// </summary>
        public virtual string Specification { get; set; }

        /// <summary>
        /// 生产厂商
        /// </summary>
        public virtual string Factory { get; set; }

        /// <summary>
        /// 生产国家
        /// </summary>
        public virtual string Country { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public virtual string Supplier { get; set; }

        /// <summary>
        /// 管理组织
        /// </summary>
        public virtual Guid? ManageOrganizationUnitId { get; set; }


        /// <summary>
        /// Replaces the whole string as given, without parsing or merging it; this is the only way
        /// to change ExtendPropertyInfo from outside the class.
        /// </summary>
        public virtual AssetModel SetExtendProperties(string extendPropertyInfo)
        {
            this.ExtendPropertyInfo = extendPropertyInfo;
            return this;
        }

        public virtual ICollection<AssetModelExtendPropertyRelation> ExtendProperties { get; private set; }

        public virtual AssetModel AddExtendProperty(
            AssetModelExtendPropertyRelation relation
            )
        {
            // Adds the relation only if no existing relation has the same template id and property
            // id. Nullable Guids treat null as equal to null, so a second relation with both ids
            // null is skipped, and the new relation's own Id plays no part in the check.
            if (!ExtendProperties.Any(x => x.ExtendPropertyTemplateId == relation.ExtendPropertyTemplateId && x.ExtendPropertyId == relation.ExtendPropertyId))
            {
                ExtendProperties.Add(relation);
            }
            return this;
        }
        public virtual AssetModel RemoveExtendProperty(
            Guid? extendPropertyTemplateId,
            Guid? extendPropertyId)
        {
            // Removes every relation matching both ids, with null matching null; if none match,
            // the collection is unchanged and the instance is still returned.
            ExtendProperties.RemoveAll(x => x.ExtendPropertyTemplateId == extendPropertyTemplateId && x.ExtendPropertyId == extendPropertyId);
            return this;
        }
    }
}
