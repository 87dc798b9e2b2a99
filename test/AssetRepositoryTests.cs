/*
 * Integration tests of IAssetRepository on the test application's database. SeedAsync stores three
 * assets with tags, link sources, adscriptions, a category, a link and extra property rows.
 * CodesAsync checks that the list, id and count queries agree for one set of filters before the
 * tests compare codes. Further tests cover sorting and paging, lookups, loading of details, change
 * windows, the soft-delete and tenant filters, the distributed events that AssetEtoCollector
 * gathers, and entity history. xUnit builds a new instance for each test, so each test starts from
 * an empty application and seeds nothing it does not add itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.Tags;
using Jalrinix.Utility.Linqs;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.MultiTenancy;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>Collects the asset change events of one application, each with its change type.</summary>
    public class AssetEtoCollector : IDistributedEventHandler<EntityCreatedEto<AssetEto>>,
        IDistributedEventHandler<EntityUpdatedEto<AssetEto>>, IDistributedEventHandler<EntityDeletedEto<AssetEto>>,
        ISingletonDependency
    {
        /// <summary>
        /// The collector is a singleton, so this one list gathers every event of the application in
        /// the order its handlers are called.
        /// </summary>
        public List<(EntityChangeType ChangeType, AssetEto Eto)> Events { get; } = new();

        public Task HandleEventAsync(EntityCreatedEto<AssetEto> eventData) => Add(EntityChangeType.Created, eventData.Entity);

        public Task HandleEventAsync(EntityUpdatedEto<AssetEto> eventData) => Add(EntityChangeType.Updated, eventData.Entity);

        public Task HandleEventAsync(EntityDeletedEto<AssetEto> eventData) => Add(EntityChangeType.Deleted, eventData.Entity);

        /// <summary>
        /// Nothing here is asynchronous, so a completed task is returned.
        /// </summary>
        private Task Add(EntityChangeType changeType, AssetEto eto)
        {
            Events.Add((changeType, eto));
            return Task.CompletedTask;
        }
    }

    public class AssetRepositoryTests : AssetManagementTestBase
    {
        private Asset _pump, _valve, _motor;
        private Guid _source, _office, _plant, _position, _category;

        private IAssetRepository Assets => GetRequiredService<IAssetRepository>();

        /// <summary>
        /// Only the id, tenant, code, name, place, status and category are set; all other
        /// constructor arguments are null or false. The id defaults to a new Guid, so passing an
        /// existing id creates a duplicate key, which the event test relies on.
        /// </summary>
        internal static Asset NewAsset(string code, string name, string place = null, AssetStatus status = AssetStatus.InUse,
            Guid? tenantId = null, Guid? categoryId = null, Guid? id = null)
            => new(id ?? Guid.NewGuid(), tenantId, code, null, null, name, null, status, null, null, null, null, null, null,
                null, null, null, null, null, place, null, null, false, false, categoryId);

        /// <summary>
        /// Columns are set by property name through reflection, so each name must be a settable
        /// string property such as C1; an unknown name makes GetProperty return null and the call
        /// then throws a NullReferenceException.
        /// </summary>
        internal static AssetExtraProperty NewExtraProperty(Guid assetId, params (string Name, string Value)[] values)
        {
            var extraProperty = new AssetExtraProperty(Guid.NewGuid(), assetId);
            foreach (var (name, value) in values)
            {
                typeof(AssetExtraProperty).GetProperty(name)!.SetValue(extraProperty, value);
            }

            return extraProperty;
        }

        /// <summary>Pump (Store A, tag red, source linked, Office, C1 red/C2 big), Valve (Store A, scraped, tag blue,
        /// source not linked, Plant, C1 red/C2 small), Motor (Store B, tag green, supplier Acme).</summary>
        private async Task SeedAsync()
        {
            // Everything is inserted through the main scope's repositories, before any test reads.
            var tags = GetRequiredService<ITagRepository>();
            var red = await tags.InsertAsync(new Tag(Guid.NewGuid(), "red"));
            var blue = await tags.InsertAsync(new Tag(Guid.NewGuid(), "blue"));
            var green = await tags.InsertAsync(new Tag(Guid.NewGuid(), "green"));
            _source = (await GetRequiredService<IAssetLinkSourceRepository>().InsertAsync(new AssetLinkSource(Guid.NewGuid(), "ERP"))).Id;
            var adscriptions = GetRequiredService<IAssetAdscriptionRepository>();
            _office = (await adscriptions.InsertAsync(new AssetAdscription(Guid.NewGuid(), "office", "Office"))).Id;
            _plant = (await adscriptions.InsertAsync(new AssetAdscription(Guid.NewGuid(), "plant", "Plant"))).Id;
            _category = (await GetRequiredService<IAssetCategoryRepository>()
                .InsertAsync(new AssetCategory(Guid.NewGuid()) { DisplayName = "Pumps" })).Id;
            // The position is only an id; no position entity is stored for it.
            _position = Guid.NewGuid();

            _pump = NewAsset("A001", "Pump", "Store A", categoryId: _category);
            _pump.AddTag(red.Id);
            // Pump and Valve both get the source, but only Pump later gets an AssetLink (K1) for
            // it, and that is what separates them when isLinked is given.
            _pump.SetAssetLinkSource(_source);
            _pump.AddAssetAdscription(_office);
            _pump.AddLinkedPosition(_position);
            _valve = NewAsset("A002", "Valve", "Store A", AssetStatus.Scraped);
            _valve.AddTag(blue.Id);
            _valve.SetAssetLinkSource(_source);
            _valve.AddAssetAdscription(_plant);
            _motor = NewAsset("B003", "Motor", "Store B");
            _motor.AddTag(green.Id);
            // The supplier is the only field in which the text filter "Acme" can find Motor.
            _motor.Supplier = "Acme";
            // The assets are stored before the link and the extra property rows that refer to
            // their ids.
            foreach (var asset in new[] { _pump, _valve, _motor })
            {
                await Assets.InsertAsync(asset);
            }

            await GetRequiredService<IAssetLinkRepository>().InsertAsync(new AssetLink(Guid.NewGuid(), _pump.Id, _source, "K1"));
            var extraProperties = GetRequiredService<IAssetExtraPropertyRepository>();
            await extraProperties.InsertAsync(NewExtraProperty(_pump.Id, ("C1", "red"), ("C2", "big")));
            // Motor gets no extra property row, so its detail carries a null ExtraProperty.
            await extraProperties.InsertAsync(NewExtraProperty(_valve.Id, ("C1", "red"), ("C2", "small")));
        }

        /// <summary>The codes of the list, after checking that the ids and the count agree with it.</summary>
        private async Task<string[]> CodesAsync(string filter = null, AssetStatus? status = null, bool? isLinked = null,
            List<Guid> sources = null, List<string> tags = null, List<Guid> adscriptions = null,
            List<NameValue> extra = null, List<DynamicCondition> conditions = null)
        {
            // The same eight filters go to all three queries. The ids are sorted on both sides,
            // since only the set is compared here, and the codes are returned sorted so the
            // expected arrays do not depend on query order.
            var list = await Assets.GetListWithDetailAsync(filter, status, isLinked, sources, tags, adscriptions, extra, conditions);
            var ids = await Assets.GetIdsAsync(filter, status, isLinked, sources, tags, adscriptions, extra, conditions);
            Assert.Equal(list.Select(x => x.Asset.Id).OrderBy(x => x), ids.OrderBy(x => x));
            Assert.Equal(list.Count, await Assets.GetCountAsync(filter, status, isLinked, sources, tags, adscriptions, extra, conditions));
            return list.Select(x => x.Asset.Code).OrderBy(x => x).ToArray();
        }

        [Fact]
        public async Task List_filters_by_text_status_extra_properties_and_dynamic_conditions()
        {
            await SeedAsync();

            Assert.Equal(new[] { "A001", "A002", "B003" }, await CodesAsync());
            // "A00" is a substring of both A codes; "alv" is found only in the name Valve.
            Assert.Equal(new[] { "A001", "A002" }, await CodesAsync("A00"));
            Assert.Equal(new[] { "A002" }, await CodesAsync("alv"));
            Assert.Equal(new[] { "B003" }, await CodesAsync("Acme"));
            Assert.Equal(new[] { "A002" }, await CodesAsync(status: AssetStatus.Scraped));
            // Both seeded rows have C1 red; adding C2 small keeps only Valve, so the pairs combine
            // with AND.
            Assert.Equal(new[] { "A001", "A002" }, await CodesAsync(extra: new() { new NameValue("C1", "red") }));
            Assert.Equal(new[] { "A002" }, await CodesAsync(extra: new() { new NameValue("C1", "red"), new NameValue("C2", "small") }));
            // The conditions combine with AND: Store A gives Pump and Valve, and Name != Valve
            // leaves only Pump.
            Assert.Equal(new[] { "A001" }, await CodesAsync(conditions: new()
            {
                new DynamicCondition { Field = "PlaceOfStorage", Operator = "==", Value = "Store A" },
                new DynamicCondition { Field = "Name", Operator = "!=", Value = "Valve" }
            }));
        }

        [Fact]
        public async Task List_filters_by_link_sources_tags_and_adscriptions()
        {
            await SeedAsync();

            // Both Pump and Valve carry the source. isLinked true keeps Pump, which has an
            // AssetLink, and false keeps Valve, which has none.
            Assert.Equal(new[] { "A001", "A002" }, await CodesAsync(sources: new() { _source }));
            Assert.Equal(new[] { "A001" }, await CodesAsync(isLinked: true, sources: new() { _source }));
            Assert.Equal(new[] { "A002" }, await CodesAsync(isLinked: false, sources: new() { _source }));
            // Tags are given by name and any one of them matches: red gives Pump and green gives
            // Motor.
            Assert.Equal(new[] { "A001", "B003" }, await CodesAsync(tags: new() { "red", "green" }));
            Assert.Equal(new[] { "A001", "A002" }, await CodesAsync(adscriptions: new() { _office, _plant }));
            // Adscriptions also match on any id: Office gives Pump and Plant gives Valve.
            Assert.Equal(new[] { "A002" }, await CodesAsync(adscriptions: new() { _plant }));
        }

        [Fact]
        public async Task List_and_ids_page_and_sort_by_both_sortings()
        {
            await SeedAsync();

            // Maps the ids back to names and compares them in order with the list, so both queries
            // must sort and page the same way.
            async Task<string[]> Names(string sorting1, string sorting2, int skip = 0, int max = int.MaxValue)
            {
                var names = (await Assets.GetListWithDetailAsync(skipCount: skip, maxResultCount: max, sorting1: sorting1, sorting2: sorting2))
                    .Select(x => x.Asset.Name).ToArray();
                var ids = await Assets.GetIdsAsync(skipCount: skip, maxResultCount: max, sorting1: sorting1, sorting2: sorting2);
                Assert.Equal(names, ids.Select(id => new[] { _pump, _valve, _motor }.Single(a => a.Id == id).Name));
                return names;
            }

            // Store B sorts first when descending, then the two Store A assets by name: Motor,
            // Pump, Valve. Reversing both sortings gives Valve, Pump, Motor.
            Assert.Equal(new[] { "Motor", "Pump", "Valve" }, await Names("PlaceOfStorage desc", "Name"));
            Assert.Equal(new[] { "Valve", "Pump", "Motor" }, await Names("PlaceOfStorage", "Name desc"));
            // From Motor, Pump, Valve, skipping one and taking one leaves Pump.
            Assert.Equal(new[] { "Pump" }, await Names("PlaceOfStorage desc", "Name", skip: 1, max: 1));
            // With no sortings the expected order is the reverse of the order in which the assets
            // were inserted.
            Assert.Equal(new[] { "Motor", "Valve", "Pump" }, await Names(null, null));
        }

        [Fact]
        public async Task Finds_by_ids_and_code_and_counts_per_place_of_storage()
        {
            await SeedAsync();

            // The random third id matches nothing and is left out, with no error.
            Assert.Equal(new[] { "A001", "B003" },
                (await Assets.GetByIdsAsync(_pump.Id, _motor.Id, Guid.NewGuid())).Select(x => x.Code).OrderBy(x => x));
            Assert.Equal(_valve.Id, (await Assets.FindByCodeAsync("A002")).Id);
            // FindByCodeAsync wants the whole code, while the list filter accepts "A00" as a
            // substring.
            Assert.Null(await Assets.FindByCodeAsync("A00"));
            // Grouped by place of storage: Store A holds Pump and the scrapped Valve, and Store B
            // holds Motor.
            Assert.Equal(new[] { ("Store A", 2), ("Store B", 1) },
                (await Assets.GetCountByPositionAsync()).Select(x => (x.PlaceOfStorage, x.Count)).OrderBy(x => x.PlaceOfStorage));
        }

        [Fact]
        public async Task Finds_with_details_load_relations_and_the_extra_property()
        {
            await SeedAsync();

            // A fresh scope, so nothing seeded through the main scope's services is reused and
            // every relation must come from the queries.
            await WithScopeAsync(async sp =>
            {
                var assets = sp.GetRequiredService<IAssetRepository>();
                // Each relation must arrive together with its related entity (tag name,
                // adscription name, category), and the extra property columns must be read from
                // their own row.
                void AssertDetails(AssetWithDetail detail)
                {
                    var asset = detail.Asset;
                    Assert.Equal("Pump", asset.Name);
                    Assert.Equal("red", Assert.Single(asset.Tags).Tag.Name);
                    Assert.Equal("K1", Assert.Single(asset.AssetLinks).DataKey);
                    Assert.Equal(_source, Assert.Single(asset.AssetLinkSources).AssetLinkSourceId);
                    Assert.Equal(_position, Assert.Single(asset.AssetLinkedPositions).PositionId);
                    Assert.Equal("Office", Assert.Single(asset.AssetAdscriptions).AssetAdscription.Name);
                    Assert.Equal("Pumps", asset.Category.DisplayName);
                    Assert.Equal(("red", "big"), (detail.ExtraProperty.C1, detail.ExtraProperty.C2));
                }

                AssertDetails(await assets.FindByIdWithDetailsAsync(_pump.Id));
                AssertDetails(await assets.FindByCodeWithDetailsAsync("A001"));
                // The list query with the code as filter loads the same details.
                AssertDetails(Assert.Single(await assets.GetListWithDetailAsync("A001")));
                Assert.Null(await assets.FindByCodeWithDetailsAsync("none"));
                // B003 exists but has no extra property row, so the asset is found and
                // ExtraProperty stays null.
                Assert.Null((await assets.FindByCodeWithDetailsAsync("B003")).ExtraProperty);
            });
        }

        [Fact]
        public async Task Changes_between_two_times_hold_created_modified_and_deleted_assets()
        {
            // C1 is written before the window and C5 after it. The 20 ms pauses keep every write
            // clearly on one side of from and to.
            await Assets.InsertAsync(NewAsset("C1", "Untouched"));
            var modified = await Assets.InsertAsync(NewAsset("C2", "Modified"));
            var deleted = NewAsset("C3", "Deleted");
            // The linked position lets the test show afterwards that the deleted asset keeps its
            // relations.
            deleted.AddLinkedPosition(Guid.NewGuid());
            await Assets.InsertAsync(deleted);
            await Task.Delay(20);
            var from = DateTime.Now;
            await Task.Delay(20);
            await Assets.InsertAsync(NewAsset("C4", "Created"));
            // The instance returned by InsertAsync is changed and passed to UpdateAsync.
            modified.Name = "Modified again";
            await Assets.UpdateAsync(modified);
            await Assets.DeleteAsync(deleted);
            await Task.Delay(20);
            var to = DateTime.Now;
            await Task.Delay(20);
            await Assets.InsertAsync(NewAsset("C5", "Later"));

            await WithScopeAsync(async sp =>
            {
                var changes = await sp.GetRequiredService<IAssetRepository>().GetAssetChangeWithDetailAsync(from, to);

                // C2 was modified, C3 deleted and C4 created inside the window; C1 and C5 fall
                // outside it.
                Assert.Equal(new[] { "C2", "C3", "C4" }, changes.Select(x => x.Asset.Code).OrderBy(x => x));
                // Soft delete keeps the deleted asset's relations.
                Assert.Single(changes.Single(x => x.Asset.Code == "C3").Asset.AssetLinkedPositions);
            });
        }

        [Fact]
        public async Task Soft_deleted_and_other_tenant_assets_are_not_listed()
        {
            // H1 has no tenant, T1 belongs to another tenant and D1 is soft-deleted. With no
            // current tenant, only H1 is listed.
            await Assets.InsertAsync(NewAsset("H1", "Host"));
            await Assets.InsertAsync(NewAsset("T1", "Tenant", tenantId: Guid.NewGuid()));
            await Assets.DeleteAsync(await Assets.InsertAsync(NewAsset("D1", "Deleted")));

            Assert.Equal(new[] { "H1" }, await CodesAsync());
            Assert.Null(await Assets.FindByCodeAsync("T1"));
            // Turning off the tenant filter shows T1, but D1 stays hidden because the soft-delete
            // filter is still on; leaving the using block turns the tenant filter back on.
            using (GetRequiredService<IDataFilter<IMultiTenant>>().Disable())
            {
                Assert.Equal(new[] { "H1", "T1" }, await CodesAsync());
            }

            Assert.Equal(new[] { "H1" }, await CodesAsync());
        }

        [Fact]
        public async Task Inserting_updating_and_deleting_assets_deliver_their_etos_by_change_type()
        {
            // Status, place and the crucial flag are set so the deleted event can be checked for
            // the asset's full state.
            var asset = NewAsset("E1", "Pump", "Store A", AssetStatus.Scraped);
            asset.IsCrucial = true;
            await Assets.InsertAsync(asset);
            var other = await Assets.InsertAsync(NewAsset("E2", "Valve"));
            asset.Name = "Pump 2";
            await Assets.UpdateAsync(asset);
            await Assets.DeleteAsync(asset);
            // Reusing other's id makes the save fail with DbUpdateException, and the expected list
            // below has no Created event for E3, so a failed save must not deliver its event.
            await Assert.ThrowsAsync<DbUpdateException>(() => WithScopeAsync(provider =>
                provider.GetRequiredService<IAssetRepository>().InsertAsync(NewAsset("E3", "Motor", id: other.Id))));

            // The collector is a singleton, so the instance resolved here is the one that received
            // every event.
            var events = GetRequiredService<AssetEtoCollector>().Events;
            Assert.Equal(new[]
                {
                    (EntityChangeType.Created, "E1", "Pump"), (EntityChangeType.Created, "E2", "Valve"),
                    (EntityChangeType.Updated, "E1", "Pump 2"), (EntityChangeType.Deleted, "E1", "Pump 2")
                },
                events.Select(x => (x.ChangeType, x.Eto.Code, x.Eto.Name)));
            // The fourth event is the deletion, and it carries the last saved state, including the
            // name Pump 2.
            var deleted = events[3].Eto;
            Assert.Equal((asset.Id, "Store A", AssetStatus.Scraped, true), (deleted.Id, deleted.PlaceOfStorage, deleted.Status, deleted.IsCrucial));
            // The event names the entity by the full type name of Asset and by its id as a string.
            Assert.Equal((typeof(Asset).FullName, asset.Id.ToString()), (deleted.EntityType, deleted.KeysAsString));
        }

        [Fact]
        public async Task Saving_assets_and_extra_properties_records_entity_history_but_tags_do_not()
        {
            // Expected history: the asset created, its extra property row created, then the asset
            // updated; inserting the tag adds nothing.
            var asset = await Assets.InsertAsync(NewAsset("H1", "Pump"));
            var extraProperty = await GetRequiredService<IAssetExtraPropertyRepository>()
                .InsertAsync(NewExtraProperty(asset.Id, ("C1", "red")));
            asset.Name = "Pump 2";
            await Assets.UpdateAsync(asset);
            await GetRequiredService<ITagRepository>().InsertAsync(new Tag(Guid.NewGuid(), "red"));

            Assert.Equal(new[]
                {
                    (typeof(Asset).FullName, asset.Id.ToString(), EntityChangeType.Created),
                    (typeof(AssetExtraProperty).FullName, extraProperty.Id.ToString(), EntityChangeType.Created),
                    (typeof(Asset).FullName, asset.Id.ToString(), EntityChangeType.Updated)
                },
                GetRequiredService<EntityChangeStore>().EntityChanges.Select(x => (x.EntityTypeFullName, x.EntityId, x.ChangeType)));
        }
    }
}
