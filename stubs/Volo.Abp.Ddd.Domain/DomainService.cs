// Stand-in for the domain service base of Volo.Abp.Ddd.Domain (not served by NuGet).
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Domain.Services
{
    public interface IDomainService
    {
    }

    /// <summary>
    /// ABP's DomainService also offers members such as Clock, which this stub lacks.
    /// </summary>
    public abstract class DomainService : IDomainService
    {
        /// <summary>Set by property injection.</summary>
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected IGuidGenerator GuidGenerator => LazyServiceProvider.LazyGetRequiredService<IGuidGenerator>();

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();

        protected ILogger Logger => LazyServiceProvider.LazyGetService<ILoggerFactory>()?.CreateLogger(GetType().FullName) ?? NullLogger.Instance;
    }
}
