/*
 * Code-behind for the purchase requisition bill list view, whose constructor only builds the
 * layout declared in XAML.
 */
namespace Quabevo.Module.PurchaseRequisition.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// PurchaseRequisitionBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseRequisitionBillListManagerView : UserControl
    {
        public PurchaseRequisitionBillListManagerView()
        {
            this.InitializeComponent();
        }
    }
}
