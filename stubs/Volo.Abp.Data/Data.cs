// Stand-in for Volo.Abp.Data (not served by NuGet): data filters kept per async flow, and data
// seeding that runs every registered contributor.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Data
{
    public interface IDataFilter<TFilter> where TFilter : class
    {
        bool IsEnabled { get; }

        IDisposable Disable();
    }

    public class DataFilter<TFilter> : IDataFilter<TFilter> where TFilter : class
    {
        private readonly AsyncLocal<bool?> _isEnabled = new();

        public bool IsEnabled => _isEnabled.Value ?? true;

        public IDisposable Disable()
        {
            var parent = _isEnabled.Value;
            _isEnabled.Value = false;
            return new DisposeAction(() => _isEnabled.Value = parent);
        }
    }

    public class DataSeedContext
    {
        public DataSeedContext(Guid? tenantId = null)
        {
            TenantId = tenantId;
        }

        public Guid? TenantId { get; set; }
    }

    public interface IDataSeedContributor
    {
        Task SeedAsync(DataSeedContext context);
    }

    public interface IDataSeeder
    {
        Task SeedAsync(DataSeedContext context);
    }

    public class DataSeeder : IDataSeeder, ITransientDependency
    {
        private readonly IEnumerable<IDataSeedContributor> _contributors;

        public DataSeeder(IEnumerable<IDataSeedContributor> contributors)
        {
            _contributors = contributors;
        }

        /// <summary>
        /// Every registered IDataSeedContributor runs in turn here; ABP's seeder instead resolves
        /// its configured contributor types in a new scope and unit of work.
        /// </summary>
        public virtual async Task SeedAsync(DataSeedContext context)
        {
            foreach (var contributor in _contributors)
            {
                await contributor.SeedAsync(context);
            }
        }
    }
}
