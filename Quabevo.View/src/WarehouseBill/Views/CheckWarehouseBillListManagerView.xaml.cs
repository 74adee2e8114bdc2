/*
 * Code-behind that builds the XAML layout and lets a checked event expand the panel named
 * SearchPanel inside SearchControl through SearchPanelAnimation.
 */
using System.Windows;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;

namespace Quabevo.View.WarehouseBill.Views
{
	public partial class CheckWarehouseBillListManagerView
	{
		public CheckWarehouseBillListManagerView()
		{
			InitializeComponent();
		}

		private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
		{
			var searchPanel =
				CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
			// Without a FlowWrapPanel by that name, the handler returns quietly.
			if (searchPanel == null) return;
			SearchPanelAnimation.Expand(searchPanel);
		}
	}
}
