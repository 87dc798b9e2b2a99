/*
 * Domain service registered as transient that implements IAssetModelManager; its own code is only
 * an empty constructor.
 */
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.AssetModels
{
    public class AssetModelManager : DomainService, IAssetModelManager, ITransientDependency
    {
#pragma warning disable 1591 // Compiler warning (level 4) CS1591: Missing XML comment for publicly visible type or member  

        public AssetModelManager()
        {

        }
    }
}
