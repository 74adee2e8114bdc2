/*
 * Lets the user choose which columns of the product selection data grid are shown, and persists
 * the grid's column visibility and order. A column settings panel is shown or hidden by storyboard
 * resources. When the panel loads, its check boxes are filled from the columns' current
 * visibility. Saving copies the check boxes back onto the columns, persists them through
 * DataGridColumnHelper and toggles the panel again. Reset checks only the reference price box and
 * then runs the same save path, while reordering columns persists the display indexes separately.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridColumnEventArgs = Microsoft.Windows.Controls.DataGridColumnEventArgs;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProductSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSelectionListManagerView : UserControl
    {
        public ProductSelectionListManagerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 隐藏或展开列设置菜单
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            // TryFindResource returns null rather than throwing when a key is missing, so the
            // null-conditional Begin calls below turn a missing storyboard into a silent no-op
            // instead of a crash.
            var hideColumnConfigGridStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayColumnConfigGridStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            // The choice is made from the panel's current state: Visible starts the hide
            // storyboard, and any other value (Collapsed or Hidden) starts the display storyboard,
            // so each call flips the panel.
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                hideColumnConfigGridStoryboard?.Begin();
            }
            else
            {
                displayColumnConfigGridStoryboard?.Begin();
            }
        }
        /// <summary>
        /// 保存列设置
        /// </summary>
        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate (null)
            // box the same as unchecked, and that column collapses.
            ReferencePriceColumn.Visibility = ReferencePriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProBarcodeColumn.Visibility = ProBarcodeCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ABCCategoryColumn.Visibility = ABCCategoryCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            PrePurchaseDateColumn.Visibility = PrePurchaseDateCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            PurchaseMiniAmountColumn.Visibility = PurchaseMiniAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            NowQuantityColumn.Visibility = NowQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            OriginalQuantityColumn.Visibility = OriginalQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            OriginalUnitPriceColumn.Visibility = OriginalUnitPriceCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            LowerQuantityColumn.Visibility = LowerQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            UpperQuantityColumn.Visibility = UpperQuantityCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            WarehouseRemarksColumn.Visibility = WarehouseRemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // The PropValue columns also require their check box to be visible, so a checked but
            // hidden box still collapses its column; for example, IsChecked true with Visibility
            // Collapsed gives a Collapsed column.
            PropValue1Column.Visibility = PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue2Column.Visibility = PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue3Column.Visibility = PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue4Column.Visibility = PropValue4CheckBox.IsChecked == true && PropValue4CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            PropValue5Column.Visibility = PropValue5CheckBox.IsChecked == true && PropValue5CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            // Persisting must come after all the assignments above so that the saved configuration
            // reflects the new visibility rather than the previous one.
            DataGridColumnHelper.SaveVisilibityConfig(ProductSelectionListManagerDataGrid);
            // This toggles rather than explicitly hides, so the panel ends up in the opposite of
            // whatever state it was in when the save ran.
            HideOrDisplayColumnConfig();
        }
        /// <summary>
        /// 列设置菜单加载时，将当前显示的复选框勾选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each box mirrors its column's visibility. For the PropValue boxes, only the column
            // is read here, not the box's own Visibility that SaveColumnConfig also checks.
            ReferencePriceCheckBox.IsChecked = ReferencePriceColumn.Visibility == Visibility.Visible;
            ProBarcodeCheckBox.IsChecked = ProBarcodeColumn.Visibility == Visibility.Visible;
            ABCCategoryCheckBox.IsChecked = ABCCategoryColumn.Visibility == Visibility.Visible;
            PrePurchaseDateCheckBox.IsChecked = PrePurchaseDateColumn.Visibility == Visibility.Visible;
            PurchaseMiniAmountCheckBox.IsChecked = PurchaseMiniAmountColumn.Visibility == Visibility.Visible;
            NowQuantityCheckBox.IsChecked = NowQuantityColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            OriginalQuantityCheckBox.IsChecked = OriginalQuantityColumn.Visibility == Visibility.Visible;
            OriginalUnitPriceCheckBox.IsChecked = OriginalUnitPriceColumn.Visibility == Visibility.Visible;
            LowerQuantityCheckBox.IsChecked = LowerQuantityColumn.Visibility == Visibility.Visible;
            UpperQuantityCheckBox.IsChecked = UpperQuantityColumn.Visibility == Visibility.Visible;
            WarehouseRemarksCheckBox.IsChecked = WarehouseRemarksColumn.Visibility == Visibility.Visible;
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
        /// Restores the default layout, in which only the reference price column stays visible. It
        /// goes through SaveColumnConfig so the defaults are applied, persisted and followed by the
        /// same panel toggle as a normal save.
        /// </summary>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            ReferencePriceCheckBox.IsChecked = true;
            ProBarcodeCheckBox.IsChecked = false;
            ABCCategoryCheckBox.IsChecked = false;
            PrePurchaseDateCheckBox.IsChecked = false;
            PurchaseMiniAmountCheckBox.IsChecked = false;
            RemarksCheckBox.IsChecked = false;
            NowQuantityCheckBox.IsChecked = false;
            OriginalQuantityCheckBox.IsChecked = false;
            OriginalUnitPriceCheckBox.IsChecked = false;
            LowerQuantityCheckBox.IsChecked = false;
            UpperQuantityCheckBox.IsChecked = false;
            WarehouseRemarksCheckBox.IsChecked = false;
            PropValue1CheckBox.IsChecked = false;
            PropValue2CheckBox.IsChecked = false;
            PropValue3CheckBox.IsChecked = false;
            PropValue4CheckBox.IsChecked = false;
            PropValue5CheckBox.IsChecked = false;
            // The check boxes must be set before this call, because SaveColumnConfig reads them to
            // decide each column's visibility.
            SaveColumnConfig();
        }
        private void ProductSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // The cast is to the toolkit DataGrid aliased at the top of the file, so a sender of
            // any other type ends the handler without saving the column order.
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            // Persists the new column order on every display index change, separately from the
            // visibility settings saved by SaveColumnConfig.
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
    }
}
