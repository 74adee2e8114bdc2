/*
 * Code-behind for the quote-bill selection list view; its constructor only loads the layout
 * declared in XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.QuoteBill.Views
{
    /// <summary>
    /// Interaction logic for QuoteBillSelectionListManagerView.xaml
    /// </summary>
    public partial class QuoteBillSelectionListManagerView : UserControl
    {
        public QuoteBillSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
