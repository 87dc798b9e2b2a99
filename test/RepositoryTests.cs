/*
 * Drives the asset-management repositories directly against seeded rows. It covers name and code
 * lookups, text filters, sorting and paging, dynamic query groups, tenant-free joins of borrow and
 * return records, and the filters over those records. Rows go in through InsertAsync, mostly
 * without the auto-save flag. The includeDetails check reads in a separate scope. Expected lists
 * are compared in order unless the test sorts both sides.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.Abp.DynamicQuery.Filters;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.AssetModels;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.BorrowAndReturns;
using Jalrinix.AssetManagement.Tags;
using Jalrinix.Utility.Linqs;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Xunit;

namespace Jalrinix.AssetManagement
{
    public class RepositoryTests : AssetManagementTestBase
    {
        /// <summary>
        /// NewAsset is given the same string for both its arguments.
        /// </summary>
        private async Task<Asset> InsertAssetAsync(string code)
            => await GetRequiredService<IAssetRepository>().InsertAsync(AssetRepositoryTests.NewAsset(code, code));

        [Fact]
        public async Task Adscriptions_are_found_by_name_and_filtered_by_text_and_configs()
        {
            var configs = GetRequiredService<IAssetExtraPropertyConfigRepository>();
            var c1 = await configs.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C1", "Color", true));
            var c2 = await configs.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C2", "Weight", true));
            var repository = GetRequiredService<IAssetAdscriptionRepository>();
            var office = new AssetAdscription(Guid.NewGuid(), "office", "Office", "Office equipment");
            office.AssetExtraProperties.Add(new AdscriptionExtraProperty(office.Id, c1.Id));
            var plant = new AssetAdscription(Guid.NewGuid(), "plant", "Plant", "Machines");
            plant.AssetExtraProperties.Add(new AdscriptionExtraProperty(plant.Id, c2.Id));
            await repository.InsertAsync(office);
            await repository.InsertAsync(plant);
            await repository.InsertAsync(new AssetAdscription(Guid.NewGuid(), "lab", "Lab"));

            // FindByNameAsync matches the Name "Plant". Text that merely contains a name, such as
            // "plant equipment", finds nothing.
            Assert.Equal(plant.Id, (await repository.FindByNameAsync("Plant")).Id);
            Assert.Null(await repository.FindByNameAsync("plant equipment"));
            // With no filter, all three come back in alphabetical order.
            Assert.Equal(new[] { "lab", "office", "plant" }, (await repository.GetListAsync(null)).Select(x => x.Key));
            // Sorted by Name descending the order is plant, office, lab. Skipping 1 and taking 1
            // leaves office.
            Assert.Equal(new[] { "office" }, (await repository.GetListAsync(null, sorting: "Name desc", skipCount: 1, maxResultCount: 1)).Select(x => x.Key));
            // "equip" hits only office's description, "Pla" only plant, and "lab" only lab. The
            // paged list, the full list and the count must agree for each filter.
            foreach (var (filter, keys) in new[] { ("equip", new[] { "office" }), ("Pla", new[] { "plant" }), ("lab", new[] { "lab" }) })
            {
                Assert.Equal(keys, (await repository.GetListAsync(filter)).Select(x => x.Key));
                Assert.Equal(keys, (await repository.GetListAllAsync(filter)).Select(x => x.Key));
                Assert.Equal(keys.Length, await repository.GetCountAsync(filter));
            }

            // The config filter keeps adscriptions linked to any of the given configs: c1 gives
            // office, and c1 with c2 gives 2.
            Assert.Equal(new[] { "office" }, (await repository.GetListAllAsync(configIds: new() { c1.Id })).Select(x => x.Key));
            Assert.Equal(2, await repository.GetCountAsync(configIds: new() { c1.Id, c2.Id }));
            await WithScopeAsync(async sp =>
            {
                // "Machines" matches plant's description. With includeDetails the link rows are
                // loaded, and the single link points to c2.
                var loaded = Assert.Single(await sp.GetRequiredService<IAssetAdscriptionRepository>()
                    .GetListAsync("Machines", includeDetails: true));
                Assert.Equal(c2.Id, Assert.Single(loaded.AssetExtraProperties).AssetExtraPropertyConfigId);
            });
        }

        [Fact]
        public async Task Categories_are_found_by_codes_and_listed_up_to_the_root()
        {
            var repository = GetRequiredService<IAssetCategoryRepository>();
            // The dotted string is the Code and CategoryCode is a separate value. The fourth
            // argument is the parent id, which chains leaf to child to root.
            var root = await repository.InsertAsync(new AssetCategory(Guid.NewGuid(), "0001", 1, null, "Equipment", null) { CategoryCode = "01" });
            var child = await repository.InsertAsync(new AssetCategory(Guid.NewGuid(), "0001.0001", 2, root.Id, "Pumps", null) { CategoryCode = "0101" });
            var leaf = await repository.InsertAsync(new AssetCategory(Guid.NewGuid(), "0001.0001.0001", 3, child.Id, "Small pumps", null) { CategoryCode = "010101" });

            // FindByCategoryCodeAsync looks only at CategoryCode and FindByCodeAsync only at Code.
            // Passing either value to the other method returns null.
            Assert.Equal(child.Id, (await repository.FindByCategoryCodeAsync("0101")).Id);
            Assert.Null(await repository.FindByCategoryCodeAsync("0001.0001"));
            Assert.Equal(child.Id, (await repository.FindByCodeAsync("0001.0001")).Id);
            Assert.Null(await repository.FindByCodeAsync("0101"));
            Assert.Equal(3, (await repository.GetListAllAsync()).Count);
            // The reversed list walks parent ids from the given category up to the root, starting
            // with the category itself. A root returns only itself.
            Assert.Equal(new[] { leaf.Id, child.Id, root.Id }, (await repository.GetListReversedAsync(leaf.Id)).Select(x => x.Id));
            Assert.Equal(new[] { root.Id }, (await repository.GetListReversedAsync(root.Id)).Select(x => x.Id));
        }

        [Fact]
        public async Task Models_are_filtered_by_text_and_dynamic_query_group_and_paged()
        {
            var repository = GetRequiredService<IAssetModelRepository>();
            // Each model's code is its name in upper case, for example "PUMP".
            AssetModel Model(string name, string modelCode, string factory)
                => new AssetModel(Guid.NewGuid(), name, modelCode, null, null, null, null, null, null, null, factory, null, null, null)
                    .SetCode(name.ToUpperInvariant());
            await repository.InsertAsync(Model("Pump", "P-1", "F1"));
            await repository.InsertAsync(Model("Valve", "V-1", "F1"));
            await repository.InsertAsync(Model("Motor", "M-1", "F2"));
            // A single condition, Factory == "F1", which matches Pump and Valve.
            var f1 = new DynamicQueryGroup { Conditions = { new DynamicCondition { Field = "Factory", Operator = "==", Value = "F1" } } };

            Assert.Equal(new[] { "Motor", "Pump", "Valve" }, (await repository.GetListAsync(null, "Name")).Select(x => x.Name));
            // The group filter and Name descending give Valve then Pump. Skip 1 and take 1 then
            // leave Pump.
            Assert.Equal(new[] { "Valve", "Pump" }, (await repository.GetListAsync(null, "Name desc", f1)).Select(x => x.Name));
            Assert.Equal(new[] { "Pump" }, (await repository.GetListAsync(null, "Name desc", f1, 1, 1)).Select(x => x.Name));
            // "V-" appears only in Valve's model code "V-1".
            Assert.Equal(new[] { "Valve" }, (await repository.GetListAsync("V-", null)).Select(x => x.Name));
            // "PUMP" finds Pump, whose code was set to "PUMP".
            Assert.Equal(new[] { "Pump" }, (await repository.GetListAllAsync("PUMP")).Select(x => x.Name));
            Assert.Equal(2, await repository.GetCountAsync(null, f1));
        }

        [Fact]
        public async Task Links_link_sources_tags_borrow_records_and_extra_properties_are_found()
        {
            var pump = await InsertAssetAsync("A1");
            var valve = await InsertAssetAsync("A2");
            var sources = GetRequiredService<IAssetLinkSourceRepository>();
            var erp = await sources.InsertAsync(new AssetLinkSource(Guid.NewGuid(), "ERP"));
            var mes = await sources.InsertAsync(new AssetLinkSource(Guid.NewGuid(), "MES"));
            var links = GetRequiredService<IAssetLinkRepository>();
            var link = await links.InsertAsync(new AssetLink(Guid.NewGuid(), pump.Id, erp.Id, "K1"));
            await links.InsertAsync(new AssetLink(Guid.NewGuid(), valve.Id, mes.Id, "K2"));
            // FindAsync takes the source id first and the asset id second. The swapped call at the
            // next check but one finds nothing.
            Assert.Equal(link.Id, (await links.FindAsync(erp.Id, pump.Id)).Id);
            Assert.Null(await links.FindAsync(mes.Id, pump.Id));
            Assert.Null(await links.FindAsync(pump.Id, erp.Id));
            Assert.Equal(mes.Id, (await sources.FindByNameAsync("MES")).Id);
            Assert.Null(await sources.FindByNameAsync("CRM"));

            var tags = GetRequiredService<ITagRepository>();
            var red = await tags.InsertAsync(new Tag(Guid.NewGuid(), "red"));
            Assert.Equal(red.Id, (await tags.FindByNameAsync("red")).Id);
            Assert.Null(await tags.FindByNameAsync("green"));

            var borrows = GetRequiredService<IBorrowRecordRepository>();
            // Every record gets DateTime.Now at creation, so the three differ only by when they
            // were made.
            BorrowRecord Borrow(string type, string id) => new(Guid.NewGuid(), null, null, DateTime.Now, null) { BusinessType = type, BusinessId = id };
            await borrows.InsertAsync(Borrow("repair", "1"));
            var last = await borrows.InsertAsync(Borrow("repair", "1"));
            await borrows.InsertAsync(Borrow("loan", "3"));
            // Of the two repair records for business id "1", the second one inserted comes back.
            Assert.Equal(last.Id, (await borrows.LastOrDefaultAsync("repair", "1")).Id);
            // Type and id must both match: "loan" exists only with id "3", so "loan"/"1" gives
            // null.
            Assert.Null(await borrows.LastOrDefaultAsync("loan", "1"));

            var extraProperties = GetRequiredService<IAssetExtraPropertyRepository>();
            await extraProperties.InsertAsync(AssetRepositoryTests.NewExtraProperty(pump.Id, ("C1", "red")));
            var valveProperty = await extraProperties.InsertAsync(AssetRepositoryTests.NewExtraProperty(valve.Id, ("C1", "blue")));
            // Each asset has its own extra-property row, and an unknown asset gives null.
            Assert.Equal(valveProperty.Id, (await extraProperties.FindByAssetAsync(valve.Id)).Id);
            Assert.Null(await extraProperties.FindByAssetAsync(Guid.NewGuid()));
        }

        [Fact]
        public async Task Extra_property_configs_list_all_enabled_and_global_ones()
        {
            var repository = GetRequiredService<IAssetExtraPropertyConfigRepository>();
            var linked = await repository.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C1", "Color", true));
            var global = await repository.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C2", "Weight", true));
            // No enabled flag is passed here, and C3 is missing from the enabled list below.
            await repository.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C3", "Size"));
            var office = new AssetAdscription(Guid.NewGuid(), "office", "Office");
            office.AssetExtraProperties.Add(new AdscriptionExtraProperty(office.Id, linked.Id));
            await GetRequiredService<IAssetAdscriptionRepository>().InsertAsync(office);

            // All three configs are listed. They are sorted by column because the order is not
            // checked.
            Assert.Equal(new[] { "C1", "C2", "C3" }, (await repository.GetListAllAsync()).Select(x => x.ColumnValue).OrderBy(x => x));
            Assert.Equal(new[] { "C1", "C2" }, (await repository.GetEnabledListAsync()).Select(x => x.ColumnValue).OrderBy(x => x));
            // Of these three, only C2 is both enabled and linked to no adscription. C1 is linked
            // and C3 is not enabled, so neither is global.
            Assert.Equal(global.Id, Assert.Single(await repository.GetGlobalListAsync()).Id);
        }

        [Fact]
        public async Task Borrow_return_records_are_filtered_by_return_overdue_ids_and_times()
        {
            var now = DateTime.Now;
            var borrows = GetRequiredService<IBorrowRecordRepository>();
            var returns = GetRequiredService<IRepository<ReturnRecord, Guid>>();
            var records = GetRequiredService<IAssetBorrowReturnRecordRepository>();
            var pump = await InsertAssetAsync("A1");
            var valve = await InsertAssetAsync("A2");
            var motor = await InsertAssetAsync("A3");

            // The day offsets are relative to now for the borrow time, the planned return and an
            // optional actual return. With a return, the record is updated through Return to point
            // at the new return record.
            async Task<AssetBorrowReturnRecord> Lend(Asset asset, int borrowDay, int planDay, int? returnDay)
            {
                var borrow = await borrows.InsertAsync(new BorrowRecord(Guid.NewGuid(), null, null, now.AddDays(borrowDay), now.AddDays(planDay)));
                var record = await records.InsertAsync(new AssetBorrowReturnRecord(Guid.NewGuid(), asset.Id, borrow.Id));
                if (returnDay != null)
                {
                    var returned = await returns.InsertAsync(new ReturnRecord(Guid.NewGuid(), null, null, now.AddDays(returnDay.Value)));
                    await records.UpdateAsync(record.Return(returned.Id));
                }

                return record;
            }

            // Returned on day -6, before the planned -5, so it is on time.
            var onTime = await Lend(pump, -10, -5, -6);
            // Returned on day -1, after the planned -3, so it is deferred.
            var late = await Lend(valve, -8, -3, -1);
            // Not returned, and the plan day -1 has passed, so it counts as deferred.
            var overdue = await Lend(motor, -4, -1, null);
            // Not returned, but the plan day +5 is still ahead, so it is not deferred.
            var out_ = await Lend(pump, -2, 5, null);

            // Checks the ids in order, that each row's joined borrow and return records match the
            // link's foreign keys (a missing return record is null), and that the count agrees
            // with the list.
            async Task Check(Guid[] expected, bool? isReturn = null, bool? isDeferred = null, Guid? assetId = null,
                Guid? borrowId = null, DateTime? borrowBegin = null, DateTime? returnBegin = null, DateTime? returnEnd = null)
            {
                var list = await records.GetListAsync(assetId, null, borrowId, null, null, borrowBegin, null, null, null, null,
                    returnBegin, returnEnd, isReturn, isDeferred);
                Assert.Equal(expected, list.Select(x => x.AssetBorrowReturnRecord.Id));
                Assert.All(list, x => Assert.Equal((x.AssetBorrowReturnRecord.BorrowRecordId, x.AssetBorrowReturnRecord.ReturnRecordId),
                    (x.BorrowRecord.Id, x.ReturnRecord?.Id)));
                Assert.Equal(expected.Length, await records.GetCountAsync(assetId, null, borrowId, null, null, borrowBegin, null,
                    null, null, null, returnBegin, returnEnd, isReturn, isDeferred));
            }

            // Unfiltered, the order is by borrow day descending (-2, -4, -8, -10), which here is
            // also reverse insertion order.
            await Check(new[] { out_.Id, overdue.Id, late.Id, onTime.Id });
            await Check(new[] { late.Id, onTime.Id }, isReturn: true);
            await Check(new[] { out_.Id, overdue.Id }, isReturn: false);
            await Check(new[] { overdue.Id, late.Id }, isDeferred: true);
            await Check(new[] { out_.Id, onTime.Id }, isDeferred: false);
            await Check(new[] { out_.Id, onTime.Id }, assetId: pump.Id);
            await Check(new[] { late.Id }, borrowId: late.BorrowRecordId);
            // A borrow start of day -5 keeps the borrows on days -4 and -2.
            await Check(new[] { out_.Id, overdue.Id }, borrowBegin: now.AddDays(-5));
            // Returns between day -3 and now keep only late, returned on day -1. onTime was
            // returned on day -6.
            await Check(new[] { late.Id }, returnBegin: now.AddDays(-3), returnEnd: now);
            // In the default order, skipping 1 and taking 2 gives overdue then late.
            Assert.Equal(new[] { overdue.Id, late.Id },
                (await records.GetListAsync(skipCount: 1, maxResultCount: 2)).Select(x => x.AssetBorrowReturnRecord.Id));

            // The pump's latest record is the open loan, so it has a borrow record and no return
            // record.
            var last = await records.GetLastRecordAsync(pump.Id);
            Assert.Equal((out_.Id, out_.BorrowRecordId, null), (last.AssetBorrowReturnRecord.Id, last.BorrowRecord.Id, last.ReturnRecord));
            Assert.Equal(late.ReturnRecordId, (await records.GetLastRecordAsync(valve.Id)).ReturnRecord.Id);
            Assert.Null(await records.GetLastRecordAsync(Guid.NewGuid()));
            // Both sides are sorted, so only membership is checked: the two records that were
            // never returned.
            Assert.Equal(new[] { out_.Id, overdue.Id }.OrderBy(x => x),
                (await records.GetListAllNotReturnAsync()).Select(x => x.AssetBorrowReturnRecord.Id).OrderBy(x => x));
        }
    }
}
