/*
 * Code-behind for a customer list view that lets the user choose which data grid columns to show.
 * Check boxes in a column configuration menu mirror the columns' visibility. Opening the menu
 * copies column state into the boxes. Saving or resetting copies box state back to the columns,
 * persists it through DataGridColumnHelper, and then toggles the menu with a storyboard. Loading
 * also hands the enclosing window to the view model, and a toggle button expands the search filter
 * panel.
 */
namespace Quabevo.View.Customer.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using Quabevo.Core.Infrastructure.Helpers;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Core.WPF.Infrastructure.Helpers;
    using Quabevo.View.Customer.ViewModels;
    using Quabevo.View.Base.Common;
    using Microsoft.Windows.Controls;

    /// <summary>
    /// CustomerListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerListManagerView : UserControl
    {
        public CustomerListManagerView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// View加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // 加载完毕，给ViewModel赋值SelfView
            if (this.DataContext is CustomerListManagerViewModel viewModel)
            {
                // FindAncestor walks up from this control to the hosting Window, which is why this
                // runs on Loaded: the control must already be in the visual tree. If the
                // DataContext is any other type, SelfView is left unset.
                viewModel.SelfView = this.FindAncestor<Window>();
            }
        }

        /// <summary>
        /// 隐藏或显示列配置菜单
        /// </summary>
        private void HideOrDisplayColumnConfig()
        {
            // Both storyboards are looked up by key each time this is called. TryFindResource
            // returns null instead of throwing when a key is missing, and the null checks below
            // then turn the toggle into a no-op.
            var hideColumnConfigGrid = this.TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
            var displayColumnConfigGrid = this.TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;
            // The menu's current visibility decides the direction. A visible menu gets the hide
            // storyboard, and any other state (Collapsed or Hidden) gets the display storyboard.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                if (hideColumnConfigGrid != null)
                {
                    hideColumnConfigGrid.Begin();
                }
            }
            else
            {
                if (displayColumnConfigGrid != null)
                {
                    displayColumnConfigGrid.Begin();
                }
            }
        }

        /// <summary>
        /// 保存表格列状态
        /// </summary>
        private void SaveColumnConfig()
        {
            // Each column follows its check box. Only a definite true shows the column, while
            // false or an indeterminate null collapses it. For example, a null IsChecked on
            // RemarksColumnCheckBox gives RemarksColumn Collapsed.
            this.ContacterTelNoColumn.Visibility = this.ContacterTelNoColumnCheckBox.IsChecked.HasValue && this.ContacterTelNoColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.RemarksColumn.Visibility = this.RemarksColumnCheckBox.IsChecked.HasValue && this.RemarksColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.SalerNameColumn.Visibility = this.SalerNameColumnCheckBox.IsChecked.HasValue && this.SalerNameColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.ContactRecordColumn.Visibility = this.ContactRecordColumnCheckBox.IsChecked.HasValue && this.ContactRecordColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.NextContactTimeColumn.Visibility = this.NextContactTimeColumnCheckBox.IsChecked.HasValue && this.NextContactTimeColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.QuabevoAccountColumn.Visibility = this.QuabevoAccountColumnCheckBox.IsChecked.HasValue && this.QuabevoAccountColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.SharedProdColumn.Visibility = this.SharedProdColumnCheckBox.IsChecked.HasValue && this.SharedProdColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.AddedTimeColumn.Visibility = this.AddedTimeColumnCheckBox.IsChecked.HasValue && this.AddedTimeColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            this.ShowAndHiddenProdColumn.Visibility = this.ShowAndHiddenProdColumnCheckBox.IsChecked.HasValue && this.ShowAndHiddenProdColumnCheckBox.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            // Persisting comes after all nine visibilities are assigned, so the saved
            // configuration reflects the whole new state of the grid.
            DataGridColumnHelper.SaveVisilibityConfig(this.NormalCustomerListManagerDataGrid);

            // When the menu is visible, this toggle runs the hide storyboard after the columns are
            // applied.
            this.HideOrDisplayColumnConfig();
        }

        private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The check boxes are refreshed only while the menu is not visible. This keeps choices
            // the user is editing in an open menu from being overwritten by the columns' current
            // visibility.
            if (this.ColumnConfigMenuGrid.Visibility == Visibility.Visible)
            {
                return;
            }
            

            // This is the reverse of SaveColumnConfig: a Visible column gives true, and Collapsed
            // or Hidden gives false.
            this.ContacterTelNoColumnCheckBox.IsChecked = this.ContacterTelNoColumn.Visibility == Visibility.Visible;
            this.RemarksColumnCheckBox.IsChecked = this.RemarksColumn.Visibility == Visibility.Visible;
            this.SalerNameColumnCheckBox.IsChecked = this.SalerNameColumn.Visibility == Visibility.Visible;
            this.ContactRecordColumnCheckBox.IsChecked = this.ContactRecordColumn.Visibility == Visibility.Visible;
            this.NextContactTimeColumnCheckBox.IsChecked = this.NextContactTimeColumn.Visibility == Visibility.Visible;
            this.QuabevoAccountColumnCheckBox.IsChecked = this.QuabevoAccountColumn.Visibility == Visibility.Visible;
            this.SharedProdColumnCheckBox.IsChecked = this.SharedProdColumn.Visibility == Visibility.Visible;
            this.AddedTimeColumnCheckBox.IsChecked = this.AddedTimeColumn.Visibility == Visibility.Visible;
            this.ShowAndHiddenProdColumnCheckBox.IsChecked = this.ShowAndHiddenProdColumn.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// 展示表格列配置菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // This uses the same toggle as saving, so clicking again while the menu is open closes
            // it without applying any check box changes.
            this.HideOrDisplayColumnConfig();
        }

        /// <summary>
        /// 保存表格列状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSaveColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            this.SaveColumnConfig();
        }

        /// <summary>
        /// 重置表格列状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
        {
            // Sets the default layout: six columns shown and two hidden. SharedProdColumnCheckBox
            // is not assigned here, so it keeps its current state. SaveColumnConfig then applies
            // and persists this set and toggles the menu.
            this.ContacterTelNoColumnCheckBox.IsChecked = true;
            this.RemarksColumnCheckBox.IsChecked = true;
            this.SalerNameColumnCheckBox.IsChecked = true;
            this.ContactRecordColumnCheckBox.IsChecked = true;
            this.NextContactTimeColumnCheckBox.IsChecked = true;
            this.ShowAndHiddenProdColumnCheckBox.IsChecked = true;

            this.QuabevoAccountColumnCheckBox.IsChecked = false;
            this.AddedTimeColumnCheckBox.IsChecked = false;

            this.SaveColumnConfig();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // The panel is searched for by name inside SearchControl's visual tree. The as cast
            // yields null both when no child named SearchPanel exists and when that child is not a
            // FlowWrapPanel, and either case returns without animating.
            var filterControl = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            if (filterControl == null)
            {
                return;
            }

            SearchPanelAnimation.Expand(filterControl);
        }
    }
}
