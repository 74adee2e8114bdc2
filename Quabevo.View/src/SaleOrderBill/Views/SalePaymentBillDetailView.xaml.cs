/*
 * Code-behind of a WPF user control with an empty body apart from loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// SalePaymentBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SalePaymentBillDetailView : UserControl
    {

        public SalePaymentBillDetailView()
        {
            // Instantiates everything declared in the markup.
            InitializeComponent();
        }
    }
}
