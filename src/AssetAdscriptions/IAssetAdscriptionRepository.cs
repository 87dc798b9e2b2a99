/*
 * Declares the repository for AssetAdscription entities keyed by Guid, with lookup by name, a
 * filtered count, and paged or full lists narrowed by a text filter and config ids.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.AssetAdscriptions
{
    public interface IAssetAdscriptionRepository : IRepository<AssetAdscription,Guid>
    {
        Task<AssetAdscription> FindByNameAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
        Task<int> GetCountAsync(string filter = null,List<Guid> configIds = null);
        /// <summary>
        /// With the defaults of skip 0 and int.MaxValue, every match is returned when no paging is
        /// given; filter has no default here, unlike in the count and full-list methods.
        /// </summary>
        Task<List<AssetAdscription>> GetListAsync(string filter,List<Guid> configIds = null,string sorting = null, int skipCount = 0, int maxResultCount = int.MaxValue,bool? includeDetails = false);

        Task<List<AssetAdscription>> GetListAllAsync(string filter = null, List<Guid> configIds = null,
            bool? includeDetails = false);
    }
}
