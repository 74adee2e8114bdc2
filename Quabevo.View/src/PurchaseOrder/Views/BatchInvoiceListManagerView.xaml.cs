/*
 * Code-behind for the batch invoice list view; the constructor only builds the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.View.PurchaseOrder.ViewModels;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// BatchInvoiceListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInvoiceListManagerView : UserControl
    {
        public BatchInvoiceListManagerView()
        {
            InitializeComponent();
        }
    }
}
