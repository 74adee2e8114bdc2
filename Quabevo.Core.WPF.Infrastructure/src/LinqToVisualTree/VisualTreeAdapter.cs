/*
 * Wraps one DependencyObject so the generic tree queries of ILinqTree can walk the WPF visual
 * tree, reading children and parent through VisualTreeHelper.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LinqToVisualTree
{
    public class VisualTreeAdapter : ILinqTree<DependencyObject>
    {
        private DependencyObject _item;

        public VisualTreeAdapter(DependencyObject item)
        {
            _item = item;
        }

        public IEnumerable<DependencyObject> Children()
        {
            // As an iterator this runs lazily, so the child count is read when enumeration starts,
            // not when Children is called.
            var childrenCount = VisualTreeHelper.GetChildrenCount(_item);
            for (var i = 0; i < childrenCount; i++)
            {
                yield return VisualTreeHelper.GetChild(_item, i);
            }
        }

        public DependencyObject Parent
        {
            get { return VisualTreeHelper.GetParent(_item); }
        }
    }
}
