/*
 * Code-behind for a product data grid with a column-configuration panel of checkboxes, one per
 * optional column. A button toggles the panel with storyboards looked up as resources. When the
 * panel loads while hidden, the checkboxes are filled from the current column visibility. Saving
 * goes the other way: checkbox states become column visibility, the result is persisted through
 * DataGridColumnHelper, and the panel is toggled again. Reset checks a fixed default set and then
 * saves it. Separately, moving a column persists the grid's new column order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProductSingleSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSingleSelectionListManagerView : UserControl
    {
        public ProductSingleSelectionListManagerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs the hide storyboard when the config grid is visible and the display storyboard
        /// otherwise, so each call flips the panel from its current state. If a key is not found,
        /// or its resource is not a Storyboard, the variable is null and that branch does nothing.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            Storyboard hideColumnConfigGridStoryboard =
               this.TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            Storyboard displayColumnConfigGridStoryboard =
                this.TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideColumnConfigGridStoryboard!=null)
                hideColumnConfigGridStoryboard.Begin();
            }
            else
            {
                if (displayColumnConfigGridStoryboard!=null)
                displayColumnConfigGridStoryboard.Begin();
            }
        }

        /// <summary>
        /// Copies each checkbox into its column's Visibility, persists all visibilities in one call
        /// once every column is set, then toggles the panel through HideOrDisplayColumnConfig.
        /// </summary>
        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so comparing it with true treats an indeterminate or
            // null box as unchecked and collapses the column.
            DescItemColumn.Visibility = DescItemCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            NowQuantityColumn.Visibility = NowQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            LowerQuantityColumn.Visibility = LowerQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            UpperQuantityColumn.Visibility = UpperQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProBarcodeColumn.Visibility = ProBarcodeCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true
                                           ? Visibility.Visible
                                           : Visibility.Collapsed;

            // The five property columns also need their checkbox to be visible. For example, a
            // PropValue3CheckBox that is checked but Collapsed still leaves PropValue3Column
            // collapsed.
            PropValue1Column.Visibility = (PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible)
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            PropValue2Column.Visibility = (PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible)
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            PropValue3Column.Visibility = (PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible)
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            PropValue4Column.Visibility = (PropValue4CheckBox.IsChecked == true && PropValue4CheckBox.Visibility == Visibility.Visible)
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            PropValue5Column.Visibility = (PropValue5CheckBox.IsChecked == true && PropValue5CheckBox.Visibility == Visibility.Visible)
                                              ? Visibility.Visible
                                              : Visibility.Collapsed;
            OrderPriceColumn.Visibility = OrderPriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SalePriceColumn.Visibility = SalePriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // Called only after every assignment above, so the stored config holds the complete
            // new set of visibilities rather than a partial one.
            DataGridColumnHelper.SaveVisilibityConfig(ProductSingleSelectionListManagerDataGrid);

            HideOrDisplayColumnConfig();
        }

        /// <summary>
        /// Fills the checkboxes from the current column visibility so the panel opens showing the
        /// grid as it stands. It returns without syncing if the panel is already visible when it
        /// loads.
        /// </summary>
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            DescItemCheckBox.IsChecked = DescItemColumn.Visibility == Visibility.Visible;
            NowQuantityCheckBox.IsChecked = NowQuantityColumn.Visibility == Visibility.Visible;
            LowerQuantityCheckBox.IsChecked = LowerQuantityColumn.Visibility == Visibility.Visible;
            UpperQuantityCheckBox.IsChecked = UpperQuantityColumn.Visibility == Visibility.Visible;
            ProBarcodeCheckBox.IsChecked = ProBarcodeColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            PropValue1CheckBox.IsChecked = PropValue1Column.Visibility == Visibility.Visible;
            PropValue2CheckBox.IsChecked = PropValue2Column.Visibility == Visibility.Visible;
            PropValue3CheckBox.IsChecked = PropValue3Column.Visibility == Visibility.Visible;
            PropValue4CheckBox.IsChecked = PropValue4Column.Visibility == Visibility.Visible;
            PropValue5CheckBox.IsChecked = PropValue5Column.Visibility == Visibility.Visible;
            OrderPriceCheckBox.IsChecked = OrderPriceColumn.Visibility == Visibility.Visible;
            SalePriceCheckBox.IsChecked = SalePriceColumn.Visibility == Visibility.Visible;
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
        /// Restores the default set: description, current quantity, order price and sale price are
        /// checked, and the other nine boxes are unchecked.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            DescItemCheckBox.IsChecked = true;
            NowQuantityCheckBox.IsChecked = true;
            OrderPriceCheckBox.IsChecked = true;
            SalePriceCheckBox.IsChecked = true;
            ProBarcodeCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            LowerQuantityCheckBox.IsChecked = false;
            UpperQuantityCheckBox.IsChecked = false;
            PropValue1CheckBox.IsChecked = false;
            PropValue2CheckBox.IsChecked = false;
            PropValue3CheckBox.IsChecked = false;
            PropValue4CheckBox.IsChecked = false;
            PropValue5CheckBox.IsChecked = false;
            // SaveColumnConfig then applies the defaults to the columns, stores them and toggles
            // the panel, so a reset takes effect without a separate save click.
            SaveColumnConfig();
        }

        /// <summary>
        /// Stores the new column order whenever a column is moved. A sender that is not a DataGrid
        /// is ignored, and the grid that raised the event is the one whose order is saved.
        /// </summary>
        private void ProductSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            var dataGrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
    }
}
