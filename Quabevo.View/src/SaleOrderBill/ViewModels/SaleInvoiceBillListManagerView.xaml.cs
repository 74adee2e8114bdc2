/*
 * Code-behind of a WPF user control with no logic of its own besides loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// SaleInvoiceBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleInvoiceBillListManagerView : UserControl
    {

        public SaleInvoiceBillListManagerView()
        {
            // Until this runs, no named elements from the markup exist.
            InitializeComponent();
        }
    }
}
