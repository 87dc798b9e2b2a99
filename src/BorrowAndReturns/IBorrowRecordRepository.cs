/*
 * Borrow record repository with a lookup by business type and business id strings.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.BorrowAndReturns
{
    public interface IBorrowRecordRepository : IRepository<BorrowRecord,Guid>
    {
        Task<BorrowRecord> LastOrDefaultAsync(string businessType, string businessId);
    }
}
