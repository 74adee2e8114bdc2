/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// SaleInvoiceBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleInvoiceBillDetailView : UserControl
    {

        public SaleInvoiceBillDetailView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
