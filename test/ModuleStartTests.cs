/*
 * Feeds configuration entries through the overridden Settings, lets the module start, and checks
 * what ends up bound in ExtendPropertyDataSeederOptions and AssetAdscriptionOptions. It then
 * checks the AutoMapper map from Asset to AssetEto.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Jalrinix.AssetManagement.AssetAdscriptions.DataSeed;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Microsoft.Extensions.Options;
using Xunit;

namespace Jalrinix.AssetManagement
{
    public class ModuleStartTests : AssetManagementTestBase
    {
        /// <summary>
        /// Colon-separated keys with numeric segments become list items when bound. The first
        /// property names another entity type and an entity id; the second sets only a field name.
        /// </summary>
        protected override Dictionary<string, string> Settings => new()
        {
            ["ExtendProperties:Data:0:EntityTypeName"] = "Other.Entity",
            ["ExtendProperties:Data:0:ExtendProperties:0:EntityTypeName"] = "Other.Entity",
            ["ExtendProperties:Data:0:ExtendProperties:0:EntityId"] = "42",
            ["ExtendProperties:Data:0:ExtendProperties:0:FieldName"] = "Color",
            ["ExtendProperties:Data:0:ExtendProperties:1:FieldName"] = "Weight",
            ["AssetAdscriptions:Data:0:Key"] = "office",
            ["AssetAdscriptions:Data:0:Name"] = "Office",
            ["AssetAdscriptions:Data:0:Description"] = "Office equipment"
        };

        [Fact]
        public void Start_binds_options_and_maps_assets_to_etos()
        {
            var extendProperties = GetRequiredService<IOptions<ExtendPropertyDataSeederOptions>>().Value;
            var item = Assert.Single(extendProperties.Data);
            // The bound item carries Asset.EntityTypeName even though the configuration gave
            // "Other.Entity", so startup replaces the configured entity type.
            Assert.Equal(Asset.EntityTypeName, item.EntityTypeName);
            // Both fields survive in their configured order.
            Assert.Equal(new[] { "Color", "Weight" }, item.ExtendProperties.ConvertAll(x => x.FieldName));
            Assert.All(item.ExtendProperties, x =>
            {
                Assert.Equal(Asset.EntityTypeName, x.EntityTypeName);
                // The configured EntityId "42" is cleared, and each property takes the asset
                // entity type.
                Assert.Null(x.EntityId);
            });

            var adscription = Assert.Single(GetRequiredService<IOptions<AssetAdscriptionOptions>>().Value.Data);
            Assert.Equal(("office", "Office", "Office equipment"), (adscription.Key, adscription.Name, adscription.Description));

            // Of the many positional constructor arguments, only the code, the name, "Store A",
            // the id and the true flag read as IsCrucial are checked on the mapped object.
            var asset = new Asset(Guid.NewGuid(), null, "00000001", "TAG-1", "BAR-1", "Pump", null, AssetStatus.InUse,
                "S1", "Factory", "U1", "CN", "Supplier", "Q1", null, null, null, null, null, "Store A", "Op", "User", false, true, null);
            var eto = GetRequiredService<IMapper>().Map<AssetEto>(asset);
            Assert.Equal((asset.Id, "00000001", "Pump", "Store A", true), (eto.Id, eto.Code, eto.Name, eto.PlaceOfStorage, eto.IsCrucial));
            // The map leaves AssetAdscriptionKeys null for an asset built this way.
            Assert.Null(eto.AssetAdscriptionKeys);
        }
    }
}
