/*
 * WPF user control code-behind; its layout and bindings all come from the XAML markup.
 */
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// PurchaseOrderBillSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseOrderBillSelectionListManagerView:UserControl
    {
        public PurchaseOrderBillSelectionListManagerView()
        {
            // Loads the XAML; the markup's named elements stay null until this runs.
            this.InitializeComponent();
        }


    }

}
