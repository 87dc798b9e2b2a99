/*
 * Puts an asset under a tenant and two column configs for that tenant. It then writes through the
 * IValueWriter the container resolves, which is ExtendPropertyValueWriter, and reads the asset's
 * extra-property row back in a new scope. The keys are JSON objects that name an asset id and a
 * field name.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.RemoteValues;
using Jalrinix.ValueTaker.RemoteValues;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>Remote values written into the configured column of an asset's extra property.</summary>
    public class RemoteValueWriterTests : AssetManagementTestBase
    {
        [Fact]
        public async Task Writes_the_configured_column_under_the_assets_tenant()
        {
            var tenantId = Guid.NewGuid();
            var assetId = Guid.NewGuid();
            await GetRequiredService<IAssetRepository>().InsertAsync(new Asset(assetId) { TenantId = tenantId }, true);
            var configs = GetRequiredService<IAssetExtraPropertyConfigRepository>();
            await configs.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C3", "Pressure", true, tenantId), true);
            // The config field name is "a2temp", while the write below uses "2temp". The test
            // still expects that value in column C4.
            await configs.InsertAsync(new AssetExtraPropertyConfig(Guid.NewGuid(), "C4", "a2temp", true, tenantId), true);

            var writer = GetRequiredService<IValueWriter>();
            Assert.IsType<ExtendPropertyValueWriter>(writer);
            // "Pressure" maps to column C3, so "7.5" is expected in C3.
            await writer.WriteAsync($"{{\"assetId\": \"{assetId}\", \"fieldName\": \"Pressure\"}}", "7.5");
            await writer.WriteAsync($"{{\"assetId\": \"{assetId}\", \"fieldName\": \"2temp\"}}", "21");
            // A key that is not JSON must not throw. Nothing is checked for it afterwards.
            await writer.WriteAsync("not json", "1");
            var unknown = Guid.NewGuid();
            // An asset id that does not exist leaves no extra-property row; the null check below
            // asserts this.
            await writer.WriteAsync($"{{\"assetId\": \"{unknown}\", \"fieldName\": \"Pressure\"}}", "1");

            await WithScopeAsync(async sp =>
            {
                var extraProperties = sp.GetRequiredService<IAssetExtraPropertyRepository>();
                var stored = await extraProperties.FindByAssetAsync(assetId);
                Assert.Equal(("7.5", "21"), (stored.C3, stored.C4));
                Assert.Null(await extraProperties.FindByAssetAsync(unknown));
            });
        }
    }
}
