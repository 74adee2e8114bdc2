/*
 * Links two TreeViewEx trees. When an item is activated in the tree that carries
 * ClearSelectTreeViewEx, the tree it points to gets its SelectItemBySelectMark set to an empty
 * string. That clears the status of that tree's marked items to None. A private IsHooked flag
 * stored on the source tree makes sure the activation handler is attached only once.
 */
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class GroupSingleSelectBehavior
    {
        public static readonly DependencyProperty ClearSelectTreeViewExProperty =
            DependencyProperty.RegisterAttached("ClearSelectTreeViewEx", typeof(TreeViewEx), typeof(GroupSingleSelectBehavior),
            new UIPropertyMetadata(null, OnClearSelectTreeViewExChanged));

        private static readonly DependencyProperty IsHookedProperty =
            DependencyProperty.RegisterAttached("IsHooked", typeof(bool), typeof(GroupSingleSelectBehavior),
            new UIPropertyMetadata(false));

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
        /// single handler is added on the first change and is never removed.
        /// </summary>
        static void OnClearSelectTreeViewExChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeViewEx tree = d as TreeViewEx;
            // On later changes of the property the handler already exists, so nothing more is
            // attached. The flag is set before subscribing.
            if ((bool)tree.GetValue(IsHookedProperty))
                return;
            tree.SetValue(IsHookedProperty, true);
            tree.ItemActivedChanged += (param0, param1) =>
            {
                // The target is read when the event fires, not when the handler was added.
                // Retargeting the property or setting it to null therefore takes effect without
                // rehooking.
                TreeViewEx target = GetClearSelectTreeViewEx(tree);
                if (target != null)
                    target.SelectItemBySelectMark = string.Empty;
            };
        }
    }
}
