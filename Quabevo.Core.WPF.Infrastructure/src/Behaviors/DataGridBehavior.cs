/*
 * Lets a DataGrid show a context menu when the right mouse button is released inside one of its
 * rows, and lets it select the row under the right button when that button is pressed. Both
 * handlers are wired when the attached DataGridRowContextMenu value is set. The press handler,
 * added to every row as it loads, sets the grid's SelectedIndex first, so the later release opens
 * the menu with the clicked row already selected. The separate Handled attached value, read from
 * the grid, decides whether the release event stops bubbling after the menu opens.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public static class DataGridBehavior
    {
        public static readonly DependencyProperty DataGridRowContextMenuProperty
            = DependencyProperty.RegisterAttached("DataGridRowContextMenu", typeof (ContextMenu),
                typeof (DataGridBehavior), new UIPropertyMetadata(null, (s, e) =>
                {
                    var grid = s as DataGrid;
                    var cm = e.NewValue as ContextMenu;
                    // Nothing is wired unless the target is a DataGrid and the new value is a
                    // ContextMenu, so setting null attaches no handlers.
                    if (grid == null || cm == null) return;
                    grid.MouseRightButtonUp += (sender, arg) =>
                    {
                        var dep = arg.OriginalSource as DependencyObject;
                    
                        // A release on a header or on empty grid space has no DataGridRow
                        // ancestor, so no menu opens there.
                        var row = dep.FindAncestor<DataGridRow>();
                        if (row == null) return;
                        var selector = sender as UIElement;
                        // The menu is placed against the grid (the sender), not against the row
                        // that was clicked.
                        cm.PlacementTarget = selector;
                        cm.IsOpen = true;
                        // Handled defaults to false, which lets the release event keep routing
                        // after the menu opens.
                        arg.Handled = GetHandled(selector);
                    };
                    // LoadingRow is raised for each row container as it is prepared, so rows
                    // created later also get the press handler.
                    grid.LoadingRow += (d, ee) =>
                    {
                        ee.Row.MouseRightButtonDown+= (ss, eee) =>
                        {
                            eee.Handled = true;
                            // The row's own GetIndex becomes the grid selection; for example,
                            // pressing on the third row sets SelectedIndex to 2.
                            grid.SelectedIndex = ss.SaftyGetProperty<int, DataGridRow>(dgRow =>
                            {
                                dgRow.Focus();
                                return dgRow.GetIndex();
                            });
                        };
                        
                    };
                    grid.Unloaded += (sender, arg) =>
                    {
                        // This drops the menu's reference to the grid when the grid unloads.
                        cm.PlacementTarget = null;
                    };
                }));

        public static readonly DependencyProperty HandledProperty
            = DependencyProperty.RegisterAttached("Handled", typeof (bool),
                typeof (DataGridBehavior), new UIPropertyMetadata(false));

        public static ContextMenu GetDataGridRowContextMenu(DependencyObject obj)
        {
            return (ContextMenu)obj.GetValue(DataGridRowContextMenuProperty);
        }

        public static void SetDataGridRowContextMenu(DependencyObject obj, ContextMenu value)
        {
            obj.SetValue(DataGridRowContextMenuProperty, value);
        }

        public static bool GetHandled(DependencyObject obj)
        {
            return (bool)obj.GetValue(HandledProperty);
        }

        public static void SetHandled(DependencyObject obj, bool value)
        {
            obj.SetValue(HandledProperty, value);
        }
    }
}
