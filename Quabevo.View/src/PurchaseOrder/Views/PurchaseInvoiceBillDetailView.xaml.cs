/*
 * Code-behind for the purchase invoice detail view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    public partial class PurchaseInvoiceBillDetailView : UserControl
    {
        public PurchaseInvoiceBillDetailView()
        {
            InitializeComponent();
        }
    }
}
