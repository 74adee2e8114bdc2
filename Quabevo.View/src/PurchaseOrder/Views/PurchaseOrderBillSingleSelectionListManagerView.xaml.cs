/*
 * Code-behind for a purchase order list that lets the user choose which optional grid columns are
 * shown, through a checkbox menu panel, and that saves column visibility and order through
 * DataGridColumnHelper. When the menu grid loads, its checkboxes are filled from the current
 * column states. Saving copies the checkboxes back onto the columns, stores the result, then
 * toggles the menu. Reset unchecks everything and saves. A separate handler expands the search
 * panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;

namespace Quabevo.View.PurchaseOrder.Views
{
    public partial class PurchaseOrderBillSingleSelectionListManagerView : UserControl
    {
        public PurchaseOrderBillSingleSelectionListManagerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Picks the storyboard from the menu grid's current Visibility: when it is Visible the
        /// hide resource starts, otherwise the display resource starts. This method never sets
        /// Visibility itself, and if a resource is not found nothing happens.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideStoryboard != null)
                    hideStoryboard.Begin();
            }
            else
            {
                if (displayStoryboard != null)
                    displayStoryboard.Begin();
            }
        }
        /// <summary>
        /// A column becomes Visible only when its checkbox's IsChecked is exactly true, so an
        /// unchecked or null (indeterminate) checkbox collapses the column.
        /// </summary>
        private void SaveColumnConfig()
        {
            PayAmountColumn.Visibility = PayAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            InvoiceAmountColumn.Visibility = InvoiceAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            DeliveryFormatAddressColumn.Visibility = DeliveryFormatAddressCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierContacterNameColumn.Visibility = SupplierContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierTelNoColumn.Visibility = SupplierTelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // This runs after all seven columns are updated, so the saved configuration matches
            // the checkboxes.
            DataGridColumnHelper.SaveVisilibityConfig(PurchaseOrderBillSingleSelectionListManagerDataGrid);
            // Save is used while the menu is shown, so this toggle normally starts the hide
            // storyboard.
            HideOrDisplayColumnConfig();
        }
        /// <summary>
        /// Checkboxes are refreshed from the columns only when the menu grid is not visible. When
        /// it is visible, the checkbox states are left unchanged.
        /// </summary>
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
                return;
            PayAmountCheckBox.IsChecked = PayAmountColumn.Visibility == Visibility.Visible;
            InvoiceAmountCheckBox.IsChecked =InvoiceAmountColumn.Visibility == Visibility.Visible;
            ProjectNameCheckBox.IsChecked =  ProjectNameColumn.Visibility == Visibility.Visible;
            DeliveryFormatAddressCheckBox.IsChecked = DeliveryFormatAddressColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked =  RemarksColumn.Visibility == Visibility.Visible;
            SupplierContacterNameCheckBox.IsChecked = SupplierContacterNameColumn.Visibility == Visibility.Visible;
            SupplierTelNoCheckBox.IsChecked = SupplierTelNoColumn.Visibility == Visibility.Visible;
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
        /// Unchecks all seven boxes and then saves, so every optional column collapses, that state
        /// is stored, and the menu toggles.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            PayAmountCheckBox.IsChecked = false;
            InvoiceAmountCheckBox.IsChecked = false;
            ProjectNameCheckBox.IsChecked = false;
            DeliveryFormatAddressCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            SupplierContacterNameCheckBox.IsChecked = false;
            SupplierTelNoCheckBox.IsChecked = false;
            SaveColumnConfig();
        }
        /// <summary>
        /// Runs when a column's display position changes and stores the new column order. A sender
        /// that is not this toolkit DataGrid is ignored.
        /// </summary>
        private void PurchaseOrderBillSingleSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            var dataGrid = sender as Microsoft.Windows.Controls.DataGrid;
            if (dataGrid == null)
                return;
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
        /// <summary>
        /// Searches SearchControl's visual tree for a child named "SearchPanel". If none is found,
        /// or it is not a FlowWrapPanel, nothing happens; otherwise the panel is expanded.
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            var searchPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as Quabevo.Core.WPF.Infrastructure.Controls.FlowWrapPanel;
            if (searchPanel == null)
                return;
            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
