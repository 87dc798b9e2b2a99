using System;
using Volo.Abp.EventBus;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Etos
{
    /// <summary>
    /// Uses the same event name "BorrowEto" as BorrowEto, so handlers subscribed by that name
    /// receive both types.
    /// </summary>
    [EventName("BorrowEto")]
    public class ReturnEto
    {
        public Guid BorrowRecordId { get; set; }
        public BorrowRecord BorrowRecord { get; set; }
        public DateTime? LastReturnTime { get; set; }
    }
}
