/*
 * Holds the module's table prefix and schema, which can be changed at runtime, plus fixed names
 * for its connection string and entity history selector.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.AssetManagement
{
    public static class AssetManagementDbProperties
    {
        public static string DbTablePrefix { get; set; } = "Jalrizo";

        public static string DbSchema { get; set; } = null;

        public const string ConnectionStringName = "AssetManagement";

        public const string EntityHistorySelectorName = "AssetManagementEntityHistorySelector";
    }
}
