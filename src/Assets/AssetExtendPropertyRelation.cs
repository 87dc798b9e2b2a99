/*
 * Entity joining an asset, referenced by AssetId, to an optional extend property template and
 * extend property within an optional tenant; its constructor assigns every property, including Id,
 * from its arguments.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetExtendPropertyRelation : Entity<Guid>, IMultiTenant
    {
        public AssetExtendPropertyRelation(Guid id,
            Guid assetId,
            Guid? extendPropertyTemplateId,
            Guid? extendPropertyId,
            Guid? tenantId)
        {
            Id = id;
            AssetId = assetId;
            ExtendPropertyTemplateId = extendPropertyTemplateId;
            ExtendPropertyId = extendPropertyId;
            TenantId = tenantId;
        }

        public virtual Guid AssetId { get; set; }

        public virtual Guid? ExtendPropertyTemplateId { get; set; }

        public virtual Guid? ExtendPropertyId { get; set; }

        public virtual Guid? TenantId { get; set; }

    }
}
