using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierPurchaseOrderAggregate
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to SupplierPurchaseOrderAggregateActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class SupplierPurchaseOrderAggregateActiveReportView : UserControl
    {
        public SupplierPurchaseOrderAggregateActiveReportView()
        {
            InitializeComponent();
        }
    }
}
