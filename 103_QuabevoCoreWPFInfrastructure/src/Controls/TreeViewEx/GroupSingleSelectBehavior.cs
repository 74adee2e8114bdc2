using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    /// <summary>
    /// When the attached tree raises item activation, the mark selection on the tree named by the
    /// property is cleared.
    /// </summary>
    public class GroupSingleSelectBehavior
    {
        public static readonly DependencyProperty ClearSelectTreeViewExProperty =
            DependencyProperty.RegisterAttached("ClearSelectTreeViewEx", typeof(TreeViewEx), typeof(GroupSingleSelectBehavior),
            new UIPropertyMetadata(null, OnClearSelectTreeViewExChanged));

        public static TreeViewEx GetClearSelectTreeViewEx(DependencyObject obj)
        {
            return (TreeViewEx)obj.GetValue(ClearSelectTreeViewExProperty);
        }

        public static void SetClearSelectTreeViewEx(DependencyObject obj, TreeViewEx value)
        {
            obj.SetValue(ClearSelectTreeViewExProperty, value);
        }

        /// <summary>
        /// The property must be set on a TreeViewEx; on any other element the cast yields null. A
        /// handler is added on every change and is never removed.
        /// </summary>
        static void OnClearSelectTreeViewExChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeViewEx tree = d as TreeViewEx;
            tree.ItemActivedChanged += (param0, param1) =>
            {
                // Setting the mark to the empty string puts every marked item back to None through
                // the coerce callback.
                GetClearSelectTreeViewEx(tree).SelectItemBySelectMark = string.Empty;
            };
        }
    }
}
