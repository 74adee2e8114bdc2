/*
 * Code-behind for the read-only purchase requisition detail window. Its constructor only loads the
 * XAML.
 */
using System.Windows;
using System.Windows.Markup;











namespace Quabevo.Module.PurchaseRequisition.Views
{
	/// <summary>
	/// OnlyReadPurchaseRequisitionBillDetailView.xaml 的交互逻辑
	/// </summary>
	public partial class OnlyReadPurchaseRequisitionBillDetailView : Window
	{
        public OnlyReadPurchaseRequisitionBillDetailView()
		{
			this.InitializeComponent();
		}
	}
}
