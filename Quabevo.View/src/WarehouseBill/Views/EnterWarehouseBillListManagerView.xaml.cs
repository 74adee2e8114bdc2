/*
 * Code-behind for a list view whose data grid has seven optional columns that the user can show or
 * hide from an animated check-box panel. When the panel loads while hidden, its boxes are copied
 * from the current column visibilities. Saving copies them back to the columns, persists the
 * result through DataGridColumnHelper and toggles the panel. Column reordering is persisted as it
 * happens. A separate toggle expands the search control's panel.
 */
using System.Windows;
using Microsoft.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.View.Base.Common;

namespace Quabevo.View.WarehouseBill.Views
{
    public partial class EnterWarehouseBillListManagerView
    {        
        #region 构造器
        
        public EnterWarehouseBillListManagerView()
        {
            InitializeComponent();
        }
        
        #endregion

        #region 方法

        /// <summary>
        /// Picks the storyboard from the panel's current visibility: a visible panel gets the hide
        /// storyboard, and any other state gets the display one. If the chosen resource is not
        /// found, or is not a Storyboard, nothing happens.
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            var hideAnimation = TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayAnimation = TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideAnimation != null)
                {
                    hideAnimation.Begin();
                }
            }
            else
            {
                if (displayAnimation != null)
                {
                    displayAnimation.Begin();
                }
            }
        }

        private void SaveColumnConfig()
        {
            // A check box whose IsChecked is null counts as unchecked, so its column collapses.
            StoreNameColumn.Visibility = StoreNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ProjectNameColumn.Visibility = ProjectNameCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            EnterAddressColumn.Visibility = EnterAddressCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SupplierContacterNameColumn.Visibility = SupplierContacterNameCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            SupplierTelNoColumn.Visibility = SupplierTelNoCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            OurFormatContacterNameColumn.Visibility = OurFormatContacterNameCheckBox.IsChecked == true
                ? Visibility.Visible
                : Visibility.Collapsed;
            // Persists only after all seven columns have been updated, so the saved state includes
            // every change.
            DataGridColumnHelper.SaveVisilibityConfig(EnterWarehouseBillListManagerDataGrid);
            // Toggling here closes the panel when it is open, so every save or reset also
            // dismisses it.
            this.HideOrDisplayColumnConfig();
        }
        
        #endregion

        #region 事件

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skips syncing while the panel is visible, so a load at that point does not overwrite
            // the check boxes.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            StoreNameCheckBox.IsChecked = StoreNameColumn.Visibility == Visibility.Visible;
            ProjectNameCheckBox.IsChecked = ProjectNameColumn.Visibility == Visibility.Visible;
            EnterAddressCheckBox.IsChecked = EnterAddressColumn.Visibility == Visibility.Visible;
            RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;
            SupplierContacterNameCheckBox.IsChecked = SupplierContacterNameColumn.Visibility == Visibility.Visible;
            SupplierTelNoCheckBox.IsChecked = SupplierTelNoColumn.Visibility == Visibility.Visible;
            OurFormatContacterNameCheckBox.IsChecked = OurFormatContacterNameColumn.Visibility == Visibility.Visible;
        }

        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            this.HideOrDisplayColumnConfig();
        }

        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            this.SaveColumnConfig();
        }

        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // The reset state leaves only the remarks column visible. It is applied and persisted
            // at once through SaveColumnConfig.
            RemarksCheckBox.IsChecked = true;
            StoreNameCheckBox.IsChecked = false;
            ProjectNameCheckBox.IsChecked = false;
            EnterAddressCheckBox.IsChecked = false;
            SupplierContacterNameCheckBox.IsChecked = false;
            SupplierTelNoCheckBox.IsChecked = false;
            OurFormatContacterNameCheckBox.IsChecked = false;
            this.SaveColumnConfig();
        }

        private void EnterWarehouseBillListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // If the sender is not a DataGrid, nothing is saved.
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            // Saves the column order as soon as a display index changes, with no explicit save
            // step.
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
        }
        
        /// <summary>
        /// 搜索控件更多控制按钮的选中效果
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // Looks up the panel by the element name "SearchPanel" inside SearchControl's visual
            // tree.
            var searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as Quabevo.Core.WPF.Infrastructure.Controls.FlowWrapPanel;
            if (searchPanel == null)
            {
                // If no element with that name and type is found, the toggle has no effect.
                return;
            }
            
            SearchPanelAnimation.Expand(searchPanel);
        }        
        
        #endregion
    }
}
