/*
 * Filters assets by link sources. For each listed id, the asset must have an AssetLinkSources
 * entry with that id. When Linked is set, the asset must also have (true) or lack (false) an
 * AssetLinks entry with that SourceId. The conditions for all ids are joined with AND, and a null
 * or empty list matches every asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Volo.Abp;
using Volo.Abp.Specifications;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetExtraPropertyLinkedSpecification : Specification<Asset>
    {

        public List<Guid> LinkSourceIds { get; set; }

        /// <summary>
        /// When null, only the link-source condition is applied and link state is ignored.
        /// </summary>
        public bool? Linked { get; set; }
        public AssetExtraPropertyLinkedSpecification(List<Guid> linkSourceIds, bool? linked = null)
        {
            LinkSourceIds = linkSourceIds;
            Linked = linked;
        }
        public override Expression<Func<Asset, bool>> ToExpression()
        {
            if (LinkSourceIds.IsNullOrEmpty())
            {
                return o => true;
            }

            Expression<Func<Asset, bool>> andExpression = null;
            foreach (var source in LinkSourceIds)
            {
                if (andExpression == null)
                {
                    andExpression = LinkFilter(source);
                }
                else
                {
                    // The new condition goes on the left of the AND. The order of the operands
                    // does not change which assets match.
                    andExpression = PredicateBuilder.And(LinkFilter(source), andExpression);
                }
            }
            return andExpression;
        }
        private Expression<Func<Asset, bool>> LinkedFilter(Guid linkSourceId)
        {
            return o => o.AssetLinks.Any(x => x.SourceId == linkSourceId);
        }
        private Expression<Func<Asset, bool>> UnLinkedFilter(Guid linkSourceId)
        {
            // All with != is also true when the asset has no links at all.
            return o => o.AssetLinks.All(x => x.SourceId != linkSourceId);
        }

        private Expression<Func<Asset, bool>> LinkFilter(Guid linkSourceId)
        {
            Expression<Func<Asset, bool>> expression = o => o.AssetLinkSources.Any(x => x.AssetLinkSourceId == linkSourceId);
            if (Linked != null)
            {
                // With Linked false and id X, an asset matches only if it has link source X and no
                // link whose SourceId is X.
                expression = PredicateBuilder.And(Linked.Value ? LinkedFilter(linkSourceId) : UnLinkedFilter(linkSourceId), expression);
            }
            return expression;
        }

    }
}
