/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows.Controls;

namespace Quabevo.Module.Report.SupplierOrderJournalAccount
{
    public partial class SupplierOrderJournalAccountActiveReportView : UserControl
    {
        public SupplierOrderJournalAccountActiveReportView()
        {
            // Loads the markup layout; until this runs, elements named in the XAML are still null.
            InitializeComponent();
        }
    }
}
