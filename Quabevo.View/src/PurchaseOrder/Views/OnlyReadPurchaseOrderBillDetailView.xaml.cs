/*
 * Code-behind for a WPF Window; the constructor only calls InitializeComponent, so the layout and
 * bindings come entirely from the paired XAML file.
 */
using System.Windows;
using System.Windows.Controls;

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.View.Interface.PurchaseOrderBill;
namespace Quabevo.View.PurchaseOrder.Views
{
	/// <summary>
	/// Interaction logic for OnlyReadPurchaseOrderBillDetailView.xaml
	/// </summary>
	public partial class OnlyReadPurchaseOrderBillDetailView : Window
	{
		public OnlyReadPurchaseOrderBillDetailView()
		{
			this.InitializeComponent();
		}
	}
}
