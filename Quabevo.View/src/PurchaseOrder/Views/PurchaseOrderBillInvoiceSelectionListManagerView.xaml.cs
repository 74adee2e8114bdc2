/*
 * Code-behind for a WPF UserControl whose constructor only calls InitializeComponent, leaving
 * layout and bindings to the paired XAML file.
 */
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

using System.Windows;
using System.Windows.Media.Animation;


namespace Quabevo.View.PurchaseOrder.Views
{ 
    /// <summary>
	/// PurchaseOrderBillInvoiceSelectionListManagerView.xaml 的交互逻辑
	/// </summary>
    public partial class PurchaseOrderBillInvoiceSelectionListManagerView : UserControl
    {
        public PurchaseOrderBillInvoiceSelectionListManagerView()
        {
            InitializeComponent();
        }

    }
}
