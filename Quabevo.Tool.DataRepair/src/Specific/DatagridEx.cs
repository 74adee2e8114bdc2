/*
 * Attached property that scrolls a DataGrid to its selected item whenever the attached value
 * changes to something non-null.
 */
using Microsoft.Windows.Controls;
using System.Windows;

namespace Quabevo.Tool.DataRepair.Specific
{
    public class DatagridEx
    {
        public static readonly DependencyProperty ScrollToViewProperty = DependencyProperty.RegisterAttached("ScrollToView", typeof(object), typeof(DatagridEx), new PropertyMetadata(null, OnScrollToView));
        public static object GetScrollToView(DependencyObject obj)
        {
            return obj.GetValue(ScrollToViewProperty);
        }
        public static void SetScrollToView(DependencyObject obj, object value)
        {
            obj.SetValue(ScrollToViewProperty, value);
        }
        /// <summary>
        /// WPF calls this only when the value actually changes, so setting the same object again
        /// does not scroll a second time.
        /// </summary>
        static void OnScrollToView(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DataGrid)) return;
            DataGrid _dataGrid = (DataGrid)d;
            if (_dataGrid.SelectedItem == null || e.NewValue == null) return;
            // The scroll is queued until layout updates, and SelectedItem is checked again because
            // the selection may be cleared before the queued action runs.
            _dataGrid.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                _dataGrid.UpdateLayout();
                if (_dataGrid.SelectedItem != null)
                {
                    _dataGrid.ScrollIntoView(_dataGrid.SelectedItem, null);
                }
            }));
        }
    }
}
