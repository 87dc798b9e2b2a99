/*
 * Carries a flat snapshot of an asset's fields as a distributed event payload built on ABP's
 * EntityEto, so a receiver gets the values without loading the asset. The optional dates,
 * organization units and linked records stay null when the asset has none.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities.Events.Distributed;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产变更分布式事件数据
    /// </summary>
    public class AssetEto : EntityEto
    {
        /// <summary>
        /// 资产配置分类归属标识
        /// </summary>
        public List<string> AssetAdscriptionKeys { get; set; }

        /// <summary>
        /// Id is declared here as a Guid, next to the string key fields that EntityEto already
        /// carries.
        /// </summary>
        public Guid Id { get; set; }
        public Guid? TenantId { get; set; }
        public string Code { get; set; }
        public string AssetCode { get; set; }
        public string DeviceCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public AssetStatus Status { get; set; }
        public string Specification { get; set; }
        public string Factory { get; set; }
        public string UnitNumber { get; set; }
        public string Country { get; set; }
        public string Supplier { get; set; }
        public string Sequence { get; set; }
        public DateTime? EnableDate { get; set; }
        public DateTime? ExpireDate { get; set; }
        /// <summary>
        /// The usage, management and belonging organization units are independent, and any of them
        /// may be null.
        /// </summary>
        public Guid? UsageOrganizationUnitId { get; set; }
        public Guid? ManageOrganizationUnitId { get; set; }
        public Guid? BelongToOrganizationUnitId { get; set; }
        public string PlaceOfStorage { get; set; }
        public string OperatorUser { get; set; }
        public string UsageUser { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsCrucial { get; set; }
        public Guid? CategoryId { get; set; }
        public Guid? AssetScrapId { get; set; }
        public Guid? ProductId { get; set; }
        /// <summary>
        /// IsInStore is a nullable bool, so it has three states: true, false or null.
        /// </summary>
        public bool? IsInStore { get; set; }
        /// <summary>
        /// The coordinates travel as strings, so no number format or range is checked in this
        /// payload.
        /// </summary>
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string LocationName { get; set; }
    }
}
