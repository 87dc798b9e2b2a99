// Stand-in for the entity base classes of Volo.Abp.Ddd.Domain (not served by NuGet).
using System;
using Volo.Abp.Auditing;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity
    {
        object[] GetKeys();
    }

    public interface IEntity<TKey> : IEntity
    {
        TKey Id { get; }
    }

    /// <summary>An entity whose key is given by <see cref="GetKeys"/>, possibly composite.</summary>
    public abstract class Entity : IEntity
    {
        public abstract object[] GetKeys();
    }

    public abstract class Entity<TKey> : Entity, IEntity<TKey>
    {
        protected Entity()
        {
        }

        protected Entity(TKey id)
        {
            Id = id;
        }

        public virtual TKey Id { get; protected set; }

        public override object[] GetKeys() => new object[] { Id };
    }

    /// <summary>
    /// ABP's aggregate root also carries extra properties, a concurrency stamp and queued events;
    /// this stub has none.
    /// </summary>
    public abstract class AggregateRoot<TKey> : Entity<TKey>
    {
        protected AggregateRoot()
        {
        }

        protected AggregateRoot(TKey id) : base(id)
        {
        }
    }

    public class EntityNotFoundException : AbpException
    {
        public EntityNotFoundException(Type entityType, object id)
            : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
        {
        }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    /// <summary>
    /// Only the times are kept here; ABP's audited bases also hold creator, modifier and deleter
    /// ids.
    /// </summary>
    public abstract class AuditedAggregateRoot<TKey> : AggregateRoot<TKey>, IHasCreationTime, IHasModificationTime
    {
        protected AuditedAggregateRoot()
        {
        }

        protected AuditedAggregateRoot(TKey id) : base(id)
        {
        }

        public virtual DateTime CreationTime { get; protected set; }

        public virtual DateTime? LastModificationTime { get; set; }
    }

    public abstract class FullAuditedAggregateRoot<TKey> : AuditedAggregateRoot<TKey>, ISoftDelete, IHasDeletionTime
    {
        protected FullAuditedAggregateRoot()
        {
        }

        protected FullAuditedAggregateRoot(TKey id) : base(id)
        {
        }

        public virtual bool IsDeleted { get; set; }

        public virtual DateTime? DeletionTime { get; set; }
    }
}
