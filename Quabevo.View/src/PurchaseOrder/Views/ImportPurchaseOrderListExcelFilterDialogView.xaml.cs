/*
 * Code-behind for a WPF Window whose constructor only builds the content declared in its XAML.
 */
using System.Windows;

namespace Quabevo.View.PurchaseOrder.Views
{
	/// <summary>
	/// Interaction logic for ImportPurchaseOrderListExcelFilterDialogView.xaml
	/// </summary>
	public partial class ImportPurchaseOrderListExcelFilterDialogView : Window
	{
		public ImportPurchaseOrderListExcelFilterDialogView()
		{
			this.InitializeComponent();
		}
	}
}
