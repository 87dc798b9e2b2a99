/*
 * Filters link records by whether a return record id is set: true keeps returned items, false
 * keeps outstanding ones, and null keeps everything.
 */
using System;
using System.Linq.Expressions;
using Volo.Abp.Specifications;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Specifications
{
    public class AssetBorrowReturnRecordIsReturnSpecification: Specification<AssetBorrowReturnRecord>
    {
        public bool? IsReturn { get; set; }
        public AssetBorrowReturnRecordIsReturnSpecification(bool? isReturn = null)
        {
            IsReturn = isReturn;
        }
        public override Expression<Func<AssetBorrowReturnRecord, bool>> ToExpression()
        {
            if (IsReturn == null)
            {
                // An always-true expression leaves any specification it is combined with
                // unchanged.
                return o => true;
            }
            if (IsReturn.Value)
            {
                return x => x.ReturnRecordId.HasValue;
            }
            return x=>!x.ReturnRecordId.HasValue;
        }
    }
}
