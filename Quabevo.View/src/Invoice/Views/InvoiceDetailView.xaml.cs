/*
 * Code-behind for the invoice detail view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// InvoiceDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceDetailView : UserControl
    {
        public InvoiceDetailView()
        {
            InitializeComponent();
        }
    }
}
