// Stand-in for the module and DbContext registration of Volo.Abp.EntityFrameworkCore (not served by
// NuGet): SQLite by the DbContext's connection string name, one open connection per connection
// string for the application's life (so an in-memory database lives as long), tables created at start.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Volo.Abp.Data
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConnectionStringNameAttribute : Attribute
    {
        public ConnectionStringNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Volo.Abp.EntityFrameworkCore
{
    [DependsOn(typeof(AbpDddDomainModule))]
    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        /// <summary>
        /// ABP's EF Core module creates no tables at start; here a DbContext's tables are created
        /// when the table of its first entity type is missing.
        /// </summary>
        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            using var scope = context.ServiceProvider.CreateScope();
            foreach (var dbContextType in context.ServiceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.DbContextTypes)
            {
                var dbContext = (DbContext)scope.ServiceProvider.GetRequiredService(dbContextType);
                var creator = dbContext.GetService<IRelationalDatabaseCreator>();
                var connection = dbContext.Database.GetDbConnection();
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
                command.Parameters.Add(new SqliteParameter("$name", dbContext.Model.GetEntityTypes().First().GetTableName()));
                if ((long)command.ExecuteScalar()! == 0)
                {
                    creator.CreateTables();
                }
            }
        }
    }

    public class AbpDbContextOptions
    {
        public List<Type> DbContextTypes { get; } = new();
    }

    /// <summary>Keeps one open SQLite connection per connection string.</summary>
    public class SqliteConnectionCache : ISingletonDependency, IDisposable
    {
        private readonly ConcurrentDictionary<string, SqliteConnection> _connections = new();

        public SqliteConnection Get(string connectionString) => _connections.GetOrAdd(connectionString, cs =>
        {
            var connection = new SqliteConnection(cs);
            connection.Open();
            return connection;
        });

        public void Dispose()
        {
            foreach (var connection in _connections.Values)
            {
                connection.Dispose();
            }
        }
    }

    public static class AbpEfCoreServiceCollectionExtensions
    {
        /// <summary>Registers the DbContext on SQLite and a default repository for each of its entities.</summary>
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services)
            where TDbContext : AbpDbContext<TDbContext>
        {
            var name = typeof(TDbContext).GetCustomAttributes(typeof(ConnectionStringNameAttribute), true)
                .Cast<ConnectionStringNameAttribute>().FirstOrDefault()?.Name ?? "Default";
            // The provider is always SQLite here, on a connection kept open by
            // SqliteConnectionCache; ABP leaves the provider to configuration.
            services.AddDbContext<TDbContext>((sp, options) =>
            {
                var configuration = sp.GetRequiredService<IConfiguration>();
                var connectionString = configuration.GetConnectionString(name) ?? configuration.GetConnectionString("Default");
                options.UseSqlite(sp.GetRequiredService<SqliteConnectionCache>().Get(connectionString));
            });
            services.Configure<AbpDbContextOptions>(options => options.DbContextTypes.Add(typeof(TDbContext)));

            var entityTypes = typeof(TDbContext).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GenericTypeArguments[0]);
            // Default repositories are registered for every DbSet entity here, whereas ABP
            // registers them only when AddDefaultRepositories is requested.
            foreach (var entityType in entityTypes)
            {
                var keyType = entityType.GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEntity<>))
                    ?.GenericTypeArguments[0];
                var repository = keyType == null
                    ? typeof(EfCoreRepository<,>).MakeGenericType(typeof(TDbContext), entityType)
                    : typeof(EfCoreRepository<,,>).MakeGenericType(typeof(TDbContext), entityType, keyType);
                services.AddTransient(typeof(IRepository<>).MakeGenericType(entityType), repository);
                if (keyType != null)
                {
                    services.AddTransient(typeof(IRepository<,>).MakeGenericType(entityType, keyType), repository);
                }
            }

            return services;
        }
    }
}
