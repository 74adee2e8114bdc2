/*
 * Code-behind for the WPF view that shows the warehouse product journal report; its constructor
 * does nothing.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using GrapeCity.ActiveReports;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Report.WarehouseProdJournalAccount
{
    public partial class WarehouseProdJournalAccountActiveReportView
    {
        public WarehouseProdJournalAccountActiveReportView()
        {
        }
    }
}
