/*
 * A WPF user control whose code-behind only loads the content declared in its XAML in the
 * constructor. It has no state, event handlers or other logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using GrapeCity.ActiveReports.Viewer.Wpf;
namespace Quabevo.View.Report.SupplierPaymentRecordJournalAccount
{
    /// <summary>
    /// Interaction logic for SupplierPaymentRecordJournalAccountActiveReportView.xaml
    /// </summary>
    public partial class SupplierPaymentRecordJournalAccountActiveReportView : UserControl
    {
        public SupplierPaymentRecordJournalAccountActiveReportView()
        {
            InitializeComponent();
        }
    }
}
