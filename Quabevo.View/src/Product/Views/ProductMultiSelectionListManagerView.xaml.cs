/*
 * Lets the user choose which product grid columns are shown through a check box panel, and stores
 * column visibility and order through DataGridColumnHelper. The column button toggles the panel
 * with one of two storyboards, chosen by the panel's current visibility. When the panel loads
 * hidden, each check box is set from its column's visibility. Save and reset both copy the check
 * boxes onto the columns, persist the visibility, then toggle the panel, so either one closes an
 * open panel. Dragging a column to a new position persists the new order at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProductMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductMultiSelectionListManagerView : UserControl
    {
        public ProductMultiSelectionListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The storyboard is picked by the panel's visibility at call time: Visible runs the hide
        /// storyboard, while Collapsed or Hidden runs the display one. TryFindResource returns null
        /// when the key is not found, and then the call does nothing and the panel stays as it is.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hide = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var display = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;

            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hide != null)
                    hide.Begin();
            }
            else
            {
                if (display != null)
                {
                    display.Begin();

                }
            }
        }

        /// <summary>
        /// A column becomes Visible only when its check box is checked (IsChecked == true), so an
        /// unchecked or indeterminate box gives Collapsed.
        /// </summary>
        private void SaveColumnConfig()
        {
            DescItemColumn.Visibility = DescItemCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            NowQuantityColumn.Visibility = NowQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            LowerQuantityColumn.Visibility = LowerQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            UpperQuantityColumn.Visibility = UpperQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProBarcodeColumn.Visibility = ProBarcodeCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // The five PropValue columns also need their check box itself to be Visible, so a box
            // that is checked but hidden still leaves its column collapsed.
            PropValue1Column.Visibility = PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue2Column.Visibility = PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue3Column.Visibility = PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue4Column.Visibility = PropValue4CheckBox.IsChecked == true && PropValue4CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue5Column.Visibility = PropValue5CheckBox.IsChecked == true && PropValue5CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            OrderPriceColumn.Visibility = OrderPriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SalePriceColumn.Visibility = SalePriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

            // The helper is called only after every column above has been set, so it stores the
            // final visibility.
            Quabevo.Core.WPF.Infrastructure.Helpers.DataGridColumnHelper.SaveVisilibityConfig(ProductSingleSelectionListManagerDataGrid);

            // Toggling here closes the panel when it is open, which is how saving from the panel
            // dismisses it.
            HideOrDisplayColumnConfig();
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Check boxes are refreshed from the columns only while the panel is not shown.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
                return;

            DescItemCheckBox.IsChecked = (DescItemColumn.Visibility == Visibility.Visible);
            NowQuantityCheckBox.IsChecked = (NowQuantityColumn.Visibility == Visibility.Visible);
            LowerQuantityCheckBox.IsChecked = (LowerQuantityColumn.Visibility == Visibility.Visible);
            UpperQuantityCheckBox.IsChecked = (UpperQuantityColumn.Visibility == Visibility.Visible);
            ProBarcodeCheckBox.IsChecked = (ProBarcodeColumn.Visibility == Visibility.Visible);
            RemarksCheckBox.IsChecked = (RemarksColumn.Visibility == Visibility.Visible);
            PropValue1CheckBox.IsChecked = (PropValue1Column.Visibility == Visibility.Visible);
            PropValue2CheckBox.IsChecked = (PropValue2Column.Visibility == Visibility.Visible);
            PropValue3CheckBox.IsChecked = (PropValue3Column.Visibility == Visibility.Visible);
            PropValue4CheckBox.IsChecked = (PropValue4Column.Visibility == Visibility.Visible);
            PropValue5CheckBox.IsChecked = (PropValue5Column.Visibility == Visibility.Visible);
            OrderPriceCheckBox.IsChecked = (OrderPriceColumn.Visibility == Visibility.Visible);
            SalePriceCheckBox.IsChecked = (SalePriceColumn.Visibility == Visibility.Visible);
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
        /// After a reset, the DescItem, NowQuantity, OrderPrice and SalePrice columns are visible
        /// and the other nine are collapsed. These defaults take effect only through the
        /// SaveColumnConfig call, which also persists them and toggles the panel.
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

            SaveColumnConfig();
        }

        private void ProductSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
        {
            // The as cast gives null for any sender that is not this DataGrid type, and then no
            // order is saved. Otherwise the column order is persisted on every display index
            // change.
            var grid = sender as Microsoft.Windows.Controls.DataGrid;
            if(grid != null)
                Core.WPF.Infrastructure.Helpers.DataGridColumnHelper.SaveIndexConfig(grid);
        }
    }
}
