/*
 * Code-behind for the read purchase requisition bill detail view, whose constructor only builds
 * its XAML-declared controls.
 */
namespace Quabevo.Module.PurchaseRequisition.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// ReadPurchaseRequisitionBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadPurchaseRequisitionBillDetailView : UserControl
    {
        public ReadPurchaseRequisitionBillDetailView()
        {
            InitializeComponent();
        }
    }
}
