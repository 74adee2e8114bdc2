/*
 * Code-behind for the supplier list view. When the view loads, it gives the view model the window
 * that hosts it. A column-configuration panel is shown or hidden by one of two storyboards, chosen
 * by the panel's current Visibility. When the panel loads while hidden, its checkboxes are set
 * from the columns' visibility. Saving applies the checkbox states to the columns, persists them
 * through DataGridColumnHelper, and then toggles the panel again. The search button expands the
 * search panel found inside SearchControl's visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Supplier.ViewModels;
using Quabevo.View.Base.Common;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public partial class NormalSupplierListManagerView
    {
        public NormalSupplierListManagerView()
        {
            InitializeComponent();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // This only acts when the DataContext is this specific view model type; any other
            // DataContext, or none, is ignored, and SelfView is left unset.
            if (DataContext is NormalSupplierListManagerViewModel viewModel)
            {
                viewModel.SelfView = this.FindAncestor<Window>();
            }
        }

        private void HideOrDisplayColumnConfig()
        {
            var dataGridFunStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var outPutQueryExpanderStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            // The panel's current Visibility picks the storyboard: a visible panel plays the hide
            // storyboard, and any other state plays the display storyboard. If a storyboard
            // resource cannot be found, TryFindResource gives null and the null-conditional call
            // does nothing.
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
            // IsChecked is a nullable bool, so comparing with true treats both unchecked and
            // indeterminate (null) as Collapsed.
            this.ContacterTelNoColumn.Visibility = this.ContacterTelNoColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.ContacterEmailColumn.Visibility = this.ContacterEmailColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.RemarksColumn.Visibility = this.RemarksColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.AvailableSupplierCountColumn.Visibility = this.AvailableSupplierCountColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.PurchaserNameColumn.Visibility = this.PurchaserNameColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.QuabevoAccountColumn.Visibility = this.QuabevoAccountColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.ShowAndHiddenProdColumn.Visibility = this.ShowAndHiddenProdColumnCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;

            // This runs after every column's Visibility has been assigned, so the saved
            // configuration holds the new choices and not the old ones.
            DataGridColumnHelper.SaveVisilibityConfig(this.NormalSupplierListManagerDataGrid);
            // Because it is called from save, the same Visibility test decides the direction: if
            // the panel is visible at this point, it plays the hide storyboard.
            HideOrDisplayColumnConfig();
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Checkboxes are refreshed from the columns only while the panel is not visible, so a
            // visible panel keeps its checkbox state.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible) return;
            this.ContacterTelNoColumnCheckBox.IsChecked =
                (this.ContacterTelNoColumn.Visibility == Visibility.Visible);
            this.ContacterEmailColumnCheckBox.IsChecked =
                (this.ContacterEmailColumn.Visibility == Visibility.Visible);
            this.RemarksColumnCheckBox.IsChecked =
                (this.RemarksColumn.Visibility == Visibility.Visible);
            this.AvailableSupplierCountColumnCheckBox.IsChecked =
                (this.AvailableSupplierCountColumn.Visibility == Visibility.Visible);
            this.PurchaserNameColumnCheckBox.IsChecked =
                (this.PurchaserNameColumn.Visibility == Visibility.Visible);
            this.QuabevoAccountColumnCheckBox.IsChecked =
                (this.QuabevoAccountColumn.Visibility == Visibility.Visible);
            this.ShowAndHiddenProdColumnCheckBox.IsChecked =
                (this.ShowAndHiddenProdColumn.Visibility == Visibility.Visible);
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
            // The reset state turns on every column except the Quabevo account column, which is
            // unchecked. SaveColumnConfig then applies this state to the columns, persists it and
            // toggles the panel, just as a manual save does.
            this.ContacterTelNoColumnCheckBox.IsChecked = true;
            this.ContacterEmailColumnCheckBox.IsChecked = true;
            this.RemarksColumnCheckBox.IsChecked = true;
            this.AvailableSupplierCountColumnCheckBox.IsChecked = true;
            this.PurchaserNameColumnCheckBox.IsChecked = true;
            this.ShowAndHiddenProdColumnCheckBox.IsChecked = true;
            this.QuabevoAccountColumnCheckBox.IsChecked = false;
            SaveColumnConfig();
        }

        /// <summary>
        /// Animates the search panel's Height from its ActualHeight to its content's height over half a
        /// second, with a quarter of the time easing in and a quarter easing out. Returns quietly
        /// if the panel cannot be found in the template.
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            var searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;

            // A null result covers both a missing child named SearchPanel and a child that is not
            // a FlowWrapPanel.
            if (searchPanel == null)
                return;

            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
