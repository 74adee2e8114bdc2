/*
 * Code-behind for the single-selection invoice list view; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// InvoiceSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceSelectionListManagerView : UserControl
    {
        public InvoiceSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
