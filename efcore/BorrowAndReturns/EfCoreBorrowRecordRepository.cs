/*
 * Finds the most recent borrow record for one business type and business id by creation time,
 * returning null when there is none.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.BorrowAndReturns;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.BorrowAndReturns
{
    public class EfCoreBorrowRecordRepository : EfCoreRepository<AssetManagementDbContext, BorrowRecord, Guid>, IBorrowRecordRepository
    {
        public EfCoreBorrowRecordRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Descending order followed by FirstOrDefault gives the last record in the database and
        /// loads only that one row.
        /// </summary>
        public async Task<BorrowRecord> LastOrDefaultAsync(string businessType, string businessId)
            => await (await GetQueryableAsync())
                .Where(x => x.BusinessType == businessType && x.BusinessId == businessId)
                .OrderByDescending(x => x.CreationTime)
                .FirstOrDefaultAsync();
    }
}
