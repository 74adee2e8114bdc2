/*
 * Code-behind for the container invoice manager view; the constructor only loads its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// ContainerInvoiceManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerInvoiceManagerView : UserControl
    {
        public ContainerInvoiceManagerView()
        {
            InitializeComponent();
        }
    }
}
