/*
 * Finds tags by name through a distributed cache backed by the tag repository, and creates them on
 * demand. GetOrCreateAsync asks FindTagByNameAsync first. On a miss it inserts a new tag for the
 * current tenant; on a hit with a positive usageCount it reloads the entity from the repository,
 * increments the count and saves.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.AssetManagement.Tags
{
    public class TagManager : DomainService, ITagManager
    {
        private readonly ITagRepository _tagRepository;
        protected IDistributedCache<TagCacheItem> DistributedCache { get; }

        public TagManager(
            IDistributedCache<TagCacheItem> distributedCache,
            ITagRepository tagRepository
        )
        {
            DistributedCache = distributedCache;
            _tagRepository = tagRepository;
        }

        [UnitOfWork]
        public virtual async Task<Tag> GetOrCreateAsync(string name, int usageCount = 0)
        {
            var tag = await FindTagByNameAsync(name)
                .ConfigureAwait(false);
            if (tag == null)
            {
                tag = 
                await _tagRepository.InsertAsync(
                    new Tag(GuidGenerator.Create(), name, usageCount, null, CurrentTenant.Id),
                    autoSave: true
                ).ConfigureAwait(false);
            }
            else if (usageCount > 0)
            {
                // The cached tag is a new object built from the cache item, so the stored entity
                // is fetched to apply and persist the increment.
                var item = await _tagRepository.GetAsync(tag.Id).ConfigureAwait(false);
                item.IncreaseUsageCount(usageCount);
                tag = await _tagRepository.UpdateAsync(item, autoSave: true).ConfigureAwait(false);
            }

            return tag;
        }

        protected virtual async Task<Tag> FindTagByNameAsync(string name)
        {
            // The cache key is the tag name alone; on a miss the factory queries the repository,
            // and a missing tag yields a null item, which becomes a null result.
            return (await DistributedCache.GetOrAddAsync(
                name,
                async () =>
                {
                    var tag = await _tagRepository.FindByNameAsync(name).ConfigureAwait(false);
                    if (tag == null)
                    {
                        return null;
                    }
                
                    return new TagCacheItem
                    {
                        Id = tag.Id,
                        Name = tag.Name,
                        UsageCount = tag.UsageCount,
                        TenantId = CurrentTenant.Id,
                        Description = tag.Description
                    };
                }
            ).ConfigureAwait(false))?.ToTagEntity();
        }
    }
}
