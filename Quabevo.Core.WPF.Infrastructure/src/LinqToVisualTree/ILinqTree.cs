using System.Collections.Generic;

namespace LinqToVisualTree
{
    /// <summary>
    /// A node of a tree that can be walked: its direct children and its parent.
    /// </summary>
    public interface ILinqTree<T>
    {
        IEnumerable<T> Children();

        T Parent { get; }
    }
}
