using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.Report.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Report.SalePayInvoiceDetailBasic
{
    public partial class SalePayInvoiceDetailBasicActiveReportView : UserControl
    {

    }
}
