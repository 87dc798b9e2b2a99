/*
 * Link entity joining an adscription to an extra-property configuration. Its composite key is the
 * pair of ids, so each adscription–config pair identifies a single row. Relation holds an optional
 * string.
 */
using System;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets;

public class AdscriptionExtraProperty : Entity
{
    public AdscriptionExtraProperty()
    {
    }

    public AdscriptionExtraProperty(Guid assetAdscriptionId, Guid assetExtraPropertyConfigId) 
    {
        AssetAdscriptionId = assetAdscriptionId;
        AssetExtraPropertyConfigId = assetExtraPropertyConfigId;
    }

    public virtual Guid AssetAdscriptionId { get; set; }
    public virtual Guid AssetExtraPropertyConfigId { get; set; }

    public virtual AssetExtraPropertyConfig AssetExtraPropertyConfig { get; set; }

    public virtual string Relation { get; set; }

    public override object[] GetKeys()
    {
        // The key order is adscription id first, then config id. Lookups by key must pass the
        // values in this order.
        return new object[] { AssetAdscriptionId, AssetExtraPropertyConfigId };
    }
}
