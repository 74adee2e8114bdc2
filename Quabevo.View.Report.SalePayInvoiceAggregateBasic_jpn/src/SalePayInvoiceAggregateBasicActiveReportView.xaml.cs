using System.Windows.Controls;

namespace Quabevo.View.Report.SalePayInvoiceAggregateBasic_jpn
{
    public partial class SalePayInvoiceAggregateBasicActiveReportView : UserControl
    {

    }
}
