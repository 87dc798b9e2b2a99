/*
 * Relation row pairing an asset id with a link-source asset id; the pair is the entity key.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产与关联资产源关系
    /// </summary>
    public class AssetLinkSourceRelation : Entity
    {
        public AssetLinkSourceRelation(Guid assetId,Guid assetLinkSourceId)
        {
            AssetId = assetId;
            AssetLinkSourceId = assetLinkSourceId;
        }

        public AssetLinkSourceRelation()
        {
        }

        /// <summary>
        /// 资产Id
        /// </summary>
        public virtual Guid AssetId { get; set; }
        
        /// <summary>
        /// 关联的资产Id
        /// </summary>
        public virtual Guid AssetLinkSourceId { get; set; }
        /// <summary>
        /// Key order is AssetId then AssetLinkSourceId; Asset.SetAssetLinkSource avoids adding the
        /// same pair twice.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] {AssetId, AssetLinkSourceId}; 
        }
    }
}
