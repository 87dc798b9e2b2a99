/*
 * Filters borrow/return rows by lateness against a current time supplied by the caller; a null
 * IsDeferred disables the filter.
 */
using System;
using System.Linq.Expressions;
using Volo.Abp.Specifications;
using Jalrinix.AssetManagement.BorrowAndReturns.Models;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Specifications
{
    public class AssetBorrowReturnRecordIsDeferredSpecification: Specification<AssetBorrowReturnRecordModel>
    {
        public DateTime Now { get; set; }
        public bool? IsDeferred { get; set; }
        
        public AssetBorrowReturnRecordIsDeferredSpecification(DateTime now,bool? isDeferred = null)
        {
            Now = now;
            IsDeferred = isDeferred;
        }

        public override Expression<Func<AssetBorrowReturnRecordModel, bool>> ToExpression()
        {


            if (IsDeferred == null)
            {
                return o => true;
            }
            //归还且超期 ||未归，且now超期
            if (IsDeferred.Value)
            {
                // Late means returned after PlanReturnTime, or still out with Now past it: for an
                // item due on the 10th, a return on the 12th matches, and an unreturned item
                // matches once Now passes the 10th.
                return x =>
                    (x.ReturnRecord != null && x.ReturnRecord.ReturnTime.Value > x.BorrowRecord.PlanReturnTime) ||
                    (x.ReturnRecord == null && Now > x.BorrowRecord.PlanReturnTime)
                    ;
            }
            // The complement uses <=, so an item returned exactly at PlanReturnTime counts as on
            // time.
            return x=>(x.ReturnRecord != null && x.ReturnRecord.ReturnTime.Value <= x.BorrowRecord.PlanReturnTime) 
                      || (x.ReturnRecord == null  && Now <= x.BorrowRecord.PlanReturnTime)
                      ;
        }
    }
}
