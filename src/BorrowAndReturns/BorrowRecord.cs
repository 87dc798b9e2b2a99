/*
 * Aggregate for one borrowing event: who borrowed (user and organization unit), when, when it is
 * due back, an optional business context and order, and the per-asset link records it owns. Both
 * constructors create an empty link collection, so it is non-null after construction. The order
 * fields have private setters and change only through SetOrder, while the other fields are freely
 * settable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.BorrowAndReturns
{
    public class BorrowRecord : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public BorrowRecord()
        {
            AssetBorrowReturnRecords = new Collection<AssetBorrowReturnRecord>();
        }

        public BorrowRecord(
            Guid id,
            Guid? userId,
            Guid? organizationUnitId,
            DateTime? borrowTime,
            DateTime? planReturnTime,
            Guid? tenantId = null)
        {
            Id = id;
            TenantId = tenantId;
            UserId = userId;
            OrganizationUnitId = organizationUnitId;
            BorrowTime = borrowTime;
            // The deferred specification compares return or current time against PlanReturnTime;
            // if it is null, the record matches neither the deferred nor the on-time filter, since
            // comparisons with null are false.
            PlanReturnTime = planReturnTime;
            AssetBorrowReturnRecords = new Collection<AssetBorrowReturnRecord>();
        }

        public virtual Guid? TenantId { get; set; }
        
        /// <summary>
        /// 借用人账号  
        /// </summary>
        public virtual Guid? UserId { get; set; }
        /// <summary>
        /// 借用人部门
        /// </summary>
        public virtual Guid? OrganizationUnitId { get; set; }
        
        /// <summary>
        /// 借用关联的业务类型
        /// </summary>
        public virtual string BusinessType { get; set; }
        /// <summary>
        /// 借用关联的业务ID
        /// </summary>
        public virtual string BusinessId { get; set; }
        /// <summary>
        /// 借用关联的业务名称
        /// </summary>
        public virtual string BusinessName { get; set; }

        /// <summary>
        /// 关联的订单
        /// </summary>
        public virtual Guid? OrderId { get; private set; }
        
        public virtual string OrderCode { get; private set; }
        
        /// <summary>
        /// 借用时间
        /// </summary>
        public virtual DateTime? BorrowTime { get; set; }
        /// <summary>
        /// 计划归还时间
        /// </summary>
        public virtual DateTime? PlanReturnTime { get; set; }

        /// <summary>
        /// Sets both order fields together, so passing null for either clears it; returns this for
        /// chaining.
        /// </summary>
        public virtual BorrowRecord SetOrder(Guid? orderId,string orderCode)
        {
            OrderId = orderId;
            OrderCode = orderCode;
            return this;
        }
        
        public virtual ICollection<AssetBorrowReturnRecord> AssetBorrowReturnRecords { get; set; }
    }
}
