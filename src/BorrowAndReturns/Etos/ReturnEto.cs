using System;
using Volo.Abp.EventBus;

namespace Jalrinix.AssetManagement.BorrowAndReturns.Etos
{
    /// <summary>
    /// Published under the event name "ReturnEto".
    /// </summary>
    [EventName("ReturnEto")]
    public class ReturnEto
    {
        public Guid BorrowRecordId { get; set; }
        public BorrowRecord BorrowRecord { get; set; }
        public DateTime? LastReturnTime { get; set; }
    }
}
