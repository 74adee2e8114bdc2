/*
 * Code-behind for the purchase invoice list view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    public partial class PurchaseInvoiceBillListManagerView : UserControl
    {
        public PurchaseInvoiceBillListManagerView()
        {
            InitializeComponent();
        }
    }
}
