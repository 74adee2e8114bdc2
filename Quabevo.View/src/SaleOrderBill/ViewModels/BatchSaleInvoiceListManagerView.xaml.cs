/*
 * Code-behind of a WPF user control that does nothing beyond building its layout from the paired
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// BatchSaleInvoiceListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchSaleInvoiceListManagerView : UserControl
    {

        public BatchSaleInvoiceListManagerView()
        {
            // Without this call the control would show no content.
            InitializeComponent();
        }
    }
}
