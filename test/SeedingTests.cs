/*
 * Tests that drive seeding for the host and one tenant and then read the stored rows back across
 * all tenants to compare them with the configured inputs. Settings supplies extend-property and
 * adscription entries as indexed configuration keys, and ConfigureServices adds link-source and
 * category options. Each seed runs twice in separate scopes, so repeating it must add no
 * duplicates, and rows inserted before seeding show which existing values survive. A second class
 * turns category initialisation off and expects no category rows for the host or a tenant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.MultiTenancy;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>Seeding through IDataSeeder and the contributor, and the older adscription seeder.</summary>
    public class SeedingTests : AssetManagementTestBase
    {
        /// <summary>
        /// One random tenant shared by every test in the class, used for the tenant seed contexts
        /// and to split rows when reading.
        /// </summary>
        private static readonly Guid TenantId = Guid.NewGuid();

        /// <summary>
        /// Indexed keys bind as arrays. The first test expects stored extend properties to carry
        /// Asset.EntityTypeName and a null EntityId, so of these entries only FieldName shows up in
        /// the store. The first adscription has no Description and is expected to stay null.
        /// </summary>
        protected override Dictionary<string, string> Settings => new()
        {
            ["ExtendProperties:Data:0:EntityTypeName"] = "Other.Entity",
            ["ExtendProperties:Data:0:ExtendProperties:0:EntityTypeName"] = "Other.Entity",
            ["ExtendProperties:Data:0:ExtendProperties:0:EntityId"] = "7",
            ["ExtendProperties:Data:0:ExtendProperties:0:FieldName"] = "Color",
            ["AssetAdscriptions:Data:0:Key"] = "office",
            ["AssetAdscriptions:Data:0:Name"] = "Office",
            ["AssetAdscriptions:Data:1:Key"] = "lab",
            ["AssetAdscriptions:Data:1:Name"] = "Laboratory",
            ["AssetAdscriptions:Data:1:Description"] = "Tests"
        };

        protected override void ConfigureServices(IServiceCollection services)
        {
            // The "ERP" name collides with a row the first test inserts beforehand, and the other
            // entry carries a client name and URL that must be stored as given.
            services.Configure<AssetLinkSourceDataSeedOptions>(o =>
            {
                o.DataSeeds.Add(new AssetLinkSourceDataSeed { Name = "ERP", Description = "from options" });
                o.DataSeeds.Add(new AssetLinkSourceDataSeed { Name = "MES", ClientName = "mes-client", Url = "https://mes.example" });
            });
            services.Configure<AssetCategoryOptions>(o =>
            {
                // The grandchild comes before its parent, and "99" hangs on a code that no entry has.
                o.AssetCategories.Add(new AssetCategoryData { CategoryCode = "010101", ParentCategoryCode = "0101", DisplayName = "Laptops" });
                // Adscription names the configured "Office" adscription, and the test expects this
                // root's AdscriptionId to equal that tenant's own office row Id; categories
                // without Adscription get a null AdscriptionId.
                o.AssetCategories.Add(new AssetCategoryData { CategoryCode = "01", DisplayName = "Office", Adscription = "Office", Unit = "pcs" });
                o.AssetCategories.Add(new AssetCategoryData { CategoryCode = "0101", ParentCategoryCode = "01", DisplayName = "Computers" });
                // The test expects three codes per tenant, so this entry whose parent is missing
                // is not stored at all.
                o.AssetCategories.Add(new AssetCategoryData { CategoryCode = "99", ParentCategoryCode = "98", DisplayName = "Orphan" });
            });
        }

        /// <summary>
        /// Runs the read in a fresh scope with the multi-tenant filter disabled, so host and tenant
        /// rows come back together. The using block restores the filter before the scope ends, and
        /// the captured local carries the value out of the callback.
        /// </summary>
        private async Task<T> ReadAllTenantsAsync<T>(Func<IServiceProvider, Task<T>> read)
        {
            T result = default;
            await WithScopeAsync(async sp =>
            {
                using (sp.GetRequiredService<IDataFilter<IMultiTenant>>().Disable())
                {
                    result = await read(sp);
                }
            });
            return result;
        }

        [Fact]
        public async Task Seeding_host_and_tenant_stores_every_kind_once()
        {
            // Inserted before any seeding, in host context, since the later host-only query finds
            // the "kept" source.
            await WithScopeAsync(async sp =>
            {
                await sp.GetRequiredService<IAssetLinkSourceRepository>().InsertAsync(new AssetLinkSource(Guid.NewGuid(), "ERP", description: "kept"));
                await sp.GetRequiredService<IAssetAdscriptionRepository>().InsertAsync(new AssetAdscription(Guid.NewGuid(), "lab", "Old lab"));
            });

            // Host then tenant, each in its own scope; the second round checks that seeding again
            // leaves counts unchanged.
            for (var i = 0; i < 2; i++)
            {
                await WithScopeAsync(sp => sp.GetRequiredService<IDataSeeder>().SeedAsync(new DataSeedContext()));
                await WithScopeAsync(sp => sp.GetRequiredService<IDataSeeder>().SeedAsync(new DataSeedContext(TenantId)));
            }

            var properties = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IExtendPropertyRepository>().GetListAsync());
            // OrderBy(HasValue) puts the null host id first, so exactly one host and one tenant
            // property must exist.
            Assert.Equal(new Guid?[] { null, TenantId }, properties.Select(x => x.TenantId).OrderBy(x => x.HasValue));
            Assert.All(properties, x => Assert.Equal((Asset.EntityTypeName, "Color", (string)null), (x.EntityTypeName, x.FieldName, x.EntityId)));

            var sources = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IAssetLinkSourceRepository>().GetListAsync(x => x.TenantId == null));
            // The pre-inserted source keeps "kept" instead of the configured description, and the
            // second source has no description because none was configured.
            Assert.Equal(new[] { ("ERP", "kept"), ("MES", null) }, sources.OrderBy(x => x.Name).Select(x => (x.Name, x.Description)));
            Assert.Equal(("mes-client", "https://mes.example"), sources.Where(x => x.Name == "MES").Select(x => (x.ClientName, x.Url)).Single());
            Assert.Equal(2, await ReadAllTenantsAsync(async sp => (await sp.GetRequiredService<IAssetLinkSourceRepository>().GetListAsync(x => x.TenantId == TenantId)).Count));

            var configs = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IAssetExtraPropertyConfigRepository>().GetListAllAsync());
            // Both sides are sorted the same string way ("C10" before "C2"), so the comparison
            // checks set equality of C1 to C500 per tenant.
            var columns = Enumerable.Range(1, 500).Select(n => "C" + n).OrderBy(x => x).ToList();
            foreach (var tenantId in new Guid?[] { null, TenantId })
            {
                var ofTenant = configs.Where(x => x.TenantId == tenantId).ToList();
                Assert.Equal(columns, ofTenant.Select(x => x.ColumnValue).OrderBy(x => x));
                // Every seeded config starts disabled and without a column name.
                Assert.All(ofTenant, x => Assert.False(x.IsEnabled || x.ColumnName != null));
            }
            // 500 columns for the host plus 500 for the tenant.
            Assert.Equal(1000, configs.Count);

            var adscriptions = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IAssetAdscriptionRepository>().GetListAsync());
            // The host "lab" row inserted as "Old lab" now holds the configured name and
            // description, and its count stays one, so seeding updated it rather than adding a
            // second row.
            Assert.Equal(
                new[] { ((Guid?)null, "lab", "Laboratory", "Tests"), (null, "office", "Office", null), (TenantId, "lab", "Laboratory", "Tests"), (TenantId, "office", "Office", null) },
                adscriptions.OrderBy(x => x.TenantId.HasValue).ThenBy(x => x.Key).Select(x => (x.TenantId, x.Key, x.Name, x.Description)));

            var categories = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IAssetCategoryRepository>().GetListAsync());
            foreach (var tenantId in new Guid?[] { null, TenantId })
            {
                // ToDictionary throws on a repeated code, so this also asserts that no code was
                // stored twice for a tenant.
                var tree = categories.Where(x => x.TenantId == tenantId).ToDictionary(x => x.CategoryCode);
                var office = adscriptions.Single(x => x.TenantId == tenantId && x.Key == "office");
                Assert.Equal(new[] { "01", "0101", "010101" }, tree.Keys.OrderBy(x => x));
                // The tenant's root links to that tenant's own office adscription, not to the host
                // row.
                Assert.Equal(("Office", "pcs", (Guid?)null, (Guid?)office.Id), (tree["01"].DisplayName, tree["01"].Unit, tree["01"].ParentId, tree["01"].AdscriptionId));
                Assert.Equal(tree["01"].Id, tree["0101"].ParentId);
                // ParentId.Value throws if null, and the grandchild was listed before its parent
                // yet still points at the parent's Id.
                Assert.Equal((tree["0101"].Id, "Laptops", (Guid?)null), (tree["010101"].ParentId.Value, tree["010101"].DisplayName, tree["010101"].AdscriptionId));
            }
            // Three categories for each of the two tenants.
            Assert.Equal(6, categories.Count);
        }

        [Fact]
        public async Task Older_adscription_seeder_adds_the_twelve_default_names_once()
        {
            // One default name inserted beforehand in host context under a different key; after
            // seeding the host still has 12 rows and this row keeps key "books", so the seeder
            // matches on name.
            await WithScopeAsync(async sp =>
                await sp.GetRequiredService<IAssetAdscriptionRepository>().InsertAsync(new AssetAdscription(Guid.NewGuid(), "books", "图书")));
            for (var i = 0; i < 2; i++)
            {
                // Tenant first, then host, twice over; the counts of 12 show the repeat adds
                // nothing.
                await WithScopeAsync(sp => sp.GetRequiredService<AssetAdscriptions.IAssetAdscriptionDataSeeder>().SeedAsync(TenantId));
                await WithScopeAsync(sp => sp.GetRequiredService<AssetAdscriptions.IAssetAdscriptionDataSeeder>().SeedAsync());
            }

            var all = await ReadAllTenantsAsync(sp => sp.GetRequiredService<IAssetAdscriptionRepository>().GetListAsync());
            var host = all.Where(x => x.TenantId == null).ToList();
            var tenant = all.Where(x => x.TenantId == TenantId).ToList();
            Assert.Equal(12, host.Count);
            Assert.Equal("books", host.Single(x => x.Name == "图书").Key);
            Assert.Equal(12, tenant.Count);
            Assert.Equal(new[] { "房屋和建筑物", "办公设备", "专用设备", "文物和陈列品", "图书", "家具用具", "运输设备", "机械设备", "器具", "仪器", "工具", "其他" }.OrderBy(x => x),
                tenant.Select(x => x.Name).OrderBy(x => x));
            // Rows created by this seeder use the name as key and have no description.
            Assert.All(tenant, x => Assert.Equal((x.Name, (string)null), (x.Key, x.Description)));
        }
    }

    /// <summary>Host category seeding switched off: no host tree, hence nothing to copy.</summary>
    public class SeedingWithoutCategoryInitTests : AssetManagementTestBase
    {
        protected override void ConfigureServices(IServiceCollection services)
        {
            services.Configure<AssetCategoryOptions>(o =>
            {
                // With initialisation off, the configured category must not be stored even though
                // an entry exists.
                o.IsEnabledInit = false;
                o.AssetCategories.Add(new AssetCategoryData { CategoryCode = "01", DisplayName = "Office" });
            });
        }

        [Fact]
        public async Task Categories_are_not_seeded_when_init_is_off()
        {
            await WithScopeAsync(async sp =>
            {
                // Calls the category seeder directly for the host and for a random tenant,
                // bypassing IDataSeeder.
                var seeder = sp.GetRequiredService<IAssetCategoryDataSeeder>();
                await seeder.SeedAsync();
                await seeder.SeedAsync(Guid.NewGuid());
            });
            // The filter is disabled so the empty check covers rows of every tenant.
            using (GetRequiredService<IDataFilter<IMultiTenant>>().Disable())
            {
                Assert.Empty(await GetRequiredService<IAssetCategoryRepository>().GetListAsync());
            }
        }
    }
}
