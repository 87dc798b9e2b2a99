/*
 * Asset category entity with ABP full-audit fields and a tenant id, arranged as a tree through
 * ParentId, the Parent and Children navigations and a stored ChildrenCount. A category carries two
 * codes, Code and CategoryCode; the seeder in this document looks categories up and links them by
 * CategoryCode only, and never sets Code, Level or ChildrenCount. Each category may point to an
 * AssetAdscription through AdscriptionId.
 */
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.Abp.Trees;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产类别
    /// </summary>
    public class AssetCategory : FullAuditedAggregateRoot<Guid>, IMultiTenant, ITree<AssetCategory>
    {
        public AssetCategory()
        {
        }

        /// <summary>
        /// The seeder uses this constructor and fills CategoryCode, names, parent and adscription
        /// through an object initializer.
        /// </summary>
        public AssetCategory(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Sets only the tree fields, display name and tenant; CategoryCode, Description, Unit and
        /// AdscriptionId stay null until assigned.
        /// </summary>
        public AssetCategory(Guid id, [NotNull] string code, [NotNull] int level, [CanBeNull] Guid? parentId, [CanBeNull] string displayName, [CanBeNull] Guid? tenantId)
             : base(id)
        {
            Code = code;
            Level = level;
            ParentId = parentId;
            DisplayName = displayName;
            TenantId = tenantId;
        }

        /// <summary>
        /// 租户
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public virtual string Code { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        public virtual int Level { get; set; }

        /// <summary>
        /// 父级
        /// </summary>
        public virtual Guid? ParentId { get; set; }

        /// <summary>
        /// 父级
        /// </summary>
        public virtual AssetCategory? Parent { get; set; }

        /// <summary>
        /// 下级
        /// </summary>
        public virtual ICollection<AssetCategory>? Children { get; set; }

        /// <summary>
        /// 下级数量
        /// </summary>
        public virtual int ChildrenCount { get; set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        public virtual string? DisplayName { get; set; }

        /// <summary>
        /// 资产分类编码
        /// </summary>
        public virtual string? CategoryCode { get; set; }

        /// <summary>
        /// 类别说明
        /// </summary>
        public virtual string? Description { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public virtual string? Unit { get; set; }

        /// <summary>
        /// 归口管理部门
        /// </summary>
        public virtual Guid? AdscriptionId { get; set; }

        /// <summary>
        /// 归口管理部门
        /// </summary>
        public virtual AssetAdscription Adscription { get; set; }
    }
}
