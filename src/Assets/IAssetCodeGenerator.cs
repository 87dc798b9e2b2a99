/*
 * Produces asset codes either for one given asset or as a batch of count codes, with count
 * defaulting to one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产编号生成器
    /// </summary>
    public interface IAssetCodeGenerator : ITransientDependency
    {
        Task<string> CreateAsync(Asset asset);
        Task<List<string>> CreateManyAsync(int count = 1);
    }
}
