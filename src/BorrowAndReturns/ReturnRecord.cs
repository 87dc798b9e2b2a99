/*
 * Aggregate for one return event, recording who returned items, when, an optional order, and the
 * per-asset link records involved. Like BorrowRecord, both constructors start with an empty link
 * collection, and the order fields change only through SetOrder.
 */
using System;
using System.Collections.ObjectModel;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.BorrowAndReturns
{
    public class ReturnRecord: FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public ReturnRecord()
        {
            AssetBorrowReturnRecords = new Collection<AssetBorrowReturnRecord>();
        }

        public ReturnRecord(
            Guid id,
            Guid? userId,
            Guid? organizationUnitId,
            DateTime? returnTime,
            Guid? tenantId = null)
        {
            Id = id;
            TenantId = tenantId;
            UserId = userId;
            OrganizationUnitId = organizationUnitId;
            // The deferred specification compares this ReturnTime with the borrow's PlanReturnTime
            // to decide whether a returned item was late.
            ReturnTime = returnTime;
            AssetBorrowReturnRecords = new Collection<AssetBorrowReturnRecord>();
        }

        public virtual Guid? TenantId { get; set; }
        
        /// <summary>
        /// 还人账号  
        /// </summary>
        public virtual Guid? UserId { get; set; }
        /// <summary>
        /// 还人部门
        /// </summary>
        public virtual Guid? OrganizationUnitId { get; set; }

        /// <summary>
        /// 关联的订单
        /// </summary>
        public virtual Guid? OrderId { get; private set; }
        
        public virtual string OrderCode { get; private set; }
        
        /// <summary>
        /// Assigns the order id and code together and returns this instance; null arguments clear
        /// the stored values.
        /// </summary>
        public virtual ReturnRecord SetOrder(Guid? orderId,string orderCode)
        {
            OrderId = orderId;
            OrderCode = orderCode;
            return this;
        }
        
        /// <summary>
        /// 归还时间
        /// </summary>
        public virtual DateTime? ReturnTime { get; set; }
        
        public virtual Collection<AssetBorrowReturnRecord> AssetBorrowReturnRecords { get; set; }
    }
}
