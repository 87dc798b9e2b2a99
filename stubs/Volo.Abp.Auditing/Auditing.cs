// Stand-in for Volo.Abp.Auditing (not served by NuGet): audit-time interfaces, the entity history
// selectors and an in-memory store of the entity changes that the DbContext stand-in records.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Auditing
{
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; }
    }

    public interface IHasModificationTime
    {
        DateTime? LastModificationTime { get; }
    }

    public interface IHasDeletionTime : ISoftDelete
    {
        DateTime? DeletionTime { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class DisableAuditingAttribute : Attribute
    {
    }

    public class AbpAuditingOptions
    {
        /// <summary>Entity types matched by any selector get an entity change record on save.</summary>
        public List<NamedTypeSelector> EntityHistorySelectors { get; } = new();
    }

    public enum EntityChangeType : byte
    {
        Created = 0,
        Updated = 1,
        Deleted = 2
    }

    public class EntityChangeInfo
    {
        public DateTime ChangeTime { get; set; }
        public EntityChangeType ChangeType { get; set; }
        public string EntityId { get; set; }
        public string EntityTypeFullName { get; set; }
    }

    /// <summary>Keeps the recorded entity changes for the application's life.</summary>
    public class EntityChangeStore : ISingletonDependency
    {
        private readonly ConcurrentQueue<EntityChangeInfo> _changes = new();

        public IReadOnlyCollection<EntityChangeInfo> EntityChanges => _changes.ToArray();

        public virtual void Save(EntityChangeInfo change) => _changes.Enqueue(change);
    }
}
