/*
 * Reads asset borrow-and-return records joined with their borrow and return records, filtered by
 * asset, business type, user, organization, time range, return state and deferral.
 * GetModelQueryAsync builds that joined query, and every public method orders, pages, counts or
 * takes from it, so they all share one meaning for each filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.BorrowAndReturns;
using Jalrinix.AssetManagement.BorrowAndReturns.Models;
using Jalrinix.AssetManagement.BorrowAndReturns.Specifications;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.BorrowAndReturns
{
    public class EfCoreAssetBorrowReturnRecordRepository : EfCoreRepository<AssetManagementDbContext, AssetBorrowReturnRecord, Guid>, IAssetBorrowReturnRecordRepository
    {
        public EfCoreAssetBorrowReturnRecordRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Newest borrows come first; PageBy skips skipCount rows and takes maxResultCount, so the
        /// default returns every matching record.
        /// </summary>
        public async Task<List<AssetBorrowReturnRecordModel>> GetListAsync(Guid? assetId = null, string businessType = null,
            Guid? borrowId = null, Guid? borrowUserId = null, Guid? borrowOrgId = null, DateTime? borrowBeginTime = null,
            DateTime? borrowEndTime = null, Guid? returnId = null, Guid? returnUserId = null, Guid? returnOrgId = null,
            DateTime? returnBeginTime = null, DateTime? returnEndTime = null, bool? isReturn = null, bool? isDeferred = null,
            int skipCount = 0, int maxResultCount = int.MaxValue)
            => await (await GetModelQueryAsync(assetId, businessType, borrowId, borrowUserId, borrowOrgId, borrowBeginTime,
                    borrowEndTime, returnId, returnUserId, returnOrgId, returnBeginTime, returnEndTime, isReturn, isDeferred))
                .OrderByDescending(x => x.BorrowRecord.BorrowTime)
                .PageBy(skipCount, maxResultCount)
                .ToListAsync();

        public async Task<int> GetCountAsync(Guid? assetId = null, string businessType = null, Guid? borrowId = null,
            Guid? borrowUserId = null, Guid? borrowOrgId = null, DateTime? borrowBeginTime = null,
            DateTime? borrowEndTime = null, Guid? returnId = null, Guid? returnUserId = null, Guid? returnOrgId = null,
            DateTime? returnBeginTime = null, DateTime? returnEndTime = null, bool? isReturn = null, bool? isDeferred = null)
            => await (await GetModelQueryAsync(assetId, businessType, borrowId, borrowUserId, borrowOrgId, borrowBeginTime,
                borrowEndTime, returnId, returnUserId, returnOrgId, returnBeginTime, returnEndTime, isReturn, isDeferred)).CountAsync();

        /// <summary>
        /// The latest record by its own creation time rather than by borrow time, whatever its
        /// return state; null when the asset has none.
        /// </summary>
        public async Task<AssetBorrowReturnRecordModel> GetLastRecordAsync(Guid assetId)
            => await (await GetModelQueryAsync(assetId: assetId))
                .OrderByDescending(x => x.AssetBorrowReturnRecord.CreationTime)
                .FirstOrDefaultAsync();

        /// <summary>
        /// All records that the IsReturn specification reads as not returned, with no order or
        /// paging.
        /// </summary>
        public async Task<List<AssetBorrowReturnRecordModel>> GetListAllNotReturnAsync()
            => await (await GetModelQueryAsync(isReturn: false)).ToListAsync();

        /// <summary>
        /// Each record joined with its borrow record and, when returned, its return record; null filters are left out.
        /// </summary>
        protected virtual async Task<IQueryable<AssetBorrowReturnRecordModel>> GetModelQueryAsync(Guid? assetId = null,
            string businessType = null, Guid? borrowId = null, Guid? borrowUserId = null, Guid? borrowOrgId = null,
            DateTime? borrowBeginTime = null, DateTime? borrowEndTime = null, Guid? returnId = null,
            Guid? returnUserId = null, Guid? returnOrgId = null, DateTime? returnBeginTime = null,
            DateTime? returnEndTime = null, bool? isReturn = null, bool? isDeferred = null)
        {
            // The context supplies the BorrowRecords and ReturnRecords sets for the joins below;
            // building everything on the same context lets EF Core compose a single SQL query.
            var dbContext = await GetDbContextAsync();
            // Filters that need only the record's own columns are applied before the join, on the
            // record table.
            var records = (await GetQueryableAsync())
                .Where(new AssetBorrowReturnRecordIsReturnSpecification(isReturn).ToExpression())
                .WhereIf(assetId.HasValue, x => x.AssetId == assetId)
                .WhereIf(borrowId.HasValue, x => x.BorrowRecordId == borrowId)
                .WhereIf(returnId.HasValue, x => x.ReturnRecordId == returnId);
            // The borrow join is an inner join, so a record whose borrow record is missing never
            // appears. The return join is a left join through into and DefaultIfEmpty, so
            // ReturnRecord is null for a record with no return row.
            var query = from record in records
                join borrow in dbContext.BorrowRecords on record.BorrowRecordId equals borrow.Id
                join returned in dbContext.ReturnRecords on record.ReturnRecordId equals returned.Id into returns
                from returned in returns.DefaultIfEmpty()
                select new AssetBorrowReturnRecordModel { AssetBorrowReturnRecord = record, BorrowRecord = borrow, ReturnRecord = returned };
            // Borrow and return filters run on the joined model. A return filter compares columns
            // of the left-joined return row, which are null in SQL when there is none, so giving
            // any return filter leaves out unreturned records. Deferral is judged against
            // DateTime.Now, the local time where the code runs, read each time the query is built.
            return query
                .WhereIf(businessType != null, x => x.BorrowRecord.BusinessType == businessType)
                .WhereIf(borrowUserId.HasValue, x => x.BorrowRecord.UserId == borrowUserId)
                .WhereIf(borrowOrgId.HasValue, x => x.BorrowRecord.OrganizationUnitId == borrowOrgId)
                .WhereIf(borrowBeginTime.HasValue, x => x.BorrowRecord.BorrowTime >= borrowBeginTime)
                .WhereIf(borrowEndTime.HasValue, x => x.BorrowRecord.BorrowTime <= borrowEndTime)
                .WhereIf(returnUserId.HasValue, x => x.ReturnRecord.UserId == returnUserId)
                .WhereIf(returnOrgId.HasValue, x => x.ReturnRecord.OrganizationUnitId == returnOrgId)
                .WhereIf(returnBeginTime.HasValue, x => x.ReturnRecord.ReturnTime >= returnBeginTime)
                .WhereIf(returnEndTime.HasValue, x => x.ReturnRecord.ReturnTime <= returnEndTime)
                .Where(new AssetBorrowReturnRecordIsDeferredSpecification(DateTime.Now, isDeferred).ToExpression());
        }
    }
}
