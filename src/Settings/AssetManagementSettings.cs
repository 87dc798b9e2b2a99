/*
 * Setting name constants, where the template id key concatenates to
 * AssetManagement.CurrentExtendPropertyTemplateId.
 */
namespace Jalrinix.AssetManagement.Settings;

public static class AssetManagementSettings
{
    public const string GroupName = "AssetManagement";
    public const string CurrentExtendPropertyTemplateId = GroupName + ".CurrentExtendPropertyTemplateId";
}
