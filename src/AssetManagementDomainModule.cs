/*
 * Registers the asset domain module's configuration with the host. ConfigureServices binds two
 * option classes to configuration sections, adds a validated AutoMapper profile, publishes Asset
 * changes as distributed events carrying AssetEto, and records entity history for Asset and
 * AssetExtraProperty. PostConfigureServices then rewrites the bound extend-property seed data so
 * every entry targets the Asset entity type, whatever the configuration supplied.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Auditing;
using Volo.Abp.AutoMapper;
using Volo.Abp.Domain;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.Modularity;
using Volo.Abp.Specifications;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AttachmentManagement;
using Jalrinix.Abp.Trees;
using Volo.Abp.SettingManagement;
using Jalrinix.ValueTaker;
using Jalrinix.ExtendPropertyManagement;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetAdscriptions.DataSeed;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;

namespace Jalrinix.AssetManagement
{
    [DependsOn(
        typeof(AbpSpecificationsModule),
        typeof(AbpDddDomainModule),
        typeof(AbpAutoMapperModule),
        typeof(AssetManagementDomainSharedModule),
        typeof(AttachmentManagementDomainModule),
        typeof(AbpTreesDomainModule),
        typeof(AbpSettingManagementDomainModule),
        typeof(ValueTakerDomainModule),
        typeof(ExtendPropertyManagementDomainModule)
    )]
    public class AssetManagementDomainModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            IConfiguration configuration = context.Services.GetConfiguration();

            // Values come from the "ExtendProperties" section and are adjusted afterwards in
            // PostConfigureServices.
            Configure<ExtendPropertyDataSeederOptions>(configuration.GetSection("ExtendProperties"));

            Configure<AssetAdscriptionOptions>(configuration.GetSection("AssetAdscriptions"));

            Configure<AbpAutoMapperOptions>(options =>
            {
                // With validate set to true, the profile's mappings are checked for configuration
                // errors, so a mismatch surfaces at startup rather than when mapping.
                options.AddProfile<AssetManagementDomainAutoMapperProfile>(validate: true);
            });

            Configure<AbpDistributedEntityEventOptions>(options =>
            {
                // Asset creates, updates and deletes are published on the distributed event bus,
                // with AssetEto from the mapping below as the payload.
                options.AutoEventSelectors.Add<Asset>();

                options.EtoMappings.Add<Asset, AssetEto>();
            });
            
            Configure<AbpAuditingOptions>(options =>
            {
                // Only these two types have their property changes recorded, under the selector
                // name kept in AssetManagementDbProperties.
                options.EntityHistorySelectors.Add(
                    new NamedTypeSelector(
                        AssetManagementDbProperties.EntityHistorySelectorName,
                        type =>
                            type == typeof(Asset)
                            || type == typeof(AssetExtraProperty)
                    )
                );
            });
        }

        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            // Post-configuration runs after every Configure call, so these values override the
            // bound section; EntityId is cleared so seeded properties are not tied to one entity.
            PostConfigure<ExtendPropertyDataSeederOptions>(options =>
            {
                options.Data.ForEach(x =>
                {
                    x.EntityTypeName = Asset.EntityTypeName;
                    x.ExtendProperties.ForEach(y =>
                    {
                        y.EntityTypeName = Asset.EntityTypeName;
                        y.EntityId = null;
                    });
                });
            });
        }
    }
}
