/*
 * Code-behind for a sale-order single-selection list view whose menu lets the user show or hide
 * four optional grid columns. The checkboxes mirror the columns when the menu grid loads. Saving
 * writes the checkbox states onto the columns, passes the grid to DataGridColumnHelper and toggles
 * the menu through its storyboards. Reordering a column passes the grid to the helper's
 * index-saving method. A separate handler finds a named panel inside the search control and
 * expands it with an animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// SaleOrderBillSingleSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderBillSingleSelectionListManagerView
    {
        public SaleOrderBillSingleSelectionListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses the hide storyboard when the menu grid is Visible and the display storyboard for
        /// Collapsed or Hidden. Both are resolved by resource key on every call, and a key that is
        /// not found yields null, so the call has no effect.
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
        /// Only a checkbox that is exactly true keeps its column Visible, so false and
        /// indeterminate (null) both collapse it. Because the final step toggles rather than hides,
        /// it closes the menu only when the menu is Visible at the time of saving.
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
            DataGridColumnHelper.SaveVisilibityConfig(SaleOrderBillSingleSelectionListManagerDataGrid);

            //3）关闭配置菜单
            HideOrDisplayColumnConfig();
        }

        #region 页面框架事件处理

        //配置菜单页面加载
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skips the sync when the menu grid is already Visible as it loads, so the checkboxes
            // are copied from the columns only for a menu that loads hidden.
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
            // Clearing every box means the save below collapses all four optional columns,
            // whichever of them were showing before.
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
        private void SaleOrderBillSingleSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // Takes the grid from sender rather than the named field, and any sender that is not
            // this DataGrid type is ignored.
            var currDataGrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (currDataGrid == null) return;

            DataGridColumnHelper.SaveIndexConfig(currDataGrid);
        }

        /// <summary>
        /// 弹开其他查询条件。
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            //FlowWrapPanel
            var SearchPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            // GetVisualChildByName searches SearchControl's visual tree for an element named
            // SearchPanel. If none is found, or it is not a FlowWrapPanel, the as-cast gives null
            // and the handler returns without expanding anything.
            if(SearchPanel == null)
                return;
            
            SearchPanelAnimation.Expand(SearchPanel);
        }
    }
}
