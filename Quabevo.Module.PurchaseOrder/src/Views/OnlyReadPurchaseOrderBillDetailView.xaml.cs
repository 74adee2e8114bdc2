/*
 * Code-behind for a read-only bill detail window; its constructor only calls InitializeComponent
 * to build the XAML layout and adds no handlers or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.Module.PurchaseOrder.Views
{
    /// <summary>
    /// Interaction logic for OnlyReadPurchaseOrderBillDetailView.xaml
    /// </summary>
    public partial class OnlyReadPurchaseOrderBillDetailView : Window
    {
        public OnlyReadPurchaseOrderBillDetailView()
        {
            InitializeComponent();  
        }
    }
}
