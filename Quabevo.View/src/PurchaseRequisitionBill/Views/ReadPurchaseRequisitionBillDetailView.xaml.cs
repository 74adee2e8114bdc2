using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for ReadPurchaseRequisitionBillDetailView
    /// </summary>
    public partial class ReadPurchaseRequisitionBillDetailView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ReadPurchaseRequisitionBillDetailView class.
        /// </summary>
        public ReadPurchaseRequisitionBillDetailView()
        {
            // Creates the back, modify and copy buttons and the grid named in XAML.
            InitializeComponent();
        }
    }
}
