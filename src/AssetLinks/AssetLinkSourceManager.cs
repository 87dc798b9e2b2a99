/*
 * Looks up link sources by name through the distributed cache. On a miss it reads the repository,
 * copies the result into an AssetLinkSourceCacheItem and stores that item. Callers always get a
 * newly built entity rather than the object the repository loaded.
 */
using Volo.Abp.DependencyInjection;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;
using Microsoft.Extensions.Caching.Distributed;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public class AssetLinkSourceManager : DomainService, IAssetLinkSourceManager, ITransientDependency
    {
        protected IDistributedCache<AssetLinkSourceCacheItem> DistributedCache { get; }
        private readonly IAssetLinkSourceRepository _assetLinkSourceRepository;

        public AssetLinkSourceManager(IDistributedCache<AssetLinkSourceCacheItem> distributedCache, IAssetLinkSourceRepository assetLinkSourceRepository)
        {
            DistributedCache = distributedCache;
            _assetLinkSourceRepository = assetLinkSourceRepository;
        }

        public async Task<AssetLinkSource> FindByNameAsync(string name)
        {
            // The name itself is passed as the cache key, so two different names never share an
            // entry.
            var cacheItem = await DistributedCache.GetOrAddAsync(
                name,
                async () =>
                {
                    var item = await _assetLinkSourceRepository.FindByNameAsync(name).ConfigureAwait(false);

                    // For an unknown name the factory returns null, and the ?. below turns that
                    // into a null result for the caller.
                    if (item == null)
                    {
                        return null;
                    }
                    // Icon and TenantId are copied along with the other fields, so ToEntity can
                    // restore them later.
                    return new AssetLinkSourceCacheItem()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Description = item.Description,
                        ClientName = item.ClientName,
                        Url = item.Url,
                        IsEnabled = item.IsEnabled,
                        Icon = item.Icon,
                        TenantId = item.TenantId
            };
                }).ConfigureAwait(false);
            // ToEntity sets only the fields the cache item holds. The result is a new object whose
            // audit properties keep their defaults, not the object the repository loaded.
            return cacheItem?.ToEntity();
        }
    }
}
