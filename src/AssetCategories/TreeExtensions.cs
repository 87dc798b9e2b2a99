/*
 * Helpers for trees whose node codes are dot-separated paths. Two methods expand codes into the
 * code itself plus every ancestor prefix. Two SortTree overloads reorder child lists by Sort,
 * going down through all levels and replacing each Children list in place.
 */
using System;
using System.Collections.Generic;
using Volo.Abp;
using Volo.Abp.Collections;
using System.Collections;
using System.Linq;
using Jalrinix.Utility.Sort;

namespace Jalrinix.AssetManagement.AssetCategories
{
    public static class TreeExtensions
    {
        /// <summary>
        /// Collects each node's code and all its ancestor codes, then removes duplicates while
        /// keeping first-seen order; for nodes "1.2" and "1.3" the result is "1.2", "1", "1.3".
        /// </summary>
        public static List<string> GetParentsCodeList<TEntity>(this IEnumerable<TEntity> nodes)
            where TEntity : class, Abp.Trees.ITree<TEntity>
        {
            var result = new List<string>();
            foreach (var node in nodes)
            {
                var code = node.Code;
                result.Add(code);
                while (code.Contains('.'))
                {
                    // These two lines cut the code at its last dot: "1.2.3" gives "1.2.", then
                    // "1.2"; the loop ends once no dot is left, so the top-level code is the last
                    // one added.
                    var indexStr = code.Substring(0, code.LastIndexOf(".") + 1);
                    code = indexStr.Substring(0, indexStr.Length - 1);
                    result.Add(code);
                }

            }
            return result.Distinct().ToList();
        }
        /// <summary>
        /// 获取获取指定树的父节点的代码列表
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="node"></param>
        /// <returns></returns>
        public static List<string> GetParentsCode<TEntity>(this TEntity node)
            where TEntity : class, Abp.Trees.ITree<TEntity>
        {
            var result = new List<string>();
            var code = node.Code;
            result.Add(code);
            while (code.Contains('.'))
            {
                var indexStr = code.Substring(0, code.LastIndexOf(".") + 1);
                code = indexStr.Substring(0, indexStr.Length - 1);
                result.Add(code);
            }

            return result.Distinct().ToList();
        }
        /// <summary>
        /// 排序当前树
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="tree"></param>
        public static void SortTree<TEntity>(this TEntity tree)
        where TEntity : class, Abp.Trees.ITree<TEntity>, IHasSort
        {
            if (tree == null)
            {
                return;
            }

            // Only the children are reordered; the node itself keeps its place, since no sibling
            // list is available here.
            if (!tree.Children.IsNullOrEmpty())
            {
                tree.Children = tree.Children.SortTree().ToList();
            }
        }

        /// <summary>
        /// 排序指定的树
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="tree"></param>
        public static IEnumerable<TEntity> SortTree<TEntity>(this IEnumerable<TEntity> tree)
        where TEntity : class, Abp.Trees.ITree<TEntity>, IHasSort
        {
            // OrderBy is deferred and stable, so equal Sort values keep their input order. The
            // foreach below enumerates it once so that each level's children are sorted first, and
            // the returned sequence sorts again whenever the caller enumerates it.
            var sortList = tree.OrderBy(x => x.Sort);
            foreach (var item in sortList)
            {
                if (!item.Children.IsNullOrEmpty())
                {
                    item.Children = item.Children.SortTree().ToList();
                }

            }
            return sortList;

        }
    }
}
