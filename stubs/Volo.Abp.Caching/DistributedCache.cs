// Stand-in for Volo.Abp.Caching (not served by NuGet): a typed cache over Microsoft's
// IDistributedCache (MemoryDistributedCache), items stored as JSON.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp.Json;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Caching
{
    public interface IDistributedCache<TCacheItem> where TCacheItem : class
    {
        Task<TCacheItem> GetAsync(string key);

        Task SetAsync(string key, TCacheItem value, DistributedCacheEntryOptions options = null);

        /// <summary>Returns the cached item, or runs the factory and caches a non-null result.</summary>
        Task<TCacheItem> GetOrAddAsync(string key, Func<Task<TCacheItem>> factory, Func<DistributedCacheEntryOptions> optionsFactory = null);

        Task RemoveAsync(string key);
    }

    public class DistributedCache<TCacheItem> : IDistributedCache<TCacheItem> where TCacheItem : class
    {
        private readonly IDistributedCache _cache;
        private readonly IJsonSerializer _serializer;
        private readonly ICurrentTenant _currentTenant;

        public DistributedCache(IDistributedCache cache, IJsonSerializer serializer, ICurrentTenant currentTenant)
        {
            _cache = cache;
            _serializer = serializer;
            _currentTenant = currentTenant;
        }

        /// <summary>The stored key holds the tenant and the item type, so two item types never share an entry.</summary>
        protected virtual string NormalizeKey(string key)
            => $"t:{_currentTenant.Id},c:{typeof(TCacheItem).FullName},k:{key}";

        public virtual async Task<TCacheItem> GetAsync(string key)
        {
            var json = await _cache.GetStringAsync(NormalizeKey(key));
            return json == null ? null : _serializer.Deserialize<TCacheItem>(json);
        }

        /// <summary>
        /// With null options the entry gets no expiration here, while ABP falls back to its
        /// configured default entry options.
        /// </summary>
        public virtual Task SetAsync(string key, TCacheItem value, DistributedCacheEntryOptions options = null)
            => _cache.SetStringAsync(NormalizeKey(key), _serializer.Serialize(value), options ?? new DistributedCacheEntryOptions());

        /// <summary>
        /// No lock guards the read and the factory, so concurrent misses may each run the factory;
        /// ABP locks and re-reads.
        /// </summary>
        public virtual async Task<TCacheItem> GetOrAddAsync(string key, Func<Task<TCacheItem>> factory, Func<DistributedCacheEntryOptions> optionsFactory = null)
        {
            var value = await GetAsync(key);
            if (value != null)
            {
                return value;
            }

            value = await factory();
            if (value != null)
            {
                await SetAsync(key, value, optionsFactory?.Invoke());
            }

            return value;
        }

        public virtual Task RemoveAsync(string key) => _cache.RemoveAsync(NormalizeKey(key));
    }
}
