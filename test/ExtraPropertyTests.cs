/*
 * Integration tests of asset extra property values and of the configs that map stored columns (C1,
 * C2 and so on) to field names. ExtraPropertyTestBase writes configs, adscriptions, links and
 * extend properties, each in its own scope, so that managers resolved later read saved data.
 * AssetExtraPropertyManagerTests covers create, update and convert together with the events they
 * publish. The two manager test classes show how enabled configs, adscription links or
 * AdscriptionId, and unlinked shared configs combine, and when cached link data is refreshed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;
using Xunit;
using NewerConfigManager = Jalrinix.AssetManagement.AssetExtraPropertyConfigs.IAssetExtraPropertyConfigManager;
using OlderConfigManager = Jalrinix.AssetManagement.Assets.IAssetExtraPropertyConfigManager;

namespace Jalrinix.AssetManagement
{
    /// <summary>Keeps every extra property change event, found by the local bus as a registered handler.</summary>
    public class RecordingExtraPropertyChangedHandler : ILocalEventHandler<AssetExtraPropertyChangedEventData>, ITransientDependency
    {
        /// <summary>
        /// Static, because the handler is transient and each event may reach a new instance. It is
        /// never cleared and is shared by all tests in the process, so readers filter it by asset
        /// id, and a ConcurrentQueue copes with tests that run in parallel.
        /// </summary>
        public static readonly ConcurrentQueue<AssetExtraPropertyChangedEventData> Events = new();

        public Task HandleEventAsync(AssetExtraPropertyChangedEventData eventData)
        {
            Events.Enqueue(eventData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the field name and value pairs of one asset in the order they were queued.
        /// </summary>
        public static List<(string, string)> Of(Guid assetId)
            => Events.Where(x => x.AssetId == assetId).Select(x => (x.FieldName, x.Value)).ToList();
    }

    public abstract class ExtraPropertyTestBase : AssetManagementTestBase
    {
        /// <summary>
        /// Builds the field name and value descriptors that the manager methods take.
        /// </summary>
        protected static List<ExtendPropertyDescriptor> Values(params (string Field, string Value)[] values)
            => values.Select(x => new ExtendPropertyDescriptor { FieldName = x.Field, Value = x.Value }).ToList();

        /// <summary>Adds a config, disabled, and enables it through the repository unless told not to.</summary>
        protected async Task<Guid> AddConfigAsync(string columnValue, string columnName, Guid? adscriptionId = null, bool enable = true)
        {
            var id = Guid.NewGuid();
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetExtraPropertyConfigRepository>()
                .InsertAsync(new AssetExtraPropertyConfig(id, columnValue, columnName).SetAdscriptionId(adscriptionId)));
            if (enable)
            {
                await EnableAsync(id, columnName);
            }
            return id;
        }

        /// <summary>
        /// ColumnName is assigned after Enable, so the stored name is the one passed here.
        /// </summary>
        protected Task EnableAsync(Guid configId, string columnName) => WithScopeAsync(async sp =>
        {
            var repository = sp.GetRequiredService<IAssetExtraPropertyConfigRepository>();
            var config = await repository.GetAsync(configId);
            config.Enable();
            config.ColumnName = columnName;
            await repository.UpdateAsync(config);
        });

        /// <summary>
        /// The key also serves as the adscription's name, and the listed configs are linked to it
        /// at once.
        /// </summary>
        protected async Task<Guid> AddAdscriptionAsync(string key, params Guid[] configIds)
        {
            var id = Guid.NewGuid();
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetAdscriptionRepository>().InsertAsync(new AssetAdscription(id, key, key)));
            await LinkAsync(id, configIds);
            return id;
        }

        /// <summary>
        /// Each link is stored as an AdscriptionExtraProperty row through the generic repository,
        /// all in one scope.
        /// </summary>
        protected Task LinkAsync(Guid adscriptionId, params Guid[] configIds) => WithScopeAsync(async sp =>
        {
            foreach (var configId in configIds)
            {
                await sp.GetRequiredService<IRepository<AdscriptionExtraProperty>>().InsertAsync(new AdscriptionExtraProperty(adscriptionId, configId));
            }
        });

        /// <summary>
        /// fieldNames must not be empty, as its first name is also stored under another entity
        /// type.
        /// </summary>
        protected async Task AddExtendPropertiesAsync(params string[] fieldNames)
        {
            var repository = GetRequiredService<IExtendPropertyRepository>();
            // The same name on another entity type is never picked.
            await repository.InsertAsync(new ExtendProperty(Guid.NewGuid(), "Other.Entity", fieldNames[0]));
            foreach (var fieldName in fieldNames)
            {
                await repository.InsertAsync(new ExtendProperty(Guid.NewGuid(), Asset.EntityTypeName, fieldName));
            }
        }

        /// <summary>
        /// Both Names overloads sort, so assertions ignore the order the managers return.
        /// </summary>
        protected static List<string> Names(IEnumerable<ExtendProperty> properties) => properties.Select(x => x.FieldName).OrderBy(x => x).ToList();

        protected static List<string> Names(IEnumerable<AssetExtraPropertyConfig> configs) => configs.Select(x => x.ColumnName).OrderBy(x => x).ToList();
    }

    /// <summary>Extra property values through IAssetExtraPropertyManager, ToDic and SetObjectNull.</summary>
    public class AssetExtraPropertyManagerTests : ExtraPropertyTestBase
    {
        /// <summary>
        /// A new Guid for each test, so filtering the static event queue by it returns only this
        /// test's events.
        /// </summary>
        private readonly Guid _assetId = Guid.NewGuid();

        /// <summary>
        /// C1 maps to Color and C2 to Weight, both enabled; C3 maps to Size but stays disabled.
        /// </summary>
        private async Task AddColorWeightSizeAsync()
        {
            await AddConfigAsync("C1", "Color");
            await AddConfigAsync("C2", "Weight");
            await AddConfigAsync("C3", "Size", enable: false);
        }

        [Fact]
        public async Task Create_writes_configured_fields_publishes_each_and_reads_back()
        {
            await AddColorWeightSizeAsync();
            var manager = GetRequiredService<IAssetExtraPropertyManager>();

            // Weight and Color go to C2 and C1; Size is disabled; "C2" is a column value, not a
            // field name; Other has no config. So only two fields are written and C3 stays null.
            var created = await manager.CreateAsync(_assetId, Values(("Weight", "5"), ("Color", "red"), ("Size", "L"), ("C2", "no"), ("Other", "x")));

            // One event per written field; the pairs are sorted because their order is not under
            // test.
            Assert.Equal(new[] { ("Color", "red"), ("Weight", "5") }, RecordingExtraPropertyChangedHandler.Of(_assetId).OrderBy(x => x.Item1));
            Assert.Equal((_assetId, "red", "5", (string)null), (created.AssetId, created.C1, created.C2, created.C3));
            AssetExtraProperty stored = null;
            await WithScopeAsync(async sp => stored = await sp.GetRequiredService<IAssetExtraPropertyManager>().GetAsync(_assetId));
            Assert.Equal((created.Id, "red", "5"), (stored.Id, stored.C1, stored.C2));

            var configs = await GetRequiredService<NewerConfigManager>().GetEnabledExtendPropertyConfigurationsAsync();
            // ToDic maps the stored columns back to field names through the enabled configs; on a
            // null entity it gives an empty result instead of throwing.
            Assert.Equal(new[] { ("Color", "red"), ("Weight", "5") }, stored.ToDic(configs).Select(x => (x.FieldName, x.Value)));
            Assert.Empty(((AssetExtraProperty)null).ToDic(configs));

            // SetObjectNull clears every string property but keeps Id and AssetId.
            stored.SetObjectNull();
            Assert.Equal((created.Id, _assetId), (stored.Id, stored.AssetId));
            Assert.All(typeof(AssetExtraProperty).GetProperties().Where(p => p.PropertyType == typeof(string)), p => Assert.Null(p.GetValue(stored)));
        }

        [Fact]
        public async Task Create_returns_null_without_enabled_configs()
        {
            await AddConfigAsync("C1", "Color", enable: false);

            // With no enabled config, CreateAsync returns null and stores no row.
            Assert.Null(await GetRequiredService<IAssetExtraPropertyManager>().CreateAsync(_assetId, Values(("Color", "x"))));
            Assert.Null(await GetRequiredService<IAssetExtraPropertyManager>().GetAsync(_assetId));
        }

        [Fact]
        public async Task Create_without_save_now_returns_the_entity_unsaved()
        {
            await AddColorWeightSizeAsync();

            // With saveNow false the entity is built and returned, but GetAsync still finds no
            // stored row.
            var created = await GetRequiredService<IAssetExtraPropertyManager>().CreateAsync(_assetId, Values(("Color", "red")), saveNow: false);

            Assert.Equal((_assetId, "red"), (created.AssetId, created.C1));
            Assert.Null(await GetRequiredService<IAssetExtraPropertyManager>().GetAsync(_assetId));
        }

        [Fact]
        public async Task Update_creates_when_missing_and_changes_when_present()
        {
            await AddColorWeightSizeAsync();

            // Each update runs in its own scope. The first finds no row and creates one; the
            // second changes only Color, leaves Weight at 5 and ignores Other.
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetExtraPropertyManager>().UpdateAsync(_assetId, Values(("Color", "red"), ("Weight", "5"))));
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetExtraPropertyManager>().UpdateAsync(_assetId, Values(("Color", "blue"), ("Other", "x"))));

            var stored = await GetRequiredService<IAssetExtraPropertyManager>().GetAsync(_assetId);
            Assert.Equal(("blue", "5"), (stored.C1, stored.C2));
            // The events follow the written fields in order: red and 5 from the first update, blue
            // from the second.
            Assert.Equal(new[] { ("Color", "red"), ("Weight", "5"), ("Color", "blue") }, RecordingExtraPropertyChangedHandler.Of(_assetId));
            // The second update changes the existing row instead of adding another.
            Assert.Single(await GetRequiredService<IAssetExtraPropertyRepository>().GetListAsync(x => x.AssetId == _assetId));
        }

        [Fact]
        public async Task Convert_reports_insert_or_update_and_saves_nothing()
        {
            await AddColorWeightSizeAsync();
            var manager = GetRequiredService<IAssetExtraPropertyManager>();

            // With no stored row, ConvertExtraAsync reports false and returns a new entity, but
            // saves nothing.
            var (isUpdate, entity) = await manager.ConvertExtraAsync(_assetId, Values(("Color", "red")));
            Assert.Equal((false, _assetId, "red"), (isUpdate, entity.AssetId, entity.C1));
            Assert.Null(await manager.GetAsync(_assetId));

            await WithScopeAsync(sp => sp.GetRequiredService<IAssetExtraPropertyManager>().CreateAsync(_assetId, Values(("Color", "red"))));
            await WithScopeAsync(async sp =>
            {
                // Now a row exists, so it reports true and merges Weight 7 into the stored values,
                // while keeping C1 red.
                var (update, changed) = await sp.GetRequiredService<IAssetExtraPropertyManager>().ConvertExtraAsync(_assetId, Values(("Weight", "7")));
                Assert.Equal((true, "red", "7"), (update, changed.C1, changed.C2));
            });
            var stored = await GetRequiredService<IAssetExtraPropertyManager>().GetAsync(_assetId);
            // Convert saved nothing, so C2 stays null, and the single event comes from CreateAsync
            // alone.
            Assert.Null(stored.C2);
            Assert.Single(RecordingExtraPropertyChangedHandler.Of(_assetId));
        }
    }

    /// <summary>The newer config manager, its cache and the change handler.</summary>
    public class NewerAssetExtraPropertyConfigManagerTests : ExtraPropertyTestBase
    {
        [Fact]
        public async Task Seeds_on_empty_and_shows_an_enabled_config_at_once()
        {
            List<AssetExtraPropertyConfig> seeded = null;
            await WithScopeAsync(async sp =>
            {
                var seeder = sp.GetRequiredService<NewerConfigManager>();
                seeded = await seeder.GetConfigurationsOrAddAsync();
                Assert.Equal(seeded.Select(x => x.Id).OrderBy(x => x), (await seeder.GetConfigurationsOrAddAsync()).Select(x => x.Id).OrderBy(x => x));
            });
            Assert.Equal(500, seeded.Count);
            await WithScopeAsync(async sp =>
            {
                var manager = sp.GetRequiredService<NewerConfigManager>();
                // All 500 seeded configs are disabled and have no column name, so there is no
                // enabled config yet.
                Assert.Equal(500, (await manager.GetConfigurationsAsync()).Count(x => !x.IsEnabled && x.ColumnName == null));
                Assert.Empty(await manager.GetEnabledExtendPropertyConfigurationsAsync());
            });

            // Enabled through the repository in another scope, and a new scope's manager sees it
            // at once, so the updated config must not be served from stale cached data.
            await EnableAsync(seeded.Single(x => x.ColumnValue == "C7").Id, "Color");

            await WithScopeAsync(async sp =>
            {
                var manager = sp.GetRequiredService<NewerConfigManager>();
                Assert.Equal(("C7", "Color"), (await manager.GetEnabledExtendPropertyConfigurationsAsync()).Select(x => (x.ColumnValue, x.ColumnName)).Single());
                Assert.Equal("Color", (await manager.GetConfigurationsAsync()).Single(x => x.IsEnabled).ColumnName);
            });
        }

        [Fact]
        public async Task Adscription_configs_are_the_linked_ones_and_the_shared_ones()
        {
            // Color is linked to office together with the disabled C4, Weight is linked to lab,
            // and Shared has no link.
            var linked = await AddConfigAsync("C1", "Color");
            var other = await AddConfigAsync("C2", "Weight");
            var shared = await AddConfigAsync("C3", "Shared");
            var disabled = await AddConfigAsync("C4", "Unused", enable: false);
            var office = await AddAdscriptionAsync("office", linked, disabled);
            var lab = await AddAdscriptionAsync("lab", other);
            var manager = GetRequiredService<NewerConfigManager>();

            // Office gets its linked enabled config plus the unlinked Shared; disabled C4 and
            // Weight, which is linked elsewhere, are left out. An empty list gives all three
            // enabled configs.
            Assert.Equal(new[] { "Color", "Shared" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(new List<Guid> { office })));
            Assert.Equal(new[] { "Color", "Shared", "Weight" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(new List<Guid>())));

            // Links are cached apart from the configs: a new link shows after ClearCacheAsync.
            await LinkAsync(lab, shared);
            // Shared is now linked to lab, but the cached links still show it as unlinked, so
            // office keeps it until the cache is cleared.
            Assert.Contains("Shared", Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(new List<Guid> { office })));
            await manager.ClearCacheAsync();
            Assert.Equal(new[] { "Color" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(new List<Guid> { office })));
        }

        [Fact]
        public async Task Enabled_extend_properties_by_adscription_and_global()
        {
            // C5 is enabled but has no extend property, and the two Unused configs are disabled;
            // only Color, Weight and Shared can come back.
            var linked = await AddConfigAsync("C1", "Color");
            var other = await AddConfigAsync("C2", "Weight");
            await AddConfigAsync("C3", "Shared");
            var disabled = await AddConfigAsync("C4", "Unused", enable: false);
            await AddConfigAsync("C5", "Missing");
            await AddConfigAsync("C6", "Unused", enable: false);
            await AddExtendPropertiesAsync("Color", "Weight", "Shared", "Unused");
            var office = await AddAdscriptionAsync("office", linked, disabled);
            await AddAdscriptionAsync("lab", other);
            var manager = GetRequiredService<NewerConfigManager>();

            // Without arguments the result is every enabled config that has an extend property.
            Assert.Equal(new[] { "Color", "Shared", "Weight" }, Names(await manager.GetEnabledExtendPropertiesAsync()));
            // The flag adds the unlinked Shared: office gives Color alone, Color and Shared with
            // the flag, and null gives Shared with the flag and nothing without it.
            Assert.Equal(new[] { "Color" }, Names(await manager.GetEnabledExtendPropertiesAsync(new List<Guid> { office })));
            Assert.Equal(new[] { "Color", "Shared" }, Names(await manager.GetEnabledExtendPropertiesAsync(new List<Guid> { office }, true)));
            Assert.Equal(new[] { "Shared" }, Names(await manager.GetEnabledExtendPropertiesAsync(null, true)));
            Assert.Empty(await manager.GetEnabledExtendPropertiesAsync(null, false));

            // C1 resolves to the Asset extend property named Color, not to the one of
            // Other.Entity; C5 has no extend property and C9 has no config, so both give null.
            Assert.Equal((Asset.EntityTypeName, "Color"), await manager.GetPropertyAsync("C1") is { } p ? (p.EntityTypeName, p.FieldName) : default);
            Assert.Null(await manager.GetPropertyAsync("C5"));
            Assert.Null(await manager.GetPropertyAsync("C9"));
        }
    }

    /// <summary>The older config manager, by the config's AdscriptionId and by the links.</summary>
    public class OlderAssetExtraPropertyConfigManagerTests : ExtraPropertyTestBase
    {
        [Fact]
        public async Task Enabled_properties_by_adscription_id_and_links()
        {
            // The office adscription is created first, with no links, because two configs carry
            // its id as their AdscriptionId.
            var officeId = await AddAdscriptionAsync("office");
            var color = await AddConfigAsync("C1", "Color", officeId);
            var weight = await AddConfigAsync("C2", "Weight");
            await AddConfigAsync("C3", "Shared");
            var disabled = await AddConfigAsync("C4", "Unused", officeId, enable: false);
            await AddExtendPropertiesAsync("Color", "Weight", "Shared", "Unused");
            // Weight and the disabled C4 are linked to office through link rows, and Color is
            // linked to lab.
            await LinkAsync(officeId, weight, disabled);
            var labId = await AddAdscriptionAsync("lab", color);
            var manager = GetRequiredService<OlderConfigManager>();

            Assert.Equal(new[] { "Color", "Shared", "Weight" }, Names(await manager.GetEnabledExtendPropertiesAsync()));
            // Selection by id goes by the config's AdscriptionId, not by links: office gives
            // Color, while Weight, though linked to office, is left out; null gives the configs
            // with no AdscriptionId, Shared and Weight.
            Assert.Equal(new[] { "Color" }, Names(await manager.GetEnabledExtendPropertiesAsync(officeId, false)));
            Assert.Equal(new[] { "Shared", "Weight" }, Names(await manager.GetEnabledExtendPropertiesAsync(null, false)));

            // Selection by links instead: office gives Weight, since the linked C4 is disabled,
            // lab gives Color, and null gives every enabled config that has a link.
            Assert.Equal(new[] { "Weight" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(officeId)));
            Assert.Equal(new[] { "Color" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(labId)));
            Assert.Equal(new[] { "Color", "Weight" }, Names(await manager.GetEnabledAdscriptionExtendPropertyConfigurationsAsync(null)));
        }
    }
}
