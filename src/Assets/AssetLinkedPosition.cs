/*
 * Relation row pairing an asset id with a position id, keyed by both ids.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产与岗位关系表
    /// </summary>
    public class AssetLinkedPosition: Entity
    {
        /// <summary>
        /// Protected, so outside code must build rows through the constructor that takes both ids.
        /// </summary>
        protected AssetLinkedPosition()
        { }

        public AssetLinkedPosition(Guid assetId,Guid positionId)
        {
            AssetId = assetId;
            PositionId = positionId;
        }
        
        /// <summary>
        /// 资产id
        /// </summary>
        public Guid  AssetId  { get; set; }
        
        /// <summary>
        /// 岗位id
        /// </summary>
        public Guid  PositionId  { get; set; }

        public override object[] GetKeys()
        {
            return new object[] {AssetId, PositionId};
        }   
    }
}
