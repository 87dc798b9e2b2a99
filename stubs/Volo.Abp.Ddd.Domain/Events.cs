// Stand-in for the entity events of Volo.Abp.Ddd.Domain (not served by NuGet). The EF Core stand-in
// publishes them after each save.
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Entities.Events
{
    public class EntityChangedEventData<TEntity>
    {
        public EntityChangedEventData(TEntity entity)
        {
            Entity = entity;
        }

        public TEntity Entity { get; }
    }
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class EntityEto
    {
        public string EntityType { get; set; }

        public string KeysAsString { get; set; }

        public Dictionary<string, string> Properties { get; set; } = new();
    }

    public class EntityCreatedEto<TEntityEto>
    {
        public EntityCreatedEto(TEntityEto entity)
        {
            Entity = entity;
        }

        public TEntityEto Entity { get; set; }
    }

    public class EntityUpdatedEto<TEntityEto>
    {
        public EntityUpdatedEto(TEntityEto entity)
        {
            Entity = entity;
        }

        public TEntityEto Entity { get; set; }
    }

    public class EntityDeletedEto<TEntityEto>
    {
        public EntityDeletedEto(TEntityEto entity)
        {
            Entity = entity;
        }

        public TEntityEto Entity { get; set; }
    }

    public class AutoEntityDistributedEventSelectorList : List<Type>
    {
        public void Add<TEntity>() where TEntity : IEntity => Add(typeof(TEntity));
    }

    public class EtoMappingDictionary : Dictionary<Type, Type>
    {
        public void Add<TEntity, TEntityEto>() where TEntity : IEntity => this[typeof(TEntity)] = typeof(TEntityEto);
    }

    public class AbpDistributedEntityEventOptions
    {
        /// <summary>Entity types whose changes are published as distributed events.</summary>
        public AutoEntityDistributedEventSelectorList AutoEventSelectors { get; } = new();

        /// <summary>The event type that each entity type is mapped to before it is published.</summary>
        public EtoMappingDictionary EtoMappings { get; } = new();
    }
}
