/*
 * Manages which columns the bill list grid shows, remembers the column order, and expands the
 * search panel. The column configuration menu is shown or hidden by storyboards looked up from
 * resources, and when it loads hidden its checkboxes are filled from the current column
 * visibility. Saving, from the save button or after a reset, copies each checkbox onto its column,
 * passes the grid to DataGridColumnHelper to store visibility, then toggles the menu again.
 * Reordering a column passes the grid to DataGridColumnHelper to store the order at once.
 */
using Quabevo.Core.Infrastructure.Helpers;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;
using System.Windows.Controls.Primitives;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// OutWarehouseBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class OutWarehouseBillListManagerView
    {
        public OutWarehouseBillListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles the menu by its current Visibility. A visible grid starts the hide storyboard,
        /// and Hidden or Collapsed starts the show storyboard. If the needed resource is missing,
        /// nothing happens.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var ShowStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideStoryboard != null)
                {
                    hideStoryboard.Begin();
                }
            }
            else
            {
                if (ShowStoryboard != null)
                {
                    ShowStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// 列显示项配置
        /// </summary>
        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so only true shows a column. False and an
            // indeterminate null both collapse it; for example, a null StoreNameCheckBox collapses
            // StoreNameColumn.
            StoreNameColumn.Visibility = StoreNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierContacterNameColumn.Visibility = SupplierContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            AggregateAmountColumn.Visibility = AggregateAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierContacterPhoneColumn.Visibility = SupplierContacterPhoneCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            OurFormatContacterNameColumn.Visibility = OurFormatContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // Runs only after all seven columns have been set, so the stored state matches what
            // the checkboxes chose.
            DataGridColumnHelper.SaveVisilibityConfig(OutWarehouseBillListManagerDataGrid);
            // Toggles the menu again, which starts the hide storyboard when the menu is visible.
            HideOrDisplayColumnConfig();
        }

        #region 表格

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // A menu that is already visible on load keeps its checkbox states; only a hidden one
            // is refreshed from the columns.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            // Each checkbox is checked only when its column is Visible, so both Collapsed and
            // Hidden columns read as unchecked.
            StoreNameCheckBox.IsChecked = StoreNameColumn.Visibility == Visibility.Visible;
            SupplierContacterNameCheckBox.IsChecked = SupplierContacterNameColumn.Visibility == Visibility.Visible;
            AggregateAmountCheckBox.IsChecked = AggregateAmountColumn.Visibility == Visibility.Visible;
            ProjectNameCheckBox.IsChecked = ProjectNameColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            SupplierContacterPhoneCheckBox.IsChecked = SupplierContacterPhoneColumn.Visibility == Visibility.Visible;
            OurFormatContacterNameCheckBox.IsChecked = OurFormatContacterNameColumn.Visibility == Visibility.Visible;
        }

        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            HideOrDisplayColumnConfig();
        }

        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            SaveColumnConfig();

        }
        /// <summary>
        /// Defaults: SupplierContacterName and AggregateAmount are shown, and the other five
        /// columns are hidden.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            //初始化设置
            SupplierContacterNameCheckBox.IsChecked = true;
            AggregateAmountCheckBox.IsChecked = true;
            StoreNameCheckBox.IsChecked = false;
            ProjectNameCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            SupplierContacterPhoneCheckBox.IsChecked = false;
            OurFormatContacterNameCheckBox.IsChecked = false;

            // Applies and stores the defaults through the same path as the save button, so a reset
            // also toggles the menu.
            SaveColumnConfig();

        }

        /// <summary>
        /// Runs whenever a column's display index changes, and stores the order immediately rather
        /// than waiting for the save button.
        /// </summary>
        private void OutWarehouseBillListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // Only a toolkit DataGrid sender is handled; any other sender stores nothing.
            var dataGrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // Searches SearchControl's visual tree for an element named SearchPanel. If it is not
            // found or is not a FlowWrapPanel, the panel is left as it is.
            var target = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            if (target == null)
            {
                return;
            }

            SearchPanelAnimation.Expand(target);
        }
        #endregion
    }
}
