/*
 * Checks the tree helpers on a small node type that implements ITree<Node> and IHasSort with
 * dot-separated codes: collecting ancestor codes for one node and for a set of nodes, and sorting
 * children by Sort at every depth.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrinix.Abp.Trees;
using Jalrinix.AssetManagement.AssetCategories;
using Jalrinix.Utility.Sort;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>The tree helpers on a small tree type.</summary>
    public class TreeExtensionsTests
    {
        private class Node : ITree<Node>, IHasSort
        {
            public Node(string code, int sort = 0, params Node[] children)
            {
                Code = code;
                Sort = sort;
                // Children are copied into a list so the helpers can reorder them.
                Children = children.ToList();
            }

            public string Code { get; }

            public int Sort { get; }

            public ICollection<Node> Children { get; set; }
        }

        [Fact]
        public void Parent_codes_are_the_dot_prefixes_without_duplicates()
        {
            var nodes = new[] { new Node("001.002.003"), new Node("001.004"), new Node("005") };
            // Each node gives its own code followed by shorter prefixes; "001" is shared by two
            // nodes but appears once, where it is first reached.
            Assert.Equal(new[] { "001.002.003", "001.002", "001", "001.004", "005" }, nodes.GetParentsCodeList());
            Assert.Equal(new[] { "001.002.003", "001.002", "001" }, nodes[0].GetParentsCode());
        }

        [Fact]
        public void SortTree_orders_children_at_every_level()
        {
            // Children sit out of Sort order at two levels, so the nested assertion shows the sort
            // recurses.
            var root = new Node("001", 0,
                new Node("001.003", 3),
                new Node("001.001", 1, new Node("001.001.002", 2), new Node("001.001.001", 1)),
                new Node("001.002", 2));
            root.SortTree();
            Assert.Equal(new[] { "001.001", "001.002", "001.003" }, root.Children.Select(x => x.Code));
            Assert.Equal(new[] { "001.001.001", "001.001.002" }, root.Children.First().Children.Select(x => x.Code));
        }
    }
}
