/*
 * Row linking a main asset to another asset by id, with a free-text Relation label.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产关联资产
    /// </summary>
    public class LinkAsset : Entity
    {
        public LinkAsset()
        {
        }

        public LinkAsset(Guid mainAssetId, Guid toAssetId)
        {
            MainAssetId = mainAssetId;
            ToAssetId = toAssetId;
        }


        /// <summary>
        /// 要关联的主资产Id
        /// </summary>
        public virtual Guid MainAssetId { get; set; }
        
        public virtual Asset MainAsset { get; set; }
        
        public virtual Guid ToAssetId { get; set; }

        /// <summary>
        /// 关联关系
        /// <para>上级资产</para>
        /// <para>下级资产</para>
        /// </summary>
        public virtual string Relation { get; set; }

        /// <summary>
        /// The key is the (MainAssetId, ToAssetId) pair; Relation is not part of it, so a given
        /// pair carries a single label.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] {MainAssetId, ToAssetId};
        }   
    }
}
