/*
 * Code-behind for the read-only purchase order detail view; its constructor only loads the XAML
 * markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    public partial class ReadPurchaseOrderBillDetailView : UserControl
    {
        public ReadPurchaseOrderBillDetailView()
        {
            InitializeComponent();
        }
    }
}
