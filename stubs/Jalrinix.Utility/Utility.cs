// Stand-in for the sibling library Jalrinix.Utility (not served by NuGet).
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace Jalrinix.Utility.Sort
{
    public interface IHasSort
    {
        int Sort { get; }
    }
}

namespace Jalrinix.Utility.Linqs
{
    /// <summary>One condition on a member, such as Field "Name", Operator "==", Value "Pump".</summary>
    public class DynamicCondition
    {
        public string Field { get; set; }

        public string Operator { get; set; }

        public string Value { get; set; }
    }

    public static class DynamicConditionExtensions
    {
        /// <summary>Every condition must hold; each is applied through System.Linq.Dynamic.Core.</summary>
        public static IQueryable<T> Where<T>(this IQueryable<T> query, IEnumerable<DynamicCondition> conditions)
        {
            foreach (var condition in conditions ?? Enumerable.Empty<DynamicCondition>())
            {
                query = query.Where($"{condition.Field} {condition.Operator} @0", condition.Value);
            }

            return query;
        }
    }
}
