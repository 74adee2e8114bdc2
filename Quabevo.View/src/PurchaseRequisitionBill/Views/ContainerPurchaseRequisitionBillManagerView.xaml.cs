using System.Windows.Controls;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for ContainerPurchaseRequisitionBillManagerView
    /// </summary>
    public partial class ContainerPurchaseRequisitionBillManagerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ContainerPurchaseRequisitionBillManagerView class.
        /// </summary>
        public ContainerPurchaseRequisitionBillManagerView()
        {
            // Builds the tree, splitter, report button and ActiveItem host from XAML before
            // anything uses them.
            InitializeComponent();
        }
    }
}
