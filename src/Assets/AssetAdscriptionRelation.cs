/*
 * Links one asset to one adscription by their ids; the pair forms the entity key, and a navigation
 * leads to the AssetAdscription row.
 */
using System;
using Volo.Abp.Domain.Entities;
using Jalrinix.AssetManagement.AssetAdscriptions;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产与资产配置分类归属关系
    /// </summary>
    public class AssetAdscriptionRelation : Entity
    {
        /// <summary>
        /// The (AssetId, AssetAdscriptionId) pair identifies the row, matching the duplicate check
        /// in Asset.AddAssetAdscription.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] {AssetId, AssetAdscriptionId};
        }

        public AssetAdscriptionRelation()
        {
            
        }

        public AssetAdscriptionRelation(Guid assetId, Guid assetAdscriptionId)
        {
            AssetId = assetId;
            AssetAdscriptionId = assetAdscriptionId;
        }
        
        
        /// <summary>
        /// 资产编号
        /// </summary>
        public virtual Guid AssetId { get; set; }
        
        /// <summary>
        /// 资产配置分类归属编号
        /// </summary>
        public virtual Guid AssetAdscriptionId { get; set; }
        /// <summary>
        /// 资产配置分类归属
        /// </summary>
        public virtual AssetAdscription AssetAdscription { get; set; }
    }
}
