/*
 * Builds a full ABP application for each test, through xUnit's IAsyncLifetime. InitializeAsync
 * merges a subclass's Settings with an in-memory SQLite connection string and disabled telemetry,
 * then creates the application from the test module under Autofac. It initializes the application
 * and opens one scope, whose provider serves GetRequiredService for the rest of the test.
 * DisposeAsync undoes these steps in reverse order, and WithScopeAsync opens short extra scopes
 * beside the main one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>
    /// Empty on purpose: its only role is to pull in the EF Core module and everything that module
    /// depends on.
    /// </summary>
    [DependsOn(typeof(AssetManagementEntityFrameworkCoreModule))]
    public class AssetManagementTestModule : AbpModule
    {
    }

    /// <summary>
    /// Starts the ABP application as a host does, on an in-memory SQLite database of its own.
    /// </summary>
    public abstract class AssetManagementTestBase : IAsyncLifetime
    {
        private IAbpApplicationWithInternalServiceProvider _application;
        private IServiceScope _scope;

        protected IServiceProvider ServiceProvider => _scope.ServiceProvider;

        /// <summary>Configuration of the test, beside the connection string and telemetry.</summary>
        protected virtual Dictionary<string, string> Settings => new();

        protected virtual void ConfigureServices(IServiceCollection services)
        {
        }

        public async Task InitializeAsync()
        {
            // The two fixed keys are written after Settings is copied, so a subclass that sets the
            // same keys is overwritten by these values.
            var settings = new Dictionary<string, string>(Settings)
            {
                ["ConnectionStrings:Default"] = "Data Source=:memory:",
                ["Abp:Telemetry:IsEnabled"] = "false"
            };
            _application = await AbpApplicationFactory.CreateAsync<AssetManagementTestModule>(options =>
            {
                options.UseAutofac();
                // The application then sees only these in-memory keys as its configuration.
                options.Services.ReplaceConfiguration(new ConfigurationBuilder().AddInMemoryCollection(settings).Build());
                // The subclass hook runs last, after the configuration is replaced, so its
                // registrations can override the modules' own before the application initializes.
                ConfigureServices(options.Services);
            });
            await _application.InitializeAsync();
            // The main scope exists only after InitializeAsync, so ServiceProvider can be used
            // only from then on.
            _scope = _application.ServiceProvider.CreateScope();
        }

        public async Task DisposeAsync()
        {
            // The scope is disposed first, because its services come from the container that
            // ShutdownAsync and Dispose tear down.
            _scope.Dispose();
            await _application.ShutdownAsync();
            _application.Dispose();
        }

        protected T GetRequiredService<T>() => ServiceProvider.GetRequiredService<T>();

        /// <summary>Runs the action in a new scope, as a new unit of work.</summary>
        protected async Task WithScopeAsync(Func<IServiceProvider, Task> action)
        {
            // Every call gets its own scope, disposed when the action ends, so scoped services
            // resolved there are new and are not shared with the main scope.
            using var scope = _application.ServiceProvider.CreateScope();
            await action(scope.ServiceProvider);
        }
    }
}
