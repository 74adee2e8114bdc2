using System.Windows.Controls;

namespace Quabevo.View.Report.PurchaseProdAggregate
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to PurchaseProdAggregateActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class PurchaseProdAggregateActiveReportView : UserControl
    {
        public PurchaseProdAggregateActiveReportView()
        {
            InitializeComponent();
        }
    }
}
