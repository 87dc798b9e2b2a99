/*
 * Registers the setting named by AssetManagementSettings.CurrentExtendPropertyTemplateId; the
 * second argument is the default value of the SettingDefinition.
 */
using Volo.Abp.Reflection;
using Volo.Abp.Settings;

namespace Jalrinix.AssetManagement.Settings
{
    public class AssetManagementSettingDefinitionProvider : SettingDefinitionProvider
    {
        public override void Define(ISettingDefinitionContext context)
        {
            context.Add(
               new SettingDefinition(
                    AssetManagementSettings.CurrentExtendPropertyTemplateId,
                    "扩展属性模板"
                )
            );
        }
    }
}
