/*
 * Restores saved visibility of DataGrid columns. Turning on the IsHideColumnEnabled attached
 * property adds a Loaded handler that reads DataGridColumnHelper.GetColVisibilityDictionary and
 * shows or collapses each column whose key names this grid. Keys use the same form as the width
 * and order behaviors, grid name then '+' then column name, and columns are found with FindName.
 * The dictionary is read again each time the grid raises Loaded.
 */
using System.Windows;
using System.Windows.Interactivity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Microsoft.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// 设置表格列是否显示的行为
    /// </summary>
    public class HideDataGridColumnBehavior
    {
        public static readonly DependencyProperty IsHideColumnEnabledProperty =
  DependencyProperty.RegisterAttached("IsHideColumnEnabled", typeof(bool), typeof(DataGrid), new UIPropertyMetadata(false, IsHideColumnEnabledChanged));

        public static bool GetIsHideColumnEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsHideColumnEnabledProperty);
        }

        public static void SetIsHideColumnEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsHideColumnEnabledProperty, value);
        }

        /// <summary>
        /// 根据字典设置DataGrid中列是否显示
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsHideColumnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as DataGrid;
            // Setting the property to false returns here, so no handler is added.
            if (grid == null || !GetIsHideColumnEnabled(grid))
                return;
            grid.Loaded += (sender, e1) =>
            {
                var colVisibilityDictionary = DataGridColumnHelper.GetColVisibilityDictionary();
                if (colVisibilityDictionary == null)
                    return;
                foreach (var item in colVisibilityDictionary)
                {
                    var strInfo = !string.IsNullOrEmpty(item.Key) ? item.Key.Split('+') : null;
                    // Example: on a grid named OrderGrid, the key "OrderGrid+colNote" selects
                    // colNote, while "OtherGrid+colNote" and a key without '+' are skipped.
                    if (strInfo == null || strInfo.Length <= 1 || strInfo[0] != grid.Name) continue;
                    var column = grid.FindName(strInfo[1]) as DataGridColumn;
                    if (column != null)
                    {
                        // A stored true shows the column and false collapses it.
                        column.Visibility = item.Value ? Visibility.Visible : Visibility.Collapsed;
                        // A column whose Header the IsNullOrEmpty extension reports as empty is
                        // collapsed whatever the stored value says. Only columns that have a
                        // dictionary entry reach this check.
                        if (column.Header.IsNullOrEmpty()) column.Visibility = Visibility.Collapsed;
                    }
                }
            };
        }
    }
}
