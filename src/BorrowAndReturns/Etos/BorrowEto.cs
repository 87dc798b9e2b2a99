/*
 * Event payload naming a borrow record, sent under the fixed event name "BorrowEto".
 */
using System;
using Volo.Abp.EventBus;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Etos
{
    [EventName("BorrowEto")]
    public class BorrowEto
    {
        public Guid BorrowRecordId { get; set; }
        public BorrowRecord BorrowRecord { get; set; }
    }
}
