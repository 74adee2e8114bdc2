/*
 * WPF user control whose layout and bindings come entirely from its XAML markup; the code adds no
 * behavior.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.ProductOrderJournalAccount
{
    /// <summary>
    /// ProductOrderJournalAccountReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductOrderJournalAccountActiveReportView : UserControl
    {
        public ProductOrderJournalAccountActiveReportView()
        {
            // Builds the XAML-defined element tree, so named child elements are usable only after
            // this call.
            InitializeComponent();
        }
    }
}
