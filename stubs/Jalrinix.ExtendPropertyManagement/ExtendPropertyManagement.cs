// Stand-in for the sibling module Jalrinix.ExtendPropertyManagement (not served by NuGet): extend
// property definitions stored through the EF Core stand-in, and their seeding from options.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Guids;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.ExtendPropertyManagement
{
    [DependsOn(typeof(AbpEntityFrameworkCoreModule))]
    public class ExtendPropertyManagementDomainModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAbpDbContext<ExtendPropertyManagementDbContext>();
        }
    }

    [ConnectionStringName("ExtendPropertyManagement")]
    public class ExtendPropertyManagementDbContext : AbpDbContext<ExtendPropertyManagementDbContext>
    {
        public ExtendPropertyManagementDbContext(DbContextOptions<ExtendPropertyManagementDbContext> options) : base(options)
        {
        }

        public DbSet<ExtendProperty> ExtendProperties { get; set; }
    }
}

namespace Jalrinix.ExtendPropertyManagement.ExtendProperties
{
    /// <summary>An extra field defined for an entity type, or for one entity when EntityId is set.</summary>
    public class ExtendProperty : AggregateRoot<Guid>, IMultiTenant
    {
        protected ExtendProperty()
        {
        }

        public ExtendProperty(Guid id, string entityTypeName, string fieldName, string entityId = null, Guid? tenantId = null) : base(id)
        {
            EntityTypeName = entityTypeName;
            FieldName = fieldName;
            EntityId = entityId;
            TenantId = tenantId;
        }

        public virtual string EntityTypeName { get; set; }

        public virtual string FieldName { get; set; }

        public virtual string EntityId { get; set; }

        public virtual Guid? TenantId { get; set; }
    }

    public interface IExtendPropertyRepository : IRepository<ExtendProperty, Guid>
    {
    }

    public class EfCoreExtendPropertyRepository : EfCoreRepository<ExtendPropertyManagementDbContext, ExtendProperty, Guid>, IExtendPropertyRepository
    {
        public EfCoreExtendPropertyRepository(ExtendPropertyManagementDbContext dbContext) : base(dbContext)
        {
        }
    }

    public class ExtendPropertyDescriptorData
    {
        public string EntityTypeName { get; set; }

        public string EntityId { get; set; }

        public string FieldName { get; set; }
    }

    public class ExtendPropertyEntityData
    {
        public string EntityTypeName { get; set; }

        public List<ExtendPropertyDescriptorData> ExtendProperties { get; set; } = new();
    }

    public class ExtendPropertyDataSeederOptions
    {
        public List<ExtendPropertyEntityData> Data { get; set; } = new();
    }

    public interface IExtendPropertyDataSeeder
    {
        Task SeedAsync(Guid? tenantId = null);
    }

    /// <summary>Stores the configured extend properties that the tenant does not have yet.</summary>
    public class ExtendPropertyDataSeeder : IExtendPropertyDataSeeder, ITransientDependency
    {
        private readonly ExtendPropertyDataSeederOptions _options;
        private readonly IExtendPropertyRepository _repository;
        private readonly IGuidGenerator _guidGenerator;
        private readonly ICurrentTenant _currentTenant;

        public ExtendPropertyDataSeeder(IOptions<ExtendPropertyDataSeederOptions> options, IExtendPropertyRepository repository,
            IGuidGenerator guidGenerator, ICurrentTenant currentTenant)
        {
            _options = options.Value;
            _repository = repository;
            _guidGenerator = guidGenerator;
            _currentTenant = currentTenant;
        }

        public async Task SeedAsync(Guid? tenantId = null)
        {
            using (_currentTenant.Change(tenantId))
            {
                foreach (var property in _options.Data.SelectMany(x => x.ExtendProperties))
                {
                    if (!await _repository.AnyAsync(x => x.EntityTypeName == property.EntityTypeName &&
                                                         x.FieldName == property.FieldName && x.EntityId == property.EntityId))
                    {
                        await _repository.InsertAsync(new ExtendProperty(_guidGenerator.Create(), property.EntityTypeName,
                            property.FieldName, property.EntityId, tenantId));
                    }
                }
            }
        }
    }
}
