/*
 * Code-behind for a user control whose data grid columns can be shown or hidden through a panel of
 * check boxes. The column config button toggles that panel by playing one of two storyboards.
 * Saving copies each check box state onto its column, persists the grid's visibility settings
 * through DataGridColumnHelper and then toggles the panel again. Reset restores a fixed set of
 * defaults and then goes through the same save path. When the panel loads, its check boxes are
 * filled from the current column visibility, and reordering columns persists the grid's column
 * order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;

namespace Quabevo.View.Product.Views
{
	/// <summary>
	///     SupplyProductMultiSelectionListManagerView.xaml 的交互逻辑
	/// </summary>
	public partial class SupplyProductMultiSelectionListManagerView : UserControl
	{
		public SupplyProductMultiSelectionListManagerView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 列 配置按钮 收缩效果
		/// </summary>
		private void HideOrDisplayColumnConfig()
		{
			// Both storyboards are looked up by resource key on each call. If a key is not found,
			// the variable stays null and no animation plays.
			var hideSb = this.TryFindResource("HideColumnConfigGridStoryboard") as Storyboard;
			var dispSb = this.TryFindResource("DisplayColumnConfigGridStoryboard") as Storyboard;

			// The current panel visibility chooses the storyboard: a visible panel plays the hide
			// storyboard, and any other state plays the display one.
			if (ColumnConfigMenuGrid.Visibility == Visibility.Visible)
			{
				if (hideSb != null)
				{
					hideSb.Begin();
				}
			}
			else
			{
				if (dispSb != null)
				{
					dispSb.Begin();
				}
			}
		}

		/// <summary>
		/// 保存列配置
		/// </summary>
		private void SaveColumnConfig()
		{
			DescItemColumn.Visibility = DescItemCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
			ProBarcodeColumn.Visibility = ProBarcodeCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

			RemarksColumn.Visibility = RemarksCheckBox.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

			// A property column is shown only when its check box is both checked and visible, so a
			// checked but hidden check box still leaves its column collapsed.
			PropValue1Column.Visibility = PropValue1CheckBox.IsChecked == true && PropValue1CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
			PropValue2Column.Visibility = PropValue2CheckBox.IsChecked == true && PropValue2CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
			PropValue3Column.Visibility = PropValue3CheckBox.IsChecked == true && PropValue3CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
			PropValue4Column.Visibility = PropValue4CheckBox.IsChecked == true && PropValue4CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
			PropValue5Column.Visibility = PropValue5CheckBox.IsChecked == true && PropValue5CheckBox.Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;

			// Persisting happens after every column has been updated, so the saved configuration
			// holds the new visibilities.
			DataGridColumnHelper.SaveVisilibityConfig(SupplyProductMultiSelectionListManagerDataGrid);

			// When the panel is visible, this plays the hide storyboard after the save.
			HideOrDisplayColumnConfig();
		}

		private void ColumnConfigMenuGrid_OnLoaded(object sender, RoutedEventArgs e)
		{
			// While the panel is visible, the check boxes keep their current states. Otherwise
			// each one is set from its column's visibility.
			if (ColumnConfigMenuGrid.Visibility == Visibility.Visible) return;
			DescItemCheckBox.IsChecked = DescItemColumn.Visibility == Visibility.Visible;
			ProBarcodeCheckBox.IsChecked = ProBarcodeColumn.Visibility == Visibility.Visible;

			RemarksCheckBox.IsChecked = RemarksColumn.Visibility == Visibility.Visible;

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

		private void BtnResetColumnConfig_OnClick(object sender, RoutedEventArgs e)
		{
			// The reset defaults leave only the description column checked. SaveColumnConfig then
			// applies, persists and toggles exactly as a manual save does.
			DescItemCheckBox.IsChecked = true;
			ProBarcodeCheckBox.IsChecked = false;

			RemarksCheckBox.IsChecked = false;

			PropValue1CheckBox.IsChecked = false;
			PropValue2CheckBox.IsChecked = false;
			PropValue3CheckBox.IsChecked = false;
			PropValue4CheckBox.IsChecked = false;
			PropValue5CheckBox.IsChecked = false;

			SaveColumnConfig();
		}

		private void ProductSelectionListManagerDataGrid_OnColumnDisplayIndexChanged(object sender, Microsoft.Windows.Controls.DataGridColumnEventArgs e)
		{
			// A sender that is not a DataGrid is ignored and nothing is saved.
			var dataGrid = sender as Microsoft.Windows.Controls.DataGrid;
			if (dataGrid == null)
				return;
            DataGridColumnHelper.SaveIndexConfig(dataGrid);
		}
	}
}
