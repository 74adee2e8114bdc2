/*
 * Code-behind for a WPF UserControl; the constructor just calls InitializeComponent, so all visual
 * structure and bindings for this list are defined in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Caliburn.Micro;
using Microsoft.Windows.Controls;

using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Data.Entity;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// PurchaseOrderBillInvoiceMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseOrderBillInvoiceMultiSelectionListManagerView : UserControl
    {
        public PurchaseOrderBillInvoiceMultiSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
