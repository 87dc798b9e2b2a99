/*
 * Entity joining an asset model, referenced by AssetModelId, to an optional extend property
 * template and extend property within an optional tenant; AssetModel tells these relations apart
 * by the template and property ids, not by Id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetModels
{
    public class AssetModelExtendPropertyRelation : Entity<Guid>, IMultiTenant
    {
        public AssetModelExtendPropertyRelation(Guid id,
            Guid assetModelId,
            Guid? extendPropertyTemplateId,
            Guid? extendPropertyId,
            Guid? tenantId)
        {
            Id = id;
            AssetModelId = assetModelId;
            ExtendPropertyTemplateId = extendPropertyTemplateId;
            ExtendPropertyId = extendPropertyId;
            TenantId = tenantId;
        }

        public virtual Guid AssetModelId { get; set; }

        public virtual Guid? ExtendPropertyTemplateId { get; set; }

        public virtual Guid? ExtendPropertyId { get; set; }

        public virtual Guid? TenantId { get; set; }

    }
}
