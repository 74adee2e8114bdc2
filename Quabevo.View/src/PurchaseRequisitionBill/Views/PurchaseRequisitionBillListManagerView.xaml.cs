/*
 * Code-behind for the purchase requisition list view. When the search-more toggle is checked, it
 * expands the search panel inside SearchControl with an animation.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for PurchaseRequisitionBillListManagerView.xaml
    /// </summary>
    public partial class PurchaseRequisitionBillListManagerView : UserControl
    {
        public PurchaseRequisitionBillListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // This finds the element named SearchPanel in SearchControl's visual tree. If no such
            // element exists or it is not a FlowWrapPanel, the handler returns without animating.
            var itemContainer = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as FlowWrapPanel;
            if (itemContainer == null)
            {
                return;
            }

            SearchPanelAnimation.Expand(itemContainer);
        }
    }
}
