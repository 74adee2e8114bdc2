/*
 * Code-behind for a bill list grid with a slide-in panel of checkboxes that controls four optional
 * columns. When the panel loads while hidden, the checkboxes are synced from the current column
 * visibility. Saving or resetting writes the checkbox states back to the columns, persists them
 * through DataGridColumnHelper, then toggles the panel. Moving a column persists the column order
 * separately, and the search-more toggle expands a panel found by name inside the search control.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;
using Microsoft.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views {
    
    /// <summary>
    /// SaleOrderBillListManagerView
    /// </summary>
    public partial class SaleOrderBillListManagerView : System.Windows.Controls.UserControl {
        
        public SaleOrderBillListManagerView() {
            InitializeComponent();
        }
        
        /// <summary>
        /// Toggles the panel based on its current Visibility: if visible, the hide storyboard
        /// plays, otherwise the display storyboard; if the matching resource is not found, nothing
        /// happens and the panel stays as it is.
        /// </summary>
        private void HideOrDisplayColumnConfig() {
            Storyboard hideStoryboard = this.TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            Storyboard displayStoryboard = this.TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible) {
                if (hideStoryboard != null) {
                    hideStoryboard.Begin();
                }
            } else if (displayStoryboard != null) {
                displayStoryboard.Begin();
            }
        }
        
        private void SaveColumnConfig() {
            // IsChecked is nullable, so only an explicit true shows a column; a null
            // (indeterminate) box collapses it just like false.
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            CustomerContacterNameColumn.Visibility = CustomerContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            CustomerTelNoColumn.Visibility = CustomerTelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            DataGridColumnHelper.SaveVisilibityConfig(SaleOrderBillListManagerDataGrid);
            // Column visibility is saved before the toggle, so when called while the panel is
            // open, this closes it.
            HideOrDisplayColumnConfig();
        }
        
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e) {
            // Checkboxes are synced only while the panel is hidden, so edits in an open panel are
            // not overwritten by the column state.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible) {
                return;
            }
            ProjectNameCheckBox.IsChecked = ProjectNameColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            CustomerContacterNameCheckBox.IsChecked = CustomerContacterNameColumn.Visibility == Visibility.Visible;
            CustomerTelNoCheckBox.IsChecked = CustomerTelNoColumn.Visibility == Visibility.Visible;
        }
        
        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            HideOrDisplayColumnConfig();
        }
        
        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            SaveColumnConfig();
        }
        
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e) {
            // Clearing all four boxes and then saving collapses every optional column and persists
            // that state.
            ProjectNameCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            CustomerContacterNameCheckBox.IsChecked = false;
            CustomerTelNoCheckBox.IsChecked = false;
            SaveColumnConfig();
        }
        
        private void SaleOrderBillListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e) {
            // The helper needs the grid itself; a sender of any other type is ignored.
            DataGrid grid = sender as DataGrid;
            if (grid == null) {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(grid);
        }
        
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e) {
            // The panel is looked up by name in the search control's visual tree; if it is missing
            // or is not a FlowWrapPanel, the click does nothing.
            FlowWrapPanel searchPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            if (searchPanel == null) {
                return;
            }
            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
