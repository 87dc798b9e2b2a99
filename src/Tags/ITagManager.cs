/*
 * Transient tag domain service contract whose GetOrCreateAsync takes a tag name and a usageCount
 * that defaults to 0.
 */
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Tags;

public interface ITagManager : IDomainService, ITransientDependency
{
    Task<Tag> GetOrCreateAsync(string name,int usageCount = 0);
}
