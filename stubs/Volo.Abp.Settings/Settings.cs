// Stand-in for Volo.Abp.Settings and Volo.Abp.SettingManagement.Domain (not served by NuGet):
// setting definitions and a definition manager that collects every registered provider.
using System.Collections.Generic;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.Settings
{
    public class SettingDefinition
    {
        public SettingDefinition(string name, string displayName = null, string defaultValue = null)
        {
            Name = Check.NotNullOrWhiteSpace(name, nameof(name));
            // DisplayName is a plain string here, falling back to the name; in ABP it is a
            // localizable string.
            DisplayName = displayName ?? name;
            DefaultValue = defaultValue;
        }

        public string Name { get; }

        public string DisplayName { get; set; }

        public string DefaultValue { get; set; }
    }

    public interface ISettingDefinitionContext
    {
        void Add(params SettingDefinition[] definitions);
    }

    public interface ISettingDefinitionProvider
    {
        void Define(ISettingDefinitionContext context);
    }

    public abstract class SettingDefinitionProvider : ISettingDefinitionProvider, ITransientDependency
    {
        public abstract void Define(ISettingDefinitionContext context);
    }

    public interface ISettingDefinitionManager
    {
        SettingDefinition GetOrNull(string name);
    }

    public class SettingDefinitionManager : ISettingDefinitionManager, ISettingDefinitionContext, ISingletonDependency
    {
        private readonly Dictionary<string, SettingDefinition> _definitions = new();

        public SettingDefinitionManager(IEnumerable<ISettingDefinitionProvider> providers)
        {
            foreach (var provider in providers)
            {
                provider.Define(this);
            }
        }

        public void Add(params SettingDefinition[] definitions)
        {
            foreach (var definition in definitions)
            {
                _definitions[definition.Name] = definition;
            }
        }

        public SettingDefinition GetOrNull(string name) => _definitions.GetValueOrDefault(name);
    }
}

namespace Volo.Abp.SettingManagement
{
    /// <summary>
    /// Empty here; ABP's module depends on other modules and registers setting management services.
    /// </summary>
    public class AbpSettingManagementDomainModule : AbpModule
    {
    }
}
