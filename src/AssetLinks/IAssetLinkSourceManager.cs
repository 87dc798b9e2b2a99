/*
 * Transiently registered domain service contract that looks up an asset link source by name.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.AssetLinks;

public interface IAssetLinkSourceManager : IDomainService,ITransientDependency
{
    Task<AssetLinkSource> FindByNameAsync(string name);
}
