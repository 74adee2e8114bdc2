/*
 * Code-behind for a sale-order multi-selection list view whose menu lets the user show or hide
 * four optional grid columns. When the menu grid loads, the checkboxes are filled from the
 * columns' visibility. Saving copies the checkbox states back onto the columns, passes the grid to
 * DataGridColumnHelper and toggles the menu through its storyboards. Moving a column passes the
 * grid to the same helper's index-saving method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Helpers;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// SaleOrderBillMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderBillMultiSelectionListManagerView
    {
        public SaleOrderBillMultiSelectionListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks a storyboard from the menu grid's current Visibility: Visible starts the hide
        /// storyboard, and Collapsed or Hidden starts the display one. Both are looked up by
        /// resource key on every call, and a missing key gives null, so nothing animates.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideStoryborad
                = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayStoryborad
                    = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideStoryborad != null)
                    hideStoryborad.Begin();
            }
            else
            {
                if (displayStoryborad != null)
                    displayStoryborad.Begin();
            }
        }

        /// <summary>
        /// A column is Visible only when its checkbox is exactly true, so an unchecked or null
        /// checkbox collapses it. The last step is the same toggle as the menu button, so it hides
        /// the menu only if the menu is Visible at that moment.
        /// </summary>
        private void SaveColumnConfig()
        {
            //1）列是否显示
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            CustomerContacterNameColumn.Visibility = CustomerContacterNameCheckBox.IsChecked == true
                                                         ? Visibility.Visible
                                                         : Visibility.Collapsed;
            CustomerTelNoColumn.Visibility = CustomerTelNoCheckBox.IsChecked == true
                                                 ? Visibility.Visible
                                                 : Visibility.Collapsed;

            //2）保存配置
            DataGridColumnHelper.SaveVisilibityConfig(SaleOrderBillMultiSelectionListManagerDataGrid);

            //3）关闭配置菜单
            HideOrDisplayColumnConfig();
        }

        #region 页面框架事件处理

        //配置菜单页面加载
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The checkboxes are filled from the columns only when the menu grid is not Visible as
            // it loads. If it loads already Visible, they keep their values.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
                return;

            ProjectNameCheckBox.IsChecked = ProjectNameColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            CustomerContacterNameCheckBox.IsChecked = CustomerContacterNameColumn.Visibility == Visibility.Visible;
            CustomerTelNoCheckBox.IsChecked = CustomerTelNoColumn.Visibility == Visibility.Visible;
        }

        //显示/关闭列配置菜单
        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            HideOrDisplayColumnConfig();
        }

        //保存列配置
        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            SaveColumnConfig();
        }

        //重置列配置
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // Clearing all four makes the save below collapse every optional column. For example,
            // a grid showing Remarks and CustomerTelNo ends up showing neither.
            ProjectNameCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            CustomerContacterNameCheckBox.IsChecked = false;
            CustomerTelNoCheckBox.IsChecked = false;

            //保存配置
            SaveColumnConfig();
        }

        #endregion 页面框架事件处理

        /// <summary>
        /// 列的位置改变后保存 DisplayIndex
        /// </summary>
        private void SaleOrderBillMultiSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // The grid comes from sender, not the named field, and a sender of any other type is
            // ignored.
            var currDataGrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (currDataGrid == null) return;

            DataGridColumnHelper.SaveIndexConfig(currDataGrid);
        }
    }
}
