/*
 * Attached property on a TreeView holding a ToggleButton that clears the selection. Selecting any
 * item unchecks the button, and clicking the button deselects the current item and leaves the
 * button checked. When the tree is bound to data, the click handler first finds the TreeViewItem
 * container of the selected data item before it can deselect it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class UnSelectedAllTreeViewBehavior
    {
        #region Register Attach Property

        public static readonly DependencyProperty UnSelectedTreeViewToggleButtonProperty =
            DependencyProperty.RegisterAttached(
                "UnSelectedTreeViewToggleButton",
                typeof(ToggleButton),
                typeof(UnSelectedAllTreeViewBehavior),
                new UIPropertyMetadata(
                    null,
                    UnSelectedTreeViewToggleButtonPropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static ToggleButton GetUnSelectedTreeViewToggleButton(DependencyObject obj)
        {
            return (ToggleButton)obj.GetValue(UnSelectedTreeViewToggleButtonProperty);
        }

        public static void SetUnSelectedTreeViewToggleButton(DependencyObject obj, ToggleButton value)
        {
            obj.SetValue(UnSelectedTreeViewToggleButtonProperty, value);
        }

        private static void UnSelectedTreeViewToggleButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The condition is true for any non-null value, and both handlers capture the button
            // and tree of this call.
            if (e.NewValue != null || e.NewValue is ToggleButton)
            {
                var clearAllBtn = e.NewValue as ToggleButton;
                var treeViewGroup = d as TreeView;

                treeViewGroup.SelectedItemChanged += (_, __) => { clearAllBtn.IsChecked = false; };

                clearAllBtn.Click += (_, __) =>
                {
                    var selectedItem = treeViewGroup.SelectedItem;
                    // In a data-bound tree SelectedItem is the data object and not a container, so
                    // this cast gives null and the search below runs.
                    var selectedTreeViewItem = selectedItem as TreeViewItem;

                    if (selectedTreeViewItem == null)
                    {
                        foreach (var item in treeViewGroup.Items)
                        {
                            var treeViewRootItem = treeViewGroup.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                            // Checks whether the selected item is a direct child of this root.
                            selectedTreeViewItem = treeViewRootItem.ItemContainerGenerator.ContainerFromItem(selectedItem) as TreeViewItem;

                            if (selectedTreeViewItem != null) break;

                            // Only the first child container of each root is searched, because the
                            // loop always breaks after one pass. With roots A and B, an item under
                            // B's first child is found, but an item under B's second child or
                            // deeper is not. In that case nothing is deselected, yet the button is
                            // still checked.
                            foreach (var innerItem in treeViewRootItem.Items)
                            {
                                var tr = treeViewRootItem.ItemContainerGenerator.ContainerFromItem(innerItem) as TreeViewItem;
                                if (tr == null) break;
                                selectedTreeViewItem = tr.ItemContainerGenerator.ContainerFromItem(selectedItem) as TreeViewItem;
                                break;
                            }

                            if (selectedTreeViewItem != null) break;
                        }
                    }

                    if (selectedTreeViewItem != null)
                    {
                        // Deselecting raises SelectedItemChanged, whose handler unchecks the
                        // button.
                        selectedTreeViewItem.IsSelected = false;
                    }

                    // Because this runs after that handler, the button ends checked after a click.
                    clearAllBtn.IsChecked = true;
                };
            }
        }

        #endregion Attach Property Member
    }
}
