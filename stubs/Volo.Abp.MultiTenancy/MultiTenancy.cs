// Stand-in for Volo.Abp.MultiTenancy (not served by NuGet): the current tenant, kept per async flow.
using System;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    public interface ICurrentTenant
    {
        Guid? Id { get; }

        /// <summary>
        /// Takes no tenant name, unlike ABP's Change(id, name); the interface also lacks ABP's Name
        /// and IsAvailable.
        /// </summary>
        IDisposable Change(Guid? id);
    }

    public class CurrentTenant : ICurrentTenant, ISingletonDependency
    {
        private readonly AsyncLocal<Guid?> _id = new();

        public virtual Guid? Id => _id.Value;

        public virtual IDisposable Change(Guid? id)
        {
            var parent = _id.Value;
            _id.Value = id;
            return new DisposeAction(() => _id.Value = parent);
        }
    }
}
