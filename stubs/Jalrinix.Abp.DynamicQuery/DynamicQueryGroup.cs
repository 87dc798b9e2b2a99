// Stand-in for the sibling library Jalrinix.Abp.DynamicQuery (not served by NuGet).
using System.Collections.Generic;
using Jalrinix.Utility.Linqs;

namespace Jalrinix.Abp.DynamicQuery.Filters
{
    /// <summary>Conditions that must all hold, applied like the asset list's dynamic conditions.</summary>
    public class DynamicQueryGroup
    {
        public List<DynamicCondition> Conditions { get; set; } = new();
    }
}
