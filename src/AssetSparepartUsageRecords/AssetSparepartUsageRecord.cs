/*
 * Records one use of a spare part on an asset within a business document, identified by type, id
 * and name. The part's name, code and specification are copied in, so the record reads on its own
 * without the spare part entity. It also holds the quantity, completed quantity and price, and is
 * scoped to a tenant through TenantId.
 */
using System;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetSparepartUsageRecords
{
    public class AssetSparepartUsageRecord : Entity<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }
        public Guid AssetId { get; set; }

        public string BusinessType { get; set; }
        public string BusinessId { get; set; }
        public string BusinessName { get; set; }
        public Guid SparepartId { get; set; }
        public string SparepartName { get; set; }
        public string SparepartCode { get; set; }
        public string SparepartSpecification { get; set; }
        /// <summary>
        /// The quantities and price are decimals, so fractional amounts such as 1.5 are kept
        /// exactly.
        /// </summary>
        public decimal Num { get; set; }
        public decimal CompletedNum { get; set; }
        public decimal Price { get; set; }

        /// <summary>
        /// Leaves every field at its default and can be reached only from this class or its
        /// subclasses.
        /// </summary>
        protected AssetSparepartUsageRecord()
        {
        }
        /// <summary>
        /// Assigns every argument as given, with no checks between Num and CompletedNum; tenantId
        /// defaults to null.
        /// </summary>
        public AssetSparepartUsageRecord(
           Guid id,
           Guid assetId,
           string businessType,
           string businessId,
           string businessName,
           Guid sparepartId,
           string sparepartName,
           string sparepartCode,
           string sparepartSpecification,
           decimal num,
           decimal completedNum,
           decimal price,
           Guid? tenantId = null) : base(id)
        {
            AssetId = assetId;
            BusinessType = businessType;
            BusinessId = businessId;
            BusinessName = businessName;
            SparepartId = sparepartId;
            SparepartName = sparepartName;
            SparepartCode = sparepartCode;
            SparepartSpecification = sparepartSpecification;
            Num = num;
            CompletedNum = completedNum;
            Price = price;
            TenantId = tenantId;
        }
    }
}
