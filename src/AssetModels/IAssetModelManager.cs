/*
 * Declares an empty interface that only inherits ABP's IDomainService marker and adds no members.
 */
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.AssetModels
{
    public interface IAssetModelManager : IDomainService
    {
    }
}
