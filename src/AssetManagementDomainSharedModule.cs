/*
 * Declares an ABP module with no dependencies, options or services of its own.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.AssetManagement
{
    public class AssetManagementDomainSharedModule : AbpModule
    {
    }
}
