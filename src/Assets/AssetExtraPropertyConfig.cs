using System;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets;

/// <summary>
/// Configurable extra field for assets, per tenant, that can be switched on and off and tied to an
/// asset category through AdscriptionId.
/// </summary>
public class AssetExtraPropertyConfig : AggregateRoot<Guid>,  IHasCreationTime, ISoftDelete, IMultiTenant
{
    public AssetExtraPropertyConfig()
    {

    }

    /// <summary>
    /// New configs start disabled unless the caller says otherwise; the seeder relies on that
    /// default.
    /// </summary>
    public AssetExtraPropertyConfig(Guid id, string columnValue, string columnName = null,bool isEnabled = false, Guid? tenantId = null) : base(id)
    {
        ColumnName = columnName;
        ColumnValue = columnValue;
        IsEnabled = isEnabled;
        TenantId = tenantId;
    }


    public virtual string ColumnName { get; set; }
   
    public virtual string ColumnValue { get; set; }

    public virtual DateTime CreationTime { get; private set; }

    public virtual bool IsEnabled { get; private set; }

    public virtual void Enable()
    {
        this.IsEnabled = true;
    }

    public virtual void Disable()
    {
        this.IsEnabled = false;
    }

    /// <summary>
    /// 是否已删除
    /// </summary>
    public virtual bool IsDeleted { get; set; }

    /// <summary>
    /// 租户ID
    /// </summary>
    public virtual Guid? TenantId { get; private set; }

    /// <summary>
    /// 「资产类型」实体标识
    /// </summary>
    public virtual Guid? AdscriptionId { get; private set; }

    /// <summary>
    /// Returns this so the call can be chained after construction, as ToEntity does.
    /// </summary>
    public virtual AssetExtraPropertyConfig SetAdscriptionId(Guid? adscriptionId = null)
    {
        AdscriptionId = adscriptionId;
        return this;
    }

    /// <summary>
    /// Both keys are also used by the change handler, so renaming one means updating the removal
    /// there too.
    /// </summary>
    public static string FullListCacheKey = typeof(AssetExtraPropertyConfig).FullName + ".Full";
    public static string EnabledListCacheKey = typeof(AssetExtraPropertyConfig).FullName + ".Enabled";

    public static string AssetExtraPropertyConfigCacheKey = typeof(AssetExtraPropertyConfig).FullName + ".Enabled";

    
}
