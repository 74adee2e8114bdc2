/*
 * Code-behind that loads its XAML layout and, from a checked-event handler, finds the inner
 * SearchPanel inside SearchControl's visual tree and animates it open.
 */
using System.Windows;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;

namespace Quabevo.View.WarehouseBill.Views
{
    public partial class AllocateBillListManagerView
    {
        public AllocateBillListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            var searchPanel =
                CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            // The lookup or cast can yield null, so nothing is animated then.
            if (searchPanel == null) return;
            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
