/*
 * Restores saved DataGrid column widths. Setting the CanSaveRowHeaderWidth attached property to
 * true on a DataGrid adds a Loaded handler. That handler reads the dictionary from
 * DataGridColumnHelper.GetColWidthDictionary and applies each entry whose key names this grid. A
 * key is the grid name, then '+', then the column name, and the column is found with FindName, so
 * it needs an x:Name the grid can resolve. Nothing happens until the grid raises Loaded, and the
 * widths are applied again on each later Loaded.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Microsoft.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// 设置表格列宽度的行为
    /// </summary>
    public class AdjustDataGridRowHeaderWidthBehavior
    {
        /// <summary>
        /// Attached bool, default false. All the work happens in the change callback, so only a
        /// switch to true has any effect.
        /// </summary>
        public static readonly DependencyProperty CanSaveRowHeaderWidthProperty =
            DependencyProperty.RegisterAttached("CanSaveRowHeaderWidth", typeof(bool), typeof(DataGrid), new UIPropertyMetadata(false, IsCanSaveRowHeaderWidthChanged));

        public static bool GetCanSaveRowHeaderWidth(DependencyObject obj)
        {
            return (bool)obj.GetValue(CanSaveRowHeaderWidthProperty);
        }

        public static void SetCanSaveRowHeaderWidth(DependencyObject obj, bool value)
        {
            obj.SetValue(CanSaveRowHeaderWidthProperty, value);
        }

        /// <summary>
        /// 根据字典设置DataGrid中列的宽度
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsCanSaveRowHeaderWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as DataGrid;
            // The current value is read back; a change to false returns here without adding a
            // handler.
            if (grid == null || !GetCanSaveRowHeaderWidth(grid))
                return;
            grid.Loaded += (sender, e1) =>
                               {
                                   var colWidthDict = DataGridColumnHelper.GetColWidthDictionary();
                                   var keyValuePairs = colWidthDict;
                                   if (keyValuePairs == null)
                                       return;
                                   foreach (var item in keyValuePairs)
                                   {
                                       // Example: on a grid named OrderGrid, the key
                                       // "OrderGrid+colPrice" splits into ["OrderGrid",
                                       // "colPrice"]. A key without '+' gives one part and is
                                       // skipped, and any parts after the second are ignored.
                                       var strInfo = !string.IsNullOrEmpty(item.Key) ? item.Key.Split('+') : null;
                                       if (strInfo == null || strInfo.Length <= 1 || strInfo[0] !=
                                                               grid.Name) continue;
                                       //设置字典中存储的列宽度
                                       var dataGridColumn = grid.FindName(strInfo[1]) as DataGridColumn;
                                       // An entry is skipped silently if the name cannot be found
                                       // or does not resolve to a DataGridColumn.
                                       if (dataGridColumn != null)
                                           dataGridColumn.Width = item.Value;
                                   }
                               };
        }
    }
}
