// Stand-in for the sibling module Jalrinix.Abp.Trees (not served by NuGet).
using System.Collections.Generic;
using Volo.Abp.Modularity;

namespace Jalrinix.Abp.Trees
{
    public class AbpTreesDomainModule : AbpModule
    {
    }

    /// <summary>A tree node: Code is a dot-separated path such as "001.002".</summary>
    public interface ITree<TEntity>
    {
        string Code { get; }

        ICollection<TEntity> Children { get; set; }
    }
}
