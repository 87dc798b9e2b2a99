/*
 * Runs the asset module end to end in a console host. The host module binds link source seeding
 * and category options from configuration, and Main builds an ABP application on Autofac, seeds
 * data and prints what the repositories return. The steps depend on their order: seeding creates
 * the data read later, two configs are enabled before the enabled list is taken, and assets get
 * their code and extra properties before they are searched by text and tag, written to remotely
 * and read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.EntityFrameworkCore;
using Jalrinix.AssetManagement.Tags;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;
using Jalrinix.ValueTaker.RemoteValues;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Modularity;

namespace Jalrinix.AssetManagement.Example
{
    /// <summary>
    /// The host's part: loads the module, and configures link sources and categories from its own sections.
    /// </summary>
    [DependsOn(typeof(AssetManagementEntityFrameworkCoreModule))]
    public class ExampleHostModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var configuration = context.Services.GetConfiguration();
            // Each configuration section binds to its options type; a missing section leaves those
            // options at their defaults.
            Configure<AssetLinkSourceDataSeedOptions>(configuration.GetSection("AssetLinkSources"));
            Configure<AssetCategoryOptions>(configuration.GetSection("AssetCategories"));
        }
    }

    public static class Program
    {
        public static async Task Main()
        {
            using var application = await AbpApplicationFactory.CreateAsync<ExampleHostModule>(options =>
            {
                options.UseAutofac();
                // appsettings files are looked up next to the built program rather than in the
                // working directory.
                options.Configuration.BasePath = AppContext.BaseDirectory;
            });
            await application.InitializeAsync();
            using var scope = application.ServiceProvider.CreateScope();
            var services = scope.ServiceProvider;

            // Seeding runs before anything is read; the adscriptions, configs, extend properties
            // and categories below depend on it.
            await services.GetRequiredService<IDataSeeder>().SeedAsync(new DataSeedContext());
            Console.WriteLine("Adscriptions:");
            foreach (var adscription in await services.GetRequiredService<IAssetAdscriptionRepository>().GetListAllAsync())
            {
                Console.WriteLine($"  {adscription.Key} {adscription.Name}");
            }

            // Two extra property configs are enabled and named after two seeded extend properties.
            var configRepository = services.GetRequiredService<IAssetExtraPropertyConfigRepository>();
            var configs = await configRepository.GetListAllAsync();
            var extendProperties = await services.GetRequiredService<IExtendPropertyRepository>().GetListAsync();
            // Zip pairs "C1" with the first extend property and "C2" with the second and stops at
            // the shorter side; Single throws unless exactly one config has that column value.
            foreach (var (columnValue, extendProperty) in new[] { "C1", "C2" }.Zip(extendProperties))
            {
                var config = configs.Single(x => x.ColumnValue == columnValue);
                config.ColumnName = extendProperty.FieldName;
                config.Enable();
                await configRepository.UpdateAsync(config);
            }

            // At least two extend properties are needed here, since names[1] is read for each
            // asset below.
            var names = extendProperties.Take(2).Select(x => x.FieldName).ToList();
            // Read after the updates above, so both newly enabled configs are part of what Extra
            // shows.
            var enabledConfigs = await services.GetRequiredService<AssetExtraPropertyConfigs.IAssetExtraPropertyConfigManager>().GetEnabledExtendPropertyConfigurationsAsync();
            string Extra(AssetExtraProperty extraProperty) => string.Join(", ", extraProperty.ToDic(enabledConfigs).Select(x => $"{x.FieldName}={x.Value}"));
            var assetRepository = services.GetRequiredService<IAssetRepository>();
            var codeGenerator = services.GetRequiredService<IAssetCodeGenerator>();
            var extraPropertyManager = services.GetRequiredService<IAssetExtraPropertyManager>();
            var assets = new List<Asset>();
            foreach (var (name, power, batch) in new[] { ("离心水泵", "15kW", "B-2026-01"), ("激光打印机", "0.8kW", "B-2026-07") })
            {
                var asset = new Asset(Guid.NewGuid()) { Name = name, PlaceOfStorage = "一号库房" };
                // The code is set before the insert so the stored row already carries it; the
                // extra property row is created afterwards, keyed by the inserted asset's id.
                asset.SetCode(await codeGenerator.CreateAsync(asset));
                assets.Add(await assetRepository.InsertAsync(asset));
                var extraProperty = await extraPropertyManager.CreateAsync(asset.Id, new List<ExtendPropertyDescriptor>
                {
                    new() { FieldName = names[0], Value = power },
                    new() { FieldName = names[1], Value = batch }
                });
                Console.WriteLine($"Created asset {asset.Code} {asset.Name}: {Extra(extraProperty)}");
            }

            var tag = await services.GetRequiredService<ITagManager>().GetOrCreateAsync("重点设备", 1);
            // Adding the tag changes the asset in memory only; UpdateAsync stores the new link.
            assets[0].AddTag(tag.Id);
            await assetRepository.UpdateAsync(assets[0]);

            void PrintList(string title, List<AssetWithDetail> list)
            {
                Console.WriteLine(title);
                foreach (var item in list)
                {
                    // Tag names are available because the asset repository's WithDetailsAsync
                    // includes each tag link's Tag.
                    var tags = string.Join(",", item.Asset.Tags.Select(x => x.Tag.Name));
                    Console.WriteLine($"  {item.Asset.Code} {item.Asset.Name} [{tags}] {Extra(item.ExtraProperty)}");
                }
            }

            PrintList("Assets with text \"水泵\":", await assetRepository.GetListWithDetailAsync(filter: "水泵"));
            PrintList("Assets tagged \"重点设备\":", await assetRepository.GetListWithDetailAsync(tags: new List<string> { "重点设备" }));

            // The doubled braces in the interpolated string give literal braces, forming a JSON
            // key that names the asset and the field; the stored value is then read back through
            // the extra property manager.
            await services.GetRequiredService<IValueWriter>().WriteAsync($"{{\"assetId\":\"{assets[1].Id}\",\"fieldName\":\"{names[0]}\"}}", "1.2kW");
            var stored = (await extraPropertyManager.GetAsync(assets[1].Id)).ToDic(enabledConfigs).Find(names[0]);
            Console.WriteLine($"Remote value written to {assets[1].Code}: {stored.FieldName}={stored.Value}");

            Console.WriteLine("Categories:");
            // Details load each category's adscription; the tree is then built in memory from this
            // one list.
            var categories = await services.GetRequiredService<IAssetCategoryRepository>().GetListAsync(includeDetails: true);
            void PrintCategories(Guid? parentId, string indent)
            {
                // Roots are the categories with no parent; each level is sorted by CategoryCode
                // and indented two spaces more than its parent.
                foreach (var category in categories.Where(x => x.ParentId == parentId).OrderBy(x => x.CategoryCode))
                {
                    Console.WriteLine($"{indent}{category.CategoryCode} {category.DisplayName} ({category.Adscription?.Name})");
                    PrintCategories(category.Id, indent + "  ");
                }
            }

            PrintCategories(null, "  ");
            await application.ShutdownAsync();
        }
    }
}
