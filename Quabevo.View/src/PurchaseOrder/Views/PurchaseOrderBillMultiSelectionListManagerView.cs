/*
 * Lets the user pick which optional columns of the purchase order bill data grid are shown, using
 * a panel of check boxes. When the panel loads while not visible, its check boxes are filled from
 * the current column visibility. Save or reset copies the check boxes back onto the columns,
 * stores visibility through DataGridColumnHelper and toggles the panel by storyboard. Column order
 * is stored through the same helper whenever a column's display index changes.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Microsoft.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views {
    public partial class PurchaseOrderBillMultiSelectionListManagerView {
        public PurchaseOrderBillMultiSelectionListManagerView() {
            InitializeComponent();
        }

        /// <summary>
        /// The panel's current visibility picks the storyboard: a visible panel starts the hide
        /// storyboard, and any other state starts the display one. Both are looked up with
        /// TryFindResource, so a missing or non-Storyboard resource just leaves the panel as it is.
        /// </summary>
        private void HideOrDisplayColumnConfig() {
            var hideStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible) {
                if (hideStoryboard != null) {
                    hideStoryboard.Begin();
                }
            } else {
                if (displayStoryboard != null) {
                    displayStoryboard.Begin();
                }
            }
        }

        private void SaveColumnConfig() {
            PayAmountColumn.Visibility = PayAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            InvoiceAmountColumn.Visibility = InvoiceAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            DeliveryFormatAddressColumn.Visibility = DeliveryFormatAddressCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierContacterNameColumn.Visibility = SupplierContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierTelNoColumn.Visibility = SupplierTelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // The three property-value columns need a checked box that is also visible; a hidden
            // check box collapses its column even when checked, e.g. IsChecked true with the box
            // Collapsed gives a Collapsed column.
            PropValue1Column.Visibility = PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible
                ? Visibility.Visible
                : Visibility.Collapsed;
            PropValue2Column.Visibility = PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible
                ? Visibility.Visible
                : Visibility.Collapsed;
            PropValue3Column.Visibility = PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible
                ? Visibility.Visible
                : Visibility.Collapsed;
            // Visibility is stored only after every column is assigned, so the helper sees the
            // final state; the toggle then starts the hide storyboard if the panel is open.
            DataGridColumnHelper.SaveVisilibityConfig(PurchaseOrderBillSingleSelectionListManagerDataGrid);
            HideOrDisplayColumnConfig();
        }


        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e) {
            // Refreshing is skipped while the panel is visible, so unsaved check box changes are
            // not overwritten.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible) {
                return;
            }
            PayAmountCheckBox.IsChecked = PayAmountColumn.Visibility == Visibility.Visible;
            InvoiceAmountCheckBox.IsChecked = InvoiceAmountColumn.Visibility == Visibility.Visible;
            ProjectNameCheckBox.IsChecked = ProjectNameColumn.Visibility == Visibility.Visible;
            DeliveryFormatAddressCheckBox.IsChecked = DeliveryFormatAddressColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            SupplierContacterNameCheckBox.IsChecked = SupplierContacterNameColumn.Visibility == Visibility.Visible;
            SupplierTelNoCheckBox.IsChecked = SupplierTelNoColumn.Visibility == Visibility.Visible;
            PropValue1CheckBox.IsChecked = PropValue1Column.Visibility == Visibility.Visible;
            PropValue2CheckBox.IsChecked = PropValue2Column.Visibility == Visibility.Visible;
            PropValue3CheckBox.IsChecked = PropValue3Column.Visibility == Visibility.Visible;
        }

        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            HideOrDisplayColumnConfig();
        }

        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            SaveColumnConfig();
        }


        /// <summary>
        /// Unchecking every box and then saving collapses all ten configurable columns, stores that
        /// state and toggles the panel.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            PayAmountCheckBox.IsChecked = false;
            InvoiceAmountCheckBox.IsChecked = false;
            ProjectNameCheckBox.IsChecked = false;
            DeliveryFormatAddressCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            SupplierContacterNameCheckBox.IsChecked = false;
            SupplierTelNoCheckBox.IsChecked = false;
            PropValue1CheckBox.IsChecked = false;
            PropValue2CheckBox.IsChecked = false;
            PropValue3CheckBox.IsChecked = false;
            SaveColumnConfig();
        }

        private void PurchaseOrderBillSingleSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e) {
            // The column order is stored only when the sender is a DataGrid; any other sender is
            // ignored.
            var dg = sender as DataGrid;
            if (dg == null) {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(dg);
        }
    }
}
