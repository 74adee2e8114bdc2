/*
 * Code-behind for a WPF user control that shows a supplier selection data grid with a slide-in
 * panel of checkboxes for choosing which columns appear. A button plays one of two storyboards,
 * chosen by whether the panel is currently visible. When the panel loads, its checkboxes copy the
 * current visibility of their matching columns. Saving does the reverse: it writes each checkbox
 * state onto its column, persists visibility through DataGridColumnHelper, and plays the hide or
 * show animation again. Reset applies a fixed default selection and then saves, and dragging a
 * column to a new position persists the column order on its own.
 */
using Quabevo.Core.WPF.Infrastructure.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    ///     SupplierInfoSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierInfoSelectionListManagerView: UserControl
    {
        /// <summary>
        /// InitializeComponent builds the XAML tree and assigns the named columns and checkboxes
        /// used below, so none of them can be touched before it runs.
        /// </summary>
        public SupplierInfoSelectionListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks up both storyboards on every call; TryFindResource yields null for a missing key,
        /// so a missing storyboard turns that branch into a no-op instead of an exception.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideColumnConfigGridStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayColumnConfigGridStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;

            // The choice rests on the panel's visibility at the moment of the call: Visible plays
            // the hide storyboard, while Collapsed or Hidden plays the display one.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideColumnConfigGridStoryboard != null)
                    hideColumnConfigGridStoryboard.Begin();
            }
            else
            {
                if (displayColumnConfigGridStoryboard != null)
                    displayColumnConfigGridStoryboard.Begin();
            }
        }

        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate (null)
            // checkbox as unchecked; unchecked columns become Collapsed rather than Hidden, so
            // they take up no width.
            ProvinceTextColumn.Visibility = ProvinceCityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            GroupNameColumn.Visibility = GroupNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RegisteredCapitalColumn.Visibility = RegisteredCapitalCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            LegalRepresentativeColumn.Visibility = LegalRepresentativeCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            TariffNoColumn.Visibility = TariffNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            BusinessModeTextColumn.Visibility = BusinessModeTextCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            TelCountryNoColumn.Visibility = TelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            FaxCountryNoColumn.Visibility = FaxNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            BusinessAddressColumn.Visibility = BusinessAddressCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ComSiteColumn.Visibility = ComSiteCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ContacterNameColumn.Visibility = ContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            MobieColumn.Visibility = MobieCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ComTelCountryNoColumn.Visibility = ComTelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RankColumn.Visibility = RankCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            CreditAmountColumn.Visibility = CreditAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ABCCategoryColumn.Visibility = ABCCategoryCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // The five PropValue columns also require their own checkbox to be visible. For
            // example, if PropValue2CheckBox is checked but Collapsed, the condition is false and
            // PropValue2Column is collapsed anyway.
            PropValue1Column.Visibility = PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue2Column.Visibility = PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue3Column.Visibility = PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue4Column.Visibility=PropValue4CheckBox.IsChecked == true && PropValue4CheckBox.Visibility==Visibility.Visible?Visibility.Visible:Visibility.Collapsed;
            PropValue5Column.Visibility=PropValue5CheckBox.IsChecked == true && PropValue5CheckBox.Visibility==Visibility.Visible?Visibility.Visible:Visibility.Collapsed;



            // Runs only after every column has been updated, so the persisted visibility reflects
            // the whole panel rather than a partial state.
            DataGridColumnHelper.SaveVisilibityConfig(SelectionSupplierListManagerDataGrid);

            // Save is normally clicked while the panel is open, so this call plays the hide
            // storyboard.
            HideOrDisplayColumnConfig();
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Copies the grid's current state into the panel so that it opens showing what is
            // actually displayed; a column that is Hidden rather than Visible appears unchecked
            // here.
            ProvinceCityCheckBox.IsChecked = ProvinceTextColumn.Visibility == Visibility.Visible;
            GroupNameCheckBox.IsChecked = GroupNameColumn.Visibility == Visibility.Visible;
            RegisteredCapitalCheckBox.IsChecked = RegisteredCapitalColumn.Visibility == Visibility.Visible;
            LegalRepresentativeCheckBox.IsChecked = LegalRepresentativeColumn.Visibility == Visibility.Visible;
            TariffNoCheckBox.IsChecked = TariffNoColumn.Visibility == Visibility.Visible;
            BusinessModeTextCheckBox.IsChecked = BusinessModeTextColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            TelNoCheckBox.IsChecked = TelCountryNoColumn.Visibility == Visibility.Visible;
            FaxNoCheckBox.IsChecked = FaxCountryNoColumn.Visibility == Visibility.Visible;
            BusinessAddressCheckBox.IsChecked = BusinessAddressColumn.Visibility == Visibility.Visible;
            ComSiteCheckBox.IsChecked = ComSiteColumn.Visibility == Visibility.Visible;
            MobieCheckBox.IsChecked = MobieColumn.Visibility == Visibility.Visible;
            ContacterNameCheckBox.IsChecked = ContacterNameColumn.Visibility == Visibility.Visible;
            ComTelNoCheckBox.IsChecked = ComTelCountryNoColumn.Visibility == Visibility.Visible;
            RankCheckBox.IsChecked = RankColumn.Visibility == Visibility.Visible;
            CreditAmountCheckBox.IsChecked = CreditAmountColumn.Visibility == Visibility.Visible;
            ABCCategoryCheckBox.IsChecked = ABCCategoryColumn.Visibility == Visibility.Visible;
            // The PropValue checkboxes read only their column's visibility; their own Visibility,
            // which SaveColumnConfig checks, plays no part here.
            PropValue1CheckBox.IsChecked = PropValue1Column.Visibility == Visibility.Visible;
            PropValue2CheckBox.IsChecked = PropValue2Column.Visibility == Visibility.Visible;
            PropValue3CheckBox.IsChecked = PropValue3Column.Visibility == Visibility.Visible;
            PropValue4CheckBox.IsChecked = PropValue4Column.Visibility == Visibility.Visible;
            PropValue5CheckBox.IsChecked = PropValue5Column.Visibility == Visibility.Visible;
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
        /// Of the 22 checkboxes, only province/city and remarks are set back to checked, and the
        /// other 20 are cleared.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            ProvinceCityCheckBox.IsChecked = true;
            RemarksCheckBox.IsChecked = true;
            RegisteredCapitalCheckBox.IsChecked = false;
            LegalRepresentativeCheckBox.IsChecked = false;
            TariffNoCheckBox.IsChecked = false;
            BusinessModeTextCheckBox.IsChecked = false;
            GroupNameCheckBox.IsChecked = false;
            MobieCheckBox.IsChecked = false;
            ContacterNameCheckBox.IsChecked = false;
            TelNoCheckBox.IsChecked = false;
            FaxNoCheckBox.IsChecked = false;
            BusinessAddressCheckBox.IsChecked = false;
            ComSiteCheckBox.IsChecked = false;
            ComTelNoCheckBox.IsChecked = false;
            RankCheckBox.IsChecked = false;
            CreditAmountCheckBox.IsChecked = false;
            ABCCategoryCheckBox.IsChecked = false;
            PropValue1CheckBox.IsChecked = false;
            PropValue2CheckBox.IsChecked = false;
            PropValue3CheckBox.IsChecked = false;
            PropValue4CheckBox.IsChecked = false;
            PropValue5CheckBox.IsChecked = false;

            // Without this call the reset would change only the checkboxes; here it applies them
            // to the grid, persists the result and toggles the panel.
            SaveColumnConfig();
        }

        private void SupplierSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender,
            Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // The sender is cast to the Microsoft.Windows.Controls DataGrid type, not to
            // System.Windows.Controls.DataGrid; any other sender yields null and nothing is saved.
            var dataGrid = sender as Microsoft.Windows.Controls.DataGrid;

            if (dataGrid == null)
                return;

            // Column order is saved as soon as a column is moved, independently of the Save
            // button, which persists only visibility.
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
    }
}
