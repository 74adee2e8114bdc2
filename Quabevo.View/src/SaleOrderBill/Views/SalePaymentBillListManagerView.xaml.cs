/*
 * Code-behind for a WPF user control that does no work besides building the layout from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// SalePaymentBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SalePaymentBillListManagerView : UserControl
    {

        public SalePaymentBillListManagerView()
        {
            // Named elements become usable only after this call.
            InitializeComponent();
        }
    }
}
