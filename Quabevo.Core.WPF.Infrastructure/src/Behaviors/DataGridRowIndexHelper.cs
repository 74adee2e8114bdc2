/*
 * Writes a 1-based row number into a TextBlock that sits inside a DataGrid row. The grid and the
 * row are found by walking up the visual tree. The number is written only when UpdateRowIndex
 * changes, not again later.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Windows.Controls;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class DataGridRowIndexHelper
    {
        public static readonly DependencyProperty UpdateRowIndexProperty =
            DependencyProperty.RegisterAttached("UpdateRowIndex", typeof(bool), typeof(DataGridRowIndexHelper), new UIPropertyMetadata(false, OnGerUpdateRowIndexPropertyChanged));

        public static bool GetUpdateRowIndex(DependencyObject obj)
        {
            return (bool)obj.GetValue(UpdateRowIndexProperty);
        }

        public static void SetUpdateRowIndex(DependencyObject obj, bool value)
        {
            obj.SetValue(UpdateRowIndexProperty, value);
        }

        private static void OnGerUpdateRowIndexPropertyChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            // If d is not a TextBlock, txtBlock is null, both lookups return null, and nothing is
            // written.
            var txtBlock = d as TextBlock;
            var dataGrid = FindAncestorByType<Microsoft.Windows.Controls.DataGrid>(txtBlock);
            var row = FindAncestorByType<Microsoft.Windows.Controls.DataGridRow>(txtBlock);

            if (row != null && dataGrid != null)
            {
                // A container index of 0 displays "1". If the row is not this grid's container,
                // IndexFromContainer returns -1, which displays "0".
                txtBlock.Text = (dataGrid.ItemContainerGenerator.IndexFromContainer(row) + 1).ToString();
            }
        }

        /// <summary>
        /// The search includes depObj itself and recurses through visual parents. It returns null
        /// once GetParent reaches the root.
        /// </summary>
        public static T FindAncestorByType<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null) return default(T);
            if (depObj is T) return (T)depObj;

            var parentDep = VisualTreeHelper.GetParent(depObj);

            var parent = FindAncestorByType<T>(parentDep);
            return parent;
        }
    }
}
