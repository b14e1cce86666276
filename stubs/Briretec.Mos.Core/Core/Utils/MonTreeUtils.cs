// Stand-in for the maker's core library: walking trees given by parent and child functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Tree walks for any tree shape: the caller says how to reach a parent, the children or a child by path.
    /// </summary>
    public static class MonTreeUtils
    {
        /// <summary>
        /// The first item, starting with <paramref name="item"/> itself and going up through
        /// <paramref name="getParent"/>, that satisfies <paramref name="predicate"/>; default if none.
        /// </summary>
        public static T FindParent<T>(T item, Func<T, T> getParent, Func<T, bool> predicate) where T : class
        {
            for (var current = item; current != null; current = getParent(current))
            {
                if (predicate(current))
                    return current;
            }
            return null;
        }

        /// <summary>
        /// The path from the root down to <paramref name="item"/> (the item is the last element), each element
        /// mapped by <paramref name="select"/>. The walk up stops at the first item for which
        /// <paramref name="isRoot"/> is true; that root is part of the path unless it is null.
        /// </summary>
        public static TResult[] GetTreeItemPath<T, TResult>(T item, Func<T, T> getParent, Func<T, bool> isRoot, Func<T, TResult> select)
        {
            var path = new List<TResult>();
            var current = item;
            while (true)
            {
                if (isRoot(current))
                {
                    if (current != null) path.Add(select(current));
                    break;
                }
                if (current == null) break;
                path.Add(select(current));
                current = getParent(current);
            }
            path.Reverse();
            return path.ToArray();
        }

        /// <summary>
        /// Follows <paramref name="points"/> from <paramref name="result"/> downwards: <paramref name="selector"/>
        /// answers, for a point and a node, the child of the node that matches the point, or null. Answers the node of the last point,
        /// or null when a point is not found.
        /// </summary>
        public static TNode FindTreeItemByPath<TPoint, TNode>(IEnumerable<TPoint> points, TNode result, Func<TPoint, TNode, TNode> selector)
            where TNode : class
        {
            var current = result;
            foreach (var point in points)
            {
                current = selector(point, current);
                if (current == null) return null;
            }
            return current;
        }

        /// <summary>
        /// Calls <paramref name="action"/> on <paramref name="subject"/> and then on every descendant, depth first
        /// (a node before its children, children in the order <paramref name="getChildren"/> gives them).
        /// </summary>
        public static void DepthFirstAction<T>(this T subject, Func<T, IEnumerable<T>> getChildren, Action<T> action)
        {
            var stack = new Stack<T>();
            stack.Push(subject);
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                action(node);
                foreach (var child in (getChildren(node) ?? Enumerable.Empty<T>()).Reverse())
                    stack.Push(child);
            }
        }
    }
}
