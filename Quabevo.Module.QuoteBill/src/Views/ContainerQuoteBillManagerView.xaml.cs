/*
 * Code-behind for the quote-bill container view; its constructor only loads the layout declared in
 * XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.QuoteBill.Views
{
    /// <summary>
    /// Interaction logic for ContainerQuoteBillManagerView.xaml
    /// </summary>
    public partial class ContainerQuoteBillManagerView : UserControl
    {
        public ContainerQuoteBillManagerView()
        {
            this.InitializeComponent();
        }
    }
}
