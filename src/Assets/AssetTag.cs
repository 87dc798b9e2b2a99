/*
 * Join row linking an asset to a tag, with a navigation to the Tag whose name
 * AssetTagFilterSpecification reads.
 */
using System;
using Volo.Abp.Domain.Entities;
using Jalrinix.AssetManagement.Tags;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产关联资产标签
    /// </summary>
    public class AssetTag : Entity
    {
        public AssetTag()
        { }

        public AssetTag(Guid assetId,Guid tagId)
        {
            AssetId = assetId;
            TagId = tagId;
        }

        /// <summary>
        /// 资产标签ID
        /// </summary>
        public virtual Guid TagId { get; set; }
        
        /// <summary>
        /// 资产ID
        /// </summary>
        public virtual Guid AssetId { get; set; }

        /// <summary>
        /// 资产标签
        /// </summary>
        public virtual Tag Tag { get; set; }
        /// <summary>
        /// Key order here is TagId then AssetId, the reverse of the other relation rows.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] {TagId,AssetId};
        }   
    }
}
