/*
 * Restores a saved display order for DataGrid columns. When the IsChangeColumnIndexEnabled
 * attached property becomes true, a Loaded handler is added that walks
 * DataGridColumnHelper.GetColIndexDictionary and sets DisplayIndex on each column it can resolve.
 * Keys are matched as in the width and visibility behaviors: the part before '+' must equal
 * grid.Name, and the part after it is looked up with FindName. The order of the dictionary entries
 * matters, because setting one column's DisplayIndex makes the DataGrid renumber the other
 * columns.
 */
using System.Windows;
using System.Windows.Interactivity;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Microsoft.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// 设置DataGrid列顺序的行为
    /// </summary>
    public class ChangeDataGridColumnIndexBehavior
    {
        public static readonly DependencyProperty IsChangeColumnIndexEnabledProperty =
  DependencyProperty.RegisterAttached("IsChangeColumnIndexEnabled", typeof(bool), typeof(DataGrid), new UIPropertyMetadata(false, IsChangeColumnIndexEnabledChanged));

        public static bool GetIsChangeColumnIndexEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsChangeColumnIndexEnabledProperty);
        }

        public static void SetIsChangeColumnIndexEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsChangeColumnIndexEnabledProperty, value);
        }

        /// <summary>
        /// 根据字典设置DataGrid列顺序
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsChangeColumnIndexEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as DataGrid;
            // Setting the property to false returns here, so no handler is added.
            if (grid == null || !GetIsChangeColumnIndexEnabled(grid))
                return;
            // The stored order is reapplied each time the grid raises Loaded, not only the first
            // time.
            grid.Loaded += (sender, e1) =>
                               {
                                   var colIndexDictionary = DataGridColumnHelper.GetColIndexDictionary();
                                   var keyValuePairs = colIndexDictionary;
                                   if (keyValuePairs == null)
                                       return;
                                   foreach (var item in keyValuePairs)
                                   {
                                       var strInfo = !string.IsNullOrEmpty(item.Key) ? item.Key.Split('+') : null;
                                       // Example: on a grid named OrderGrid, the key
                                       // "OrderGrid+colDate" targets colDate, while
                                       // "OtherGrid+colDate" or "OrderGrid" alone is skipped.
                                       if (strInfo == null || strInfo.Length <= 1 || strInfo[0] != grid.Name) continue;
                                       var dataGridColumn = grid.FindName(strInfo[1]) as DataGridColumn;
                                       if (dataGridColumn == null)
                                           continue;
                                       // Clamps the stored index to the range 0 to Columns.Count -
                                       // 1, so an index saved when the grid had a different number
                                       // of columns still gives a valid position. With 5 columns,
                                       // -2 becomes 0, 7 becomes 4, and 3 stays 3.
                                       if (item.Value < 0)
                                           dataGridColumn.DisplayIndex = 0;
                                       else if (item.Value >= grid.Columns.Count)
                                           dataGridColumn.DisplayIndex = grid.Columns.Count - 1;
                                       else
                                           dataGridColumn.DisplayIndex = item.Value;
                                   }
                               };
        }
    }
}
