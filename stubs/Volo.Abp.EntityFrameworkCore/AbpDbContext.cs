// Stand-in for Volo.Abp.EntityFrameworkCore (not served by NuGet): a DbContext base on EF Core with
// the soft-delete and tenant filters, audit times and soft delete on save, and the entity events and
// entity history that follow each save; a mapped entity's Eto goes on the distributed bus wrapped in
// EntityCreatedEto, EntityUpdatedEto or EntityDeletedEto.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.Extensions.Options;
using Volo.Abp.Auditing;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.EventBus.Local;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Specifications;

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext> : DbContext where TDbContext : DbContext
    {
        private static readonly MethodInfo ConfigureGlobalFiltersMethod = typeof(AbpDbContext<TDbContext>)
            .GetMethod(nameof(ConfigureGlobalFilters), BindingFlags.Instance | BindingFlags.NonPublic)!;

        protected AbpDbContext(DbContextOptions<TDbContext> options) : base(options)
        {
            ChangeTracker.CascadeDeleteTiming = CascadeTiming.OnSaveChanges;
        }

        protected bool IsSoftDeleteFilterEnabled => this.GetService<IDataFilter<ISoftDelete>>().IsEnabled;

        protected bool IsMultiTenantFilterEnabled => this.GetService<IDataFilter<IMultiTenant>>().IsEnabled;

        protected Guid? CurrentTenantId => this.GetService<ICurrentTenant>().Id;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(t => t.BaseType == null).ToList())
            {
                // Guid ids are set by the code, so a new entity reached through a navigation is inserted.
                if (entityType.FindProperty("Id") is { ClrType: var idType } id && idType == typeof(Guid))
                {
                    id.ValueGenerated = ValueGenerated.Never;
                }

                ConfigureGlobalFiltersMethod.MakeGenericMethod(entityType.ClrType).Invoke(this, new object[] { modelBuilder });
            }
        }

        protected void ConfigureGlobalFilters<TEntity>(ModelBuilder modelBuilder) where TEntity : class
        {
            Expression<Func<TEntity, bool>> filter = null;
            if (typeof(ISoftDelete).IsAssignableFrom(typeof(TEntity)))
            {
                filter = e => !IsSoftDeleteFilterEnabled || !EF.Property<bool>(e, nameof(ISoftDelete.IsDeleted));
            }

            if (typeof(IMultiTenant).IsAssignableFrom(typeof(TEntity)))
            {
                Expression<Func<TEntity, bool>> tenantFilter = e =>
                    !IsMultiTenantFilterEnabled || EF.Property<Guid?>(e, nameof(IMultiTenant.TenantId)) == CurrentTenantId;
                filter = filter == null ? tenantFilter : ExpressionFuncExtender.And(filter, tenantFilter);
            }

            if (filter != null)
            {
                modelBuilder.Entity<TEntity>().HasQueryFilter(filter);
            }
        }

        /// <summary>
        /// Entity events are published right after each save here; ABP defers them to the
        /// completion of the current unit of work when there is one.
        /// </summary>
        public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            var changes = ApplyAbpConcepts();
            var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
            await PublishChangesAsync(changes);
            return result;
        }

        protected virtual List<(object Entity, EntityChangeType ChangeType)> ApplyAbpConcepts()
        {
            ChangeTracker.DetectChanges();
            var now = DateTime.Now;
            var changes = new List<(object, EntityChangeType)>();
            foreach (var entry in ChangeTracker.Entries().ToList())
            {
                switch (entry.State)
                {
                    // Creation time is the only value set for a new entity; ABP also fills an
                    // empty Guid id and the creator id.
                    case EntityState.Added:
                        if (entry.Entity is IHasCreationTime { CreationTime: var creationTime } && creationTime == default)
                        {
                            entry.Property(nameof(IHasCreationTime.CreationTime)).CurrentValue = now;
                        }

                        changes.Add((entry.Entity, EntityChangeType.Created));
                        break;
                    case EntityState.Modified:
                        SetIfPresent(entry, nameof(IHasModificationTime.LastModificationTime), now);
                        changes.Add((entry.Entity, entry.Entity is ISoftDelete { IsDeleted: true } &&
                                                   entry.Property(nameof(ISoftDelete.IsDeleted)).IsModified
                            ? EntityChangeType.Deleted
                            : EntityChangeType.Updated));
                        break;
                    // Soft delete here sets the flag and deletion time but no deleter id, which
                    // ABP also sets.
                    case EntityState.Deleted:
                        if (entry.Entity is ISoftDelete)
                        {
                            entry.State = EntityState.Modified;
                            entry.Property(nameof(ISoftDelete.IsDeleted)).CurrentValue = true;
                            SetIfPresent(entry, nameof(IHasDeletionTime.DeletionTime), now);
                        }

                        changes.Add((entry.Entity, EntityChangeType.Deleted));
                        break;
                }
            }

            return changes;
        }

        private static void SetIfPresent(EntityEntry entry, string propertyName, object value)
        {
            if (entry.Metadata.FindProperty(propertyName) != null)
            {
                entry.Property(propertyName).CurrentValue = value;
            }
        }

        protected virtual async Task PublishChangesAsync(List<(object Entity, EntityChangeType ChangeType)> changes)
        {
            if (changes.Count == 0)
            {
                return;
            }

            var localEventBus = this.GetService<ILocalEventBus>();
            var distributedEventBus = this.GetService<IDistributedEventBus>();
            var distributedOptions = this.GetService<IOptions<AbpDistributedEntityEventOptions>>().Value;
            var auditingOptions = this.GetService<IOptions<AbpAuditingOptions>>().Value;
            foreach (var (entity, changeType) in changes)
            {
                var entityType = entity.GetType();
                var eventType = typeof(EntityChangedEventData<>).MakeGenericType(entityType);
                // Only EntityChangedEventData is published locally; ABP also publishes its
                // created, updated or deleted event data.
                await localEventBus.PublishAsync(eventType, Activator.CreateInstance(eventType, entity));

                if (distributedOptions.AutoEventSelectors.Any(t => t.IsAssignableFrom(entityType)) &&
                    distributedOptions.EtoMappings.TryGetValue(entityType, out var etoType))
                {
                    var eto = this.GetService<IMapper>().Map(entity, entityType, etoType);
                    if (eto is EntityEto entityEto)
                    {
                        entityEto.EntityType = entityType.FullName;
                        entityEto.KeysAsString = GetKeysAsString(entity);
                    }

                    var wrapperType = (changeType switch
                    {
                        EntityChangeType.Created => typeof(EntityCreatedEto<>),
                        EntityChangeType.Deleted => typeof(EntityDeletedEto<>),
                        _ => typeof(EntityUpdatedEto<>)
                    }).MakeGenericType(etoType);
                    await distributedEventBus.PublishAsync(wrapperType, Activator.CreateInstance(wrapperType, eto));
                }

                // History entries here keep no property changes, unlike ABP's entity change
                // records.
                if (auditingOptions.EntityHistorySelectors.Any(s => s.Predicate(entityType)))
                {
                    this.GetService<EntityChangeStore>().Save(new EntityChangeInfo
                    {
                        ChangeTime = DateTime.Now,
                        ChangeType = changeType,
                        EntityId = GetKeysAsString(entity),
                        EntityTypeFullName = entityType.FullName
                    });
                }
            }
        }

        private string GetKeysAsString(object entity)
            => string.Join(",", Entry(entity).Metadata.FindPrimaryKey()!.Properties.Select(p => Entry(entity).Property(p.Name).CurrentValue));
    }
}
