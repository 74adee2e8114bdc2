/*
 * Code-behind for the read-only invoice detail window, a Window rather than a UserControl.
 */
using System.Windows;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// OnlyReadInvoiceDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadInvoiceDetailView : Window
    {
        public OnlyReadInvoiceDetailView()
        {
            InitializeComponent();
        }
    }
}
