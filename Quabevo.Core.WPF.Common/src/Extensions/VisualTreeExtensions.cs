namespace Quabevo.Core.WPF.Common.Extensions
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Searches up and down the element tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, found through the visual parents (the logical parent
        /// where an element has no visual one); null if there is none.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// The nearest ancestor of type T through the logical parents only; null if there is none.
        /// </summary>
        public static T FindAncestorByLogicalTree<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = LogicalTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// The first visual descendant of type T, searched depth first; null if there is none.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject
        {
            return FindVisualChild<T>(element, (string)null);
        }

        /// <summary>
        /// The first visual descendant of type T whose Name is name (any name when name is null),
        /// searched depth first; null if there is none.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject element, string name) where T : DependencyObject
        {
            if (element == null || !(element is Visual || element is System.Windows.Media.Media3D.Visual3D)) return null;
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var typed = child as T;
                if (typed != null && (name == null || (child is FrameworkElement && ((FrameworkElement)child).Name == name)))
                    return typed;
                var found = FindVisualChild<T>(child, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// The first visual descendant named name; null if there is none.
        /// </summary>
        public static FrameworkElement FindVisualChild(this DependencyObject element, string name)
        {
            return FindVisualChild<FrameworkElement>(element, name ?? string.Empty);
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null) return parent;
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
