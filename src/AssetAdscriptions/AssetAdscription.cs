/*
 * Defines a fully audited, tenant-scoped aggregate identified by a Key string, with a name, an
 * optional description and a collection of links to extra-property configurations. Both
 * constructors create that collection, so a new instance never starts with it null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Jalrinix.AssetManagement.Assets;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetAdscriptions;

/// <summary>
/// 业态类型
/// </summary>
public class AssetAdscription : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public AssetAdscription()
    {
        AssetExtraProperties = new Collection<AdscriptionExtraProperty>();
    }

    public AssetAdscription(Guid id, string key, string name, string description = null, Guid? tenantId = null)
        : base(id)
    {
        // Check.NotNull throws only for null, so an empty key or name still passes. Description
        // and tenantId may be left null.
        Key = Check.NotNull(key, nameof(key));
        Name = Check.NotNull(name, nameof(name));
        Description = description;
        TenantId = tenantId;

        AssetExtraProperties = new Collection<AdscriptionExtraProperty>();
    }

    public virtual Guid? TenantId { get; set; }

    /// <summary>
    /// 标识
    /// </summary>
    public virtual string Key { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [StringLength(512)]
    public virtual string Name { get; set; }

    /// <summary>
    /// 说明
    /// </summary>
    [StringLength(2048)]
    public virtual string Description { get; set; }

    public virtual ICollection<AdscriptionExtraProperty> AssetExtraProperties { get; set; }
}
