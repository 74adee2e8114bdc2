using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for PartReadPurchaseRequisitionBillDetailView
    /// </summary>
    public partial class PartReadPurchaseRequisitionBillDetailView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the PartReadPurchaseRequisitionBillDetailView class.
        /// </summary>
        public PartReadPurchaseRequisitionBillDetailView()
        {
            // Loads the XAML so the named buttons, grid and pickers exist before the view model
            // binds.
            InitializeComponent();
        }
    }
}
