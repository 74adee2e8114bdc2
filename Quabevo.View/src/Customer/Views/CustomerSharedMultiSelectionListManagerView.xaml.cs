/*
 * Code-behind for a WPF view that loads its XAML layout and, whenever a grid column's display
 * index changes, passes that grid to a shared helper to save the column order.
 */
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;

namespace Quabevo.View.Customer.Views
{
    /// <summary>
    /// CustomerSharedMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerSharedMultiSelectionListManagerView
    {
        public CustomerSharedMultiSelectionListManagerView()
        {
            InitializeComponent();
        }

        private void CustomerMultiSelectionListManagerDataGrid_ColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            var datagrid = sender as Microsoft.Windows.Controls.DataGrid;
            // Stops quietly when the sender is not a toolkit DataGrid, so the helper only ever
            // receives a grid.
            if (datagrid == null) return;

            DataGridColumnHelper.SaveIndexConfig(datagrid);
        }
    }
}
