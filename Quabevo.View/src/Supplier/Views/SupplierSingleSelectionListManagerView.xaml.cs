/*
 * Code-behind for the single-selection supplier list view. Whenever a column of its grid is moved,
 * the new column order is persisted through DataGridColumnHelper. A column-configuration panel is
 * opened or closed by the same pair of storyboard resources, chosen by the panel's current
 * Visibility. Buttons route to the toggle, save and reset helpers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridColumnEventArgs = Microsoft.Windows.Controls.DataGridColumnEventArgs;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// 供应商单选列表
    /// </summary>
    public partial class SupplierSingleSelectionListManagerView : UserControl
    {
        public SupplierSingleSelectionListManagerView()
        {
            InitializeComponent();
        }

        private void SupplierMultiSelectionListManagerDataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // The grid here is the Microsoft.Windows.Controls DataGrid named in the using alias; a
            // sender of any other type is ignored and nothing is saved.
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            // This runs on each display-index change, so every reorder is written out at once.
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }

        private void HideOrDisplayColumnConfig()
        {
            var dataGridFunStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var outPutQueryExpanderStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            // A visible panel plays the hide storyboard, and anything else plays the display
            // storyboard; a resource that cannot be found is skipped by the null-conditional call.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                dataGridFunStoryboard?.Begin();
            }
            else
            {
                outPutQueryExpanderStoryboard?.Begin();
            }
        }

        private void SaveColumnConfig()
        {
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            HideOrDisplayColumnConfig();
        }

        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            SaveColumnConfig();
        }

        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // The reset sets all five checkboxes shown here to checked before calling
            // SaveColumnConfig.
            this.ContacterTelNoColumnCheckBox.IsChecked = true;
            this.ContacterEmailColumnCheckBox.IsChecked = true;
            this.RemarksColumnCheckBox.IsChecked = true;
            this.AvailableSupplierCountColumnCheckBox.IsChecked = true;
            this.PurchaserNameColumnCheckBox.IsChecked = true;
            SaveColumnConfig();
        }
    }
}
