// Stand-in for the EF Core repositories of Volo.Abp.EntityFrameworkCore (not served by NuGet). The
// DI scope is the unit of work: every write is saved at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity> : IRepository<TEntity>, ITransientDependency
        where TDbContext : DbContext
        where TEntity : class, IEntity
    {
        private readonly TDbContext _dbContext;

        public EfCoreRepository(TDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        protected Task<TDbContext> GetDbContextAsync() => Task.FromResult(_dbContext);

        protected Task<DbSet<TEntity>> GetDbSetAsync() => Task.FromResult(_dbContext.Set<TEntity>());

        public virtual async Task<IQueryable<TEntity>> GetQueryableAsync() => await GetDbSetAsync();

        /// <summary>The query with the navigations that "details" stand for; none unless overridden.</summary>
        public virtual Task<IQueryable<TEntity>> WithDetailsAsync() => GetQueryableAsync();

        /// <summary>
        /// Details add no includes unless WithDetailsAsync is overridden; ABP also applies default
        /// includes configured in AbpEntityOptions.
        /// </summary>
        protected Task<IQueryable<TEntity>> GetQueryableAsync(bool includeDetails)
            => includeDetails ? WithDetailsAsync() : GetQueryableAsync();

        /// <summary>
        /// autoSave is ignored and every insert, update and delete saves at once; in ABP a write
        /// without autoSave is saved when the unit of work completes.
        /// </summary>
        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var saved = (await GetDbSetAsync()).Add(entity).Entity;
            await _dbContext.SaveChangesAsync(cancellationToken);
            return saved;
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            if (_dbContext.Entry(entity).State == EntityState.Detached)
            {
                _dbContext.Update(entity);
            }

            await _dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public virtual async Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            (await GetDbSetAsync()).Remove(entity);
            await _dbContext.SaveChangesAsync(cancellationToken);
        }

        public virtual async Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync(includeDetails)).ToListAsync(cancellationToken);

        public virtual async Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = false, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync(includeDetails)).Where(predicate).ToListAsync(cancellationToken);

        public virtual async Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync(includeDetails)).Where(predicate).SingleOrDefaultAsync(cancellationToken);

        public virtual async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(predicate, cancellationToken);

        public virtual async Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync()).AnyAsync(predicate, cancellationToken);
    }

    public class EfCoreRepository<TDbContext, TEntity, TKey> : EfCoreRepository<TDbContext, TEntity>, IRepository<TEntity, TKey>
        where TDbContext : DbContext
        where TEntity : class, IEntity<TKey>
    {
        public EfCoreRepository(TDbContext dbContext) : base(dbContext)
        {
        }

        public virtual async Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
            => await FindAsync(id, includeDetails, cancellationToken) ?? throw new EntityNotFoundException(typeof(TEntity), id);

        public virtual async Task<TEntity> FindAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
            => await (await GetQueryableAsync(includeDetails)).FirstOrDefaultAsync(e => e.Id.Equals(id), cancellationToken);
    }
}
