/*
 * Code-behind for a product list view that lets the user choose which data grid columns are shown.
 * A column-config panel holds one checkbox per optional column. When the panel loads while not
 * visible, each checkbox is set from its column's current visibility. Saving goes the other way:
 * it applies each checkbox to its column, passes the grid to DataGridColumnHelper, then toggles
 * the panel. Reordering columns passes the grid's column order to the same helper, and the
 * search-more button expands the search panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// NormalProductListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class NormalProductListManagerView
    {
        public NormalProductListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only starts a storyboard and never sets the panel's Visibility itself. The storyboard is
        /// picked by the panel's current state: Visible plays the hide storyboard, anything else
        /// plays the display one. If the matching resource is missing or is not a Storyboard, the
        /// call does nothing.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideColumnConfigGridStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayColumnConfigGridStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideColumnConfigGridStoryboard != null)
                {
                    hideColumnConfigGridStoryboard.Begin();
                }
            }
            else
            {
                if (displayColumnConfigGridStoryboard != null)
                {
                    displayColumnConfigGridStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// Checkbox-to-column mapping; it must stay the reverse of the one in
        /// ColumnConfigMenuGrid_OnLoaded, or opening the panel will show boxes that don't match the
        /// grid.
        /// </summary>
        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so an indeterminate (null) box counts as unchecked.
            // For example, null becomes false, so the column is Collapsed.
            DescItemColumn.Visibility = DescItemCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            AvailableSupplierCountColumn.Visibility = AvailableSupplierCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            NowQuantityColumn.Visibility = NowQuantityCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            LowerQuantityColumn.Visibility = LowerQuantityCheckBox.IsChecked ?? false?Visibility.Visible:Visibility.Collapsed;
            UpperQuantityColumn.Visibility = UpperQuantityCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            ProBarcodeColumn.Visibility = ProBarcodeCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            OrderPriceColumn.Visibility = OrderPriceCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            SalePriceColumn.Visibility = SalePriceCheckBox.IsChecked ?? false ? Visibility.Visible : Visibility.Collapsed;
            ShowAssociatedProdColumn.Visibility = ShowAssociatedProdColumnCheckBox.IsChecked ?? false
                ? Visibility.Visible
                : Visibility.Collapsed;
            ShowAndHiddenProdColumn.Visibility = ShowAndHiddenProdColumnCheckBox.IsChecked ?? false
                ? Visibility.Visible
                : Visibility.Collapsed;

            // Runs after every column has its new Visibility, so the helper receives the updated
            // state.
            DataGridColumnHelper.SaveVisilibityConfig(NormalProductListManagerDataGrid);


            // Toggles rather than just hides. If the panel is Visible at this point, the hide
            // storyboard plays.
            HideOrDisplayColumnConfig();
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Checkbox states are only synced from the columns while the panel is not Visible.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            DescItemCheckBox.IsChecked = DescItemColumn.Visibility == Visibility.Visible;
            AvailableSupplierCheckBox.IsChecked = AvailableSupplierCountColumn.Visibility == Visibility.Visible;
            NowQuantityCheckBox.IsChecked = NowQuantityColumn.Visibility == Visibility.Visible;
            LowerQuantityCheckBox.IsChecked = LowerQuantityColumn.Visibility == Visibility.Visible;
            UpperQuantityCheckBox.IsChecked = UpperQuantityColumn.Visibility == Visibility.Visible;
            ProBarcodeCheckBox.IsChecked = ProBarcodeColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            OrderPriceCheckBox.IsChecked = OrderPriceColumn.Visibility == Visibility.Visible;
            SalePriceCheckBox.IsChecked = SalePriceColumn.Visibility == Visibility.Visible;
            ShowAssociatedProdColumnCheckBox.IsChecked = ShowAssociatedProdColumn.Visibility == Visibility.Visible;
            ShowAndHiddenProdColumnCheckBox.IsChecked = ShowAndHiddenProdColumn.Visibility == Visibility.Visible;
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
        /// Default layout: seven columns on and four off. SaveColumnConfig then applies these
        /// states and also toggles the panel.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            DescItemCheckBox.IsChecked = true;
            NowQuantityCheckBox.IsChecked = true;
            AvailableSupplierCheckBox.IsChecked = true;
            OrderPriceCheckBox.IsChecked = true;
            SalePriceCheckBox.IsChecked = true;
            ShowAssociatedProdColumnCheckBox.IsChecked = true;
            ShowAndHiddenProdColumnCheckBox.IsChecked = true;

            ProBarcodeCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            LowerQuantityCheckBox.IsChecked = false;
            UpperQuantityCheckBox.IsChecked = false;

            SaveColumnConfig();
        }

        private void NormalProductListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // Only the Microsoft.Windows.Controls DataGrid is handled. Any other sender returns
            // without saving the order.
            var datagrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (datagrid == null)
            {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(datagrid);
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // Looks up the element named "SearchPanel" inside SearchControl's visual tree. If it
            // is absent or is not a FlowWrapPanel, nothing expands.
            var flowWrapPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            if (flowWrapPanel == null)
            {
                return;
            }


            SearchPanelAnimation.Expand(flowWrapPanel);
        }
    }
}
