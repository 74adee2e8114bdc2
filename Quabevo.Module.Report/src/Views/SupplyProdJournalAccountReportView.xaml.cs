/*
 * Code-behind for a WPF user control that adds no behaviour beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Report.Views
{
    /// <summary>
    /// Interaction logic for SupplyProdJournalAccountReportView.xaml
    /// </summary>
    public partial class SupplyProdJournalAccountReportView : UserControl
    {
        public SupplyProdJournalAccountReportView()
        {
            // Without this call, the elements declared in the control's XAML are never created.
            InitializeComponent();
        }
    }
}
