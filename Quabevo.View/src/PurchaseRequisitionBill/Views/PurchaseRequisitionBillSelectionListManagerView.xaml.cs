using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.PurchaseRequisitionBill.Views
{
    /// <summary>
    /// Interaction logic for PurchaseRequisitionBillSelectionListManagerView
    /// </summary>
    public partial class PurchaseRequisitionBillSelectionListManagerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the PurchaseRequisitionBillSelectionListManagerView class.
        /// </summary>
        public PurchaseRequisitionBillSelectionListManagerView()
        {
            // Its only named control is txtSearch, which Caliburn.Micro binds to the view model by
            // name.
            InitializeComponent();
        }
    }
}
