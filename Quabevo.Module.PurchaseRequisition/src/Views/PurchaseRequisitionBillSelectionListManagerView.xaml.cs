/*
 * Code-behind for the user control listing purchase requisition bills for selection. Its
 * constructor does nothing except load the XAML markup.
 */
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Domain.Modules.Bills;


namespace Quabevo.Module.PurchaseRequisition.Views
{
	/// <summary>
	/// PurchaseRequisitionBillSelectionListManagerView.xaml 的交互逻辑
	/// </summary>
	 public partial class PurchaseRequisitionBillSelectionListManagerView : UserControl
    {
        public PurchaseRequisitionBillSelectionListManagerView()
        {
            this.InitializeComponent();
        }
    }
}
