/*
 * Code-behind for a multi-selection customer list that keeps the user's column order. Whenever a
 * data grid column is moved, the grid's column indexes are saved through DataGridColumnHelper.
 */
namespace Quabevo.View.Customer.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.WPF.Infrastructure.Helpers;
    using Microsoft.Windows.Controls;
    using DataGrid = Microsoft.Windows.Controls.DataGrid;
    using DataGridColumnEventArgs = Microsoft.Windows.Controls.DataGridColumnEventArgs;

    /// <summary>
    /// CustomerMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerMultiSelectionListManagerView : UserControl
    {
        public CustomerMultiSelectionListManagerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 保存Index配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomerMultiSelectionListManagerDataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // The using aliases bind DataGrid to the Microsoft.Windows.Controls type, so this
            // match succeeds only for that grid; any other sender saves nothing.
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
    }
}
