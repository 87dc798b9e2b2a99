/*
 * Exercises the asset, change-option, tag, link-source, code-generator, device-data and settings
 * services as the container resolves them. Each test seeds data through a repository, the services
 * themselves or the distributed cache, then checks what the services return. Reads that follow a
 * write often run inside WithScopeAsync, through the provider that WithScopeAsync hands to the
 * callback. The tag test switches tenants with ICurrentTenant.Change, and what it finds depends on
 * which tenant is current.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.Devices;
using Jalrinix.AssetManagement.Settings;
using Jalrinix.AssetManagement.Tags;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Caching;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Settings;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>The managers and providers as a host calls them.</summary>
    public class ManagerJobTests : AssetManagementTestBase
    {
        [Fact]
        public async Task Asset_images_upload_list_and_remove()
        {
            // The manager resolved here only writes. Every later read or removal resolves its own
            // IAssetManager from the scoped provider.
            var manager = GetRequiredService<IAssetManager>();
            var assetId = Guid.NewGuid();
            // The two uploads differ only in token, file name and the last two numeric arguments.
            // The tokens are what the later checks use to tell the images apart.
            await manager.UploadImageAsync(assetId, "t1", "a.png", "image/png", 10, 1);
            await manager.UploadImageAsync(assetId, "t2", "b.png", "image/png", 20, 2);

            await WithScopeAsync(async sp =>
            {
                var images = await sp.GetRequiredService<IAssetManager>().GetImagesAsync(assetId);
                // The tokens are sorted before comparing, so the check does not depend on the
                // order in which images are stored or returned.
                Assert.Equal(new[] { "t1", "t2" }, images.Select(x => x.FileToken).OrderBy(x => x));
                // An asset with no uploads gives an empty list, not null.
                Assert.Empty(await sp.GetRequiredService<IAssetManager>().GetImagesAsync(Guid.NewGuid()));
            });

            // Removes a single image by asset and token. The next scope expects exactly the t2
            // image to remain.
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetManager>().RemoveImageAsync(assetId, "t1"));
            await WithScopeAsync(async sp =>
                Assert.Equal("t2", Assert.Single(await sp.GetRequiredService<IAssetManager>().GetImagesAsync(assetId)).FileToken));

            // Clears every image of the asset in one call.
            await WithScopeAsync(sp => sp.GetRequiredService<IAssetManager>().RemoveAllImageAsync(assetId));
            await WithScopeAsync(async sp =>
            {
                Assert.Empty(await sp.GetRequiredService<IAssetManager>().GetImagesAsync(assetId));
                // Both tokens are also gone from the attachment manager, so the removals reach the
                // attachments behind the images and not only the asset's list.
                var attachments = sp.GetRequiredService<Jalrinix.AttachmentManagement.Attachments.IAttachmentManager>();
                Assert.Null(await attachments.FindByTokenAsync("t1"));
                Assert.Null(await attachments.FindByTokenAsync("t2"));
            });
        }

        [Fact]
        public async Task Change_options_per_field_and_asset_refresh_on_demand()
        {
            var repository = GetRequiredService<IAssetExtraPropertyChangeRepository>();
            var manager = GetRequiredService<IAssetExtraPropertyChangeManager>();
            var assetId = Guid.NewGuid();
            // Two rows apply to any asset (null asset id) and one belongs to this asset. The Size
            // row is there so the field-name filter has something to exclude.
            await repository.InsertAsync(new AssetExtraPropertyChange(Guid.NewGuid(), null, "Color", options: "red,blue"), true);
            await repository.InsertAsync(new AssetExtraPropertyChange(Guid.NewGuid(), assetId, "Color", options: "green"), true);
            await repository.InsertAsync(new AssetExtraPropertyChange(Guid.NewGuid(), null, "Size", options: "S,M"), true);

            // Without an asset id the list holds every Color row, global and asset-specific alike:
            // "green" and "red,blue". The Size row is left out.
            Assert.Equal(new[] { "green", "red,blue" }, (await manager.GetListAsync("Color")).Select(x => x.Options).OrderBy(x => x));
            // With an asset id, only that asset's Color row comes back; the global "red,blue" row
            // is not included.
            var forAsset = Assert.Single(await manager.GetListAsync("Color", assetId));
            Assert.Equal((assetId, "Color", "green"), (forAsset.AssetId.Value, forAsset.FieldName, forAsset.Options));

            // The new row goes straight into the repository. The next two reads still return the
            // earlier counts, 1 for the asset and 2 for the field, so the manager keeps serving
            // the lists it already built.
            await repository.InsertAsync(new AssetExtraPropertyChange(Guid.NewGuid(), assetId, "Color", options: "black"), true);
            Assert.Single(await manager.GetListAsync("Color", assetId));
            Assert.Equal(2, (await manager.GetListAsync("Color")).Count);

            // Refreshing for the asset rebuilds only that list, which now holds 2 rows. The
            // field-wide list stays at 2 until it is refreshed on its own.
            await manager.RefreshAsync("Color", assetId);
            Assert.Equal(2, (await manager.GetListAsync("Color", assetId)).Count);
            Assert.Equal(2, (await manager.GetListAsync("Color")).Count);
            // Refreshing without an asset rebuilds the field-wide list, which now counts all three
            // Color rows.
            await manager.RefreshAsync("Color");
            Assert.Equal(3, (await manager.GetListAsync("Color")).Count);
        }

        [Fact]
        public async Task Tags_are_created_under_the_current_tenant_and_counted()
        {
            var tenantId = Guid.NewGuid();
            var currentTenant = GetRequiredService<ICurrentTenant>();
            var manager = GetRequiredService<ITagManager>();
            Guid tagId;
            using (currentTenant.Change(tenantId))
            {
                // The tag is created under the switched-to tenant with a usage count of 2.
                var created = await manager.GetOrCreateAsync("pump", 2);
                Assert.Equal((tenantId, 2), (created.TenantId.Value, created.UsageCount));
                tagId = created.Id;
                // Asking again by the same name, with or without a count, returns the existing tag
                // rather than creating a second one.
                Assert.Equal(tagId, (await manager.GetOrCreateAsync("pump")).Id);
                Assert.Equal(tagId, (await manager.GetOrCreateAsync("pump", 3)).Id);
            }

            await WithScopeAsync(async sp =>
            {
                var tags = sp.GetRequiredService<ITagRepository>();
                using (currentTenant.Change(tenantId))
                {
                    // After calls that pass 2, no count and 3, the stored count is 5. The read has
                    // to run under the same tenant, or the tag is not visible.
                    Assert.Equal(5, (await tags.GetAsync(tagId)).UsageCount);
                }

                // Outside that tenant, the name lookup finds nothing.
                Assert.Null(await tags.FindByNameAsync("pump"));
                // Called from outside that tenant, GetOrCreateAsync makes a separate tag with its
                // own id.
                Assert.NotEqual(tagId, (await sp.GetRequiredService<ITagManager>().GetOrCreateAsync("pump")).Id);
            });
        }

        [Fact]
        public async Task Link_source_by_name_keeps_enabled_state_and_icon()
        {
            var source = new AssetLinkSource(Guid.NewGuid(), "erp", "erp-client", "http://erp") { Icon = "erp.png" };
            // SetIsEnabled returns the source, so the disabled source is what gets inserted. The
            // icon is set through the object initializer.
            await GetRequiredService<IAssetLinkSourceRepository>().InsertAsync(source.SetIsEnabled(false), true);
            var manager = GetRequiredService<IAssetLinkSourceManager>();

            // The lookup by name returns the stored client name, the disabled state and the icon
            // unchanged. An unknown name returns null.
            var found = await manager.FindByNameAsync("erp");
            Assert.Equal((source.Id, "erp-client", false, "erp.png"), (found.Id, found.ClientName, found.IsEnabled, found.Icon));
            Assert.Null(await manager.FindByNameAsync("unknown"));
        }

        [Fact]
        public async Task Asset_codes_run_on_from_the_asset_count()
        {
            var assets = GetRequiredService<IAssetRepository>();
            // Two existing codes, so the asset count is 2 before the generator runs.
            var first = await assets.InsertAsync(new Asset(Guid.NewGuid()).SetCode("00000001"), true);
            await assets.InsertAsync(new Asset(Guid.NewGuid()).SetCode("00000002"), true);
            var generator = GetRequiredService<IAssetCodeGenerator>();

            // With 2 assets the next code is 00000003, padded to eight digits. CreateAsync does
            // not reserve it, because CreateManyAsync starts again from 00000003 and runs on for
            // the requested count.
            Assert.Equal("00000003", await generator.CreateAsync(new Asset(Guid.NewGuid())));
            Assert.Equal(new[] { "00000003", "00000004", "00000005" }, await generator.CreateManyAsync(3));

            // After a delete the count drops, but a code still in use is not given again.
            await assets.DeleteAsync(first, true);
            // One asset remains, so the count suggests 00000002. That code still belongs to the
            // second asset, so the generator gives 00000003 again.
            Assert.Equal("00000003", await generator.CreateAsync(new Asset(Guid.NewGuid())));
            Assert.Equal(new[] { "00000003", "00000004" }, await generator.CreateManyAsync(2));
        }

        [Fact]
        public async Task Device_data_is_read_from_the_cache_by_device_and_by_asset()
        {
            var cache = GetRequiredService<IDistributedCache<DeviceData>>();
            var deviceId = Guid.NewGuid();
            var assetId = Guid.NewGuid();
            // Stored under the device id's string as the key.
            await cache.SetAsync(deviceId.ToString(), new DeviceData { DeviceId = deviceId, DeviceName = "Pump" });
            // Stored under the asset id's string, and this entry's DeviceId is a different, fresh
            // Guid. The lookup by asset therefore goes through the asset key, not through device
            // ids.
            await cache.SetAsync(assetId.ToString(), new DeviceData { DeviceId = Guid.NewGuid(), DeviceCode = "D2", AssetId = assetId });
            var provider = GetRequiredService<IDeviceDataProvider>();

            Assert.Equal("Pump", (await provider.FindAsync(deviceId)).DeviceName);
            var byAsset = await provider.FindByAssetAsync(assetId);
            Assert.Equal(("D2", assetId), (byAsset.DeviceCode, byAsset.AssetId.Value));
            // Ids with no cache entry give null from both lookups rather than an exception.
            Assert.Null(await provider.FindAsync(Guid.NewGuid()));
            Assert.Null(await provider.FindByAssetAsync(Guid.NewGuid()));
        }

        [Fact]
        public void Template_setting_is_defined_without_default()
        {
            // GetOrNull returns null for an undefined name, so the NotNull check is what proves
            // the setting is defined.
            var definition = GetRequiredService<ISettingDefinitionManager>().GetOrNull(AssetManagementSettings.CurrentExtendPropertyTemplateId);
            Assert.NotNull(definition);
            // The display name is the fixed string shown, and there is no default value.
            Assert.Equal(("扩展属性模板", null), (definition.DisplayName, definition.DefaultValue));
        }
    }
}
