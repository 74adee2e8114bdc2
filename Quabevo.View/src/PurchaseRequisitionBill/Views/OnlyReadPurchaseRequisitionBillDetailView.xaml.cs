using System.Windows;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for OnlyReadPurchaseRequisitionBillDetailView
    /// </summary>
    public partial class OnlyReadPurchaseRequisitionBillDetailView : Window
    {
        /// <summary>
        /// Initializes a new instance of the OnlyReadPurchaseRequisitionBillDetailView class.
        /// </summary>
        public OnlyReadPurchaseRequisitionBillDetailView()
        {
            // A Window, not a UserControl, so it shows as its own top-level window.
            InitializeComponent();
        }
    }
}
