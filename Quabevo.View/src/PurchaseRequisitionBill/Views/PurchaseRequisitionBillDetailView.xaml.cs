/*
 * Code-behind for a purchase requisition bill detail user control; it only loads its XAML-defined
 * component tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for PurchaseRequisitionBillDetailView
    /// </summary>
    public partial class PurchaseRequisitionBillDetailView : UserControl
    {
        public PurchaseRequisitionBillDetailView()
        {
            InitializeComponent();
        }
    }
}
