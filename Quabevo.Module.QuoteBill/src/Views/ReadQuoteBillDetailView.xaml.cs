/*
 * Code-behind for a quote-bill detail view; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace Quabevo.Module.QuoteBill.Views
{
    public partial class ReadQuoteBillDetailView : UserControl
    {
        public ReadQuoteBillDetailView()
        {
            InitializeComponent();
        }
    }
}
