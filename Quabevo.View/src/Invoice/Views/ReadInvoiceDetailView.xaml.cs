/*
 * Code-behind for the read invoice detail view; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// ReadInvoiceDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadInvoiceDetailView : UserControl
    {
        public ReadInvoiceDetailView()
        {
            InitializeComponent();
        }
    }
}
