/*
 * Joins an asset link with its borrow and return records; the deferred specification treats a null
 * ReturnRecord as outstanding.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Models
{
    public class AssetBorrowReturnRecordModel 
    {
        public AssetBorrowReturnRecord AssetBorrowReturnRecord { get; set; }
        public BorrowRecord BorrowRecord { get; set; }
        public ReturnRecord ReturnRecord { get; set; }
    }
}
