/*
 * Links one asset to the borrow record it was lent under and, once returned, to a return record;
 * ReturnRecordId stays null until Return is called, which is how the return specification tells
 * returned items from outstanding ones.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.BorrowAndReturns
{
    public class AssetBorrowReturnRecord: FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public AssetBorrowReturnRecord()
        {
        }

        public AssetBorrowReturnRecord(
            Guid id,
            Guid assetId,
            Guid borrowRecordId,
            Guid? tenantId = null)
        {
            Id = id;
            TenantId = tenantId;
            AssetId = assetId;
            BorrowRecordId = borrowRecordId;
        }

        public Guid? TenantId { get; set; }
        public Guid AssetId { get; set; }
        public Assets.Asset Asset { get; set; }


        public Guid BorrowRecordId { get; set; }

        public Guid? ReturnRecordId { get; private set; }



        /// <summary>
        /// Overwrites any earlier return id and returns this instance for chaining.
        /// </summary>
        public AssetBorrowReturnRecord Return(Guid returnRecordId)
        {
            ReturnRecordId = returnRecordId;
            return this;
        }
    }
}
