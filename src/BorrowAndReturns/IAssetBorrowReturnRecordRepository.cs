/*
 * Repository contract for asset borrow and return records that returns projected
 * AssetBorrowReturnRecordModel rows instead of entities. The list and count queries take the same
 * optional filters: ids, users and organizations on the borrow side and on the return side, each
 * side bounded by begin and end times, plus isReturn and isDeferred flags.
 */
using Jalrinix.AssetManagement.BorrowAndReturns.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.BorrowAndReturns
{
    public interface IAssetBorrowReturnRecordRepository : IRepository<AssetBorrowReturnRecord, Guid>
    {
       /// <summary>
       /// Every filter defaults to null, meaning no filter. skipCount 0 and maxResultCount
       /// int.MaxValue together return all matches.
       /// </summary>
       Task<List<AssetBorrowReturnRecordModel>> GetListAsync(
            Guid? assetId = null,
            string businessType = null,
            Guid? borrowId = null,
            Guid? borrowUserId = null,
            Guid? borrowOrgId = null,
            DateTime? borrowBeginTime = null,
            DateTime? borrowEndTime = null,

            Guid? returnId = null,
            Guid? returnUserId = null,
            Guid? returnOrgId = null,
            DateTime? returnBeginTime = null,
            DateTime? returnEndTime = null,
            bool? isReturn = null,
            bool? isDeferred = null,
            int skipCount = 0,
            int maxResultCount = int.MaxValue
        );
        /// <summary>
        /// Repeats the list filters without paging, so keep both parameter lists in step.
        /// </summary>
        Task<int> GetCountAsync(
            Guid? assetId = null,
            string businessType = null,
            Guid? borrowId = null,
            Guid? borrowUserId = null,
            Guid? borrowOrgId = null,
            DateTime? borrowBeginTime = null,
            DateTime? borrowEndTime = null,

            Guid? returnId = null,
            Guid? returnUserId = null,
            Guid? returnOrgId = null,
            DateTime? returnBeginTime = null,
            DateTime? returnEndTime = null,
            bool? isReturn = null,
            bool? isDeferred = null
        );

        /// <summary>
        /// Looks up by a single asset id and returns one model.
        /// </summary>
        Task<AssetBorrowReturnRecordModel> GetLastRecordAsync(Guid assetId);
        Task<List<AssetBorrowReturnRecordModel>> GetListAllNotReturnAsync();
    }
}
