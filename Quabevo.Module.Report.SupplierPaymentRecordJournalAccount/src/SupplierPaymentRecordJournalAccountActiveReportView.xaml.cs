/*
 * Code-behind for the supplier payment record report view; the constructor has an empty body and
 * sets up no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Interface.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.Module.Report.SupplierPaymentRecordJournalAccount
{
    public partial class SupplierPaymentRecordJournalAccountActiveReportView : UserControl
    {
        public SupplierPaymentRecordJournalAccountActiveReportView()
        {
        }
    }
}
