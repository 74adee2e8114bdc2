/*
 * Code-behind for a purchase order list view that lets the user choose which optional grid columns
 * are shown and that saves column layout changes. A column-config panel is opened and closed by
 * storyboard resources; its check boxes are filled from the current column visibility and written
 * back to the columns on save or reset. Column visibility and column order are each handed to
 * DataGridColumnHelper for saving, visibility on save or reset and order whenever a column is
 * dragged. A separate handler expands the search panel inside the search control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;
using Microsoft.Windows.Controls;
using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridColumnEventArgs = Microsoft.Windows.Controls.DataGridColumnEventArgs;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// 采购单列表管理默认页.
    /// </summary>
    public partial class PurchaseOrderBillListManagerView : UserControl
    {
        /// <summary>
        /// 初始化一个<see cref="PurchaseOrderBillListManagerView"/>类型的实例
        /// </summary>
        public PurchaseOrderBillListManagerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 显示或者隐藏列配置列表
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            // The local names are the reverse of the resource keys: visibleStoryboard holds the
            // hide animation and invisibleStoryboard holds the display animation. A missing
            // resource gives null, and then nothing is animated.
            var visibleStoryboard = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var invisibleStoryboard = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            // The branch depends on the panel's Visibility at the moment of the call. A visible
            // panel starts the hide storyboard, and a hidden or collapsed panel starts the display
            // storyboard.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (visibleStoryboard != null)
                {
                    visibleStoryboard.Begin();
                }
            }
            else
            {
                if (invisibleStoryboard != null)
                {
                    invisibleStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// 保存列配置
        /// </summary>
        private void SaveColumnConfig()
        {
            // IsChecked is a nullable bool, so comparing it with true maps both unchecked and
            // indeterminate (null) to Collapsed. Only a ticked box shows its column.
            this.PayAmountColumn.Visibility = this.PayAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.InvoiceAmountColumn.Visibility = this.InvoiceAmountCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.ProjectNameColumn.Visibility = this.ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.DeliveryFormatAddressColumn.Visibility = this.DeliveryFormatAddressCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.RemarksColumn.Visibility = this.RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.SupplierContacterNameColumn.Visibility = this.SupplierContacterNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            this.SupplierTelNoColumn.Visibility = this.SupplierTelNoCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            // The new visibility is applied to the columns first and then handed to the helper, so
            // the helper is given the updated state.
            DataGridColumnHelper.SaveVisilibityConfig(this.PurchaseOrderBillListManagerDataGrid);
            // The save button sits in the open panel, so the panel is normally visible here and
            // this toggle starts the hide storyboard.
            this.HideOrDisplayColumnConfig();
        }

        /// <summary>
        /// ColumnConfigMenuGrid加载之后
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // When the panel is already visible on load, the check boxes are left as they are.
            // Otherwise they are synced from the columns, so the panel opens showing the current
            // column state.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            this.PayAmountCheckBox.IsChecked = this.PayAmountColumn.Visibility == Visibility.Visible;
            this.InvoiceAmountCheckBox.IsChecked = this.InvoiceAmountColumn.Visibility == Visibility.Visible;
            this.ProjectNameCheckBox.IsChecked = this.ProjectNameColumn.Visibility == Visibility.Visible;
            this.DeliveryFormatAddressCheckBox.IsChecked = this.DeliveryFormatAddressColumn.Visibility == Visibility.Visible;
            this.RemarksCheckBox.IsChecked = this.RemarksColumn.Visibility == Visibility.Visible;
            this.SupplierContacterNameCheckBox.IsChecked = this.SupplierContacterNameColumn.Visibility == Visibility.Visible;
            this.SupplierTelNoCheckBox.IsChecked = this.SupplierTelNoColumn.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// 点击列配置汉堡按钮时
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            this.HideOrDisplayColumnConfig();
        }

        /// <summary>
        /// 点击保存列配置<see cref="Button"/>时
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            this.SaveColumnConfig();
        }

        /// <summary>
        /// 点击<see cref="Button"/>重置列配置
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // The reset defaults show the pay amount and invoice amount columns and hide the other
            // five. These defaults live only here.
            this.PayAmountCheckBox.IsChecked = true;
            this.InvoiceAmountCheckBox.IsChecked = true;
            this.ProjectNameCheckBox.IsChecked = false;
            this.DeliveryFormatAddressCheckBox.IsChecked = false;
            this.RemarksCheckBox.IsChecked = false;
            this.SupplierContacterNameCheckBox.IsChecked = false;
            this.SupplierTelNoCheckBox.IsChecked = false;
            // The reset goes through SaveColumnConfig, so the defaults are applied to the columns,
            // saved, and the panel is toggled in the same way as a normal save.
            this.SaveColumnConfig();
        }

        /// <summary>
        /// 当列头拖动排序时
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void PurchaseOrderBillListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // A sender that is not this DataGrid type fails the cast and ends the handler. Each
            // successful reorder saves the full index configuration of the grid.
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }

        /// <summary>
        /// 点击更多检索条件时
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // The panel is found by its name, "SearchPanel", in the visual tree of SearchControl.
            // If no child has that name, or the child is not a FlowWrapPanel, nothing expands.
            var searchPannel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            if (searchPannel == null)
            {
                return;
            }
            // This handler only runs on the checked event, so it only expands the panel.
            // excludeVerticalMargin is passed as true.
            SearchPanelAnimation.Expand(searchPannel, excludeVerticalMargin: true);
        }
    }
}
