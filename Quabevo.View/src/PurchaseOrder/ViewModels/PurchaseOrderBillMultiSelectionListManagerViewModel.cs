/*
 * Behaves exactly like the purchase order bill selection list, except that it reports Multiple as
 * its selection mode, so several bills can be picked at once.
 */
using System.Windows.Controls;
using Quabevo.View.Interface.PurchaseOrderBill;


namespace Quabevo.View.PurchaseOrder.ViewModels
{
	internal class PurchaseOrderBillMultiSelectionListManagerViewModel : 
		PurchaseOrderBillSelectionListManagerViewModel, IPurchaseOrderBillMultiSelectionListManagerViewModel, IPurchaseOrderBillSelectionListManagerViewModel
	{
		public override SelectionMode SelectMode
		{
			get
			{
				return SelectionMode.Multiple;
			}
		}
	}
}
