/*
 * Code-behind for the multi-selection invoice list view; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// InvoiceMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceMultiSelectionListManagerView : UserControl
    {
        public InvoiceMultiSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
