/*
 * Code-behind for a WPF Window that only builds its XAML-declared content.
 */
using System.Windows;

namespace Quabevo.View.PurchaseOrder.Views
{
	/// <summary>
	/// PreviewPurchaseOrderBillListView.xaml 的交互逻辑
	/// </summary>
	public partial class PreviewPurchaseOrderBillListView : Window
	{
		public PreviewPurchaseOrderBillListView()
		{
			this.InitializeComponent();
		}
	}
}
