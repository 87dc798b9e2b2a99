/*
 * Builds a predicate that keeps assets carrying at least one of the given tag names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Volo.Abp.Specifications;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 按资产的标签过滤
    /// </summary>

    public class AssetTagFilterSpecification : Specification<Asset>
    {
        public AssetTagFilterSpecification(List<string> tags)
        {
            Tags = tags;
        }

        /// <summary>
        /// 要筛选的标签名称
        /// </summary>
        public List<string> Tags { get; set; }

        public override Expression<Func<Asset, bool>> ToExpression()
        {
            // A null or empty list matches every asset.
            if (Tags.IsNullOrEmpty())
            {
                return o => true;
            }

            Expression<Func<Asset, bool>> expression = null;

            foreach (var tag in Tags)
            {
                // One predicate per tag, joined with Or: for ["a","b"], an asset passes if any of
                // its tags is named "a" or "b". Each lambda captures its own foreach variable, so
                // each keeps its own name.
                Expression<Func<Asset, bool>> tagExpression = o => o.Tags.Select(x => x.Tag.Name).Contains(tag);
                expression = expression != null ? expression.Or(tagExpression) : tagExpression;
            }
            
            return expression;
        }
    }
}
