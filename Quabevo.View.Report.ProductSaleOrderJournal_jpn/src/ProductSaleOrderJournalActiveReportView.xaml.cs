using System.Windows.Controls;

namespace Quabevo.View.Report.ProductSaleOrderJournal_jpn
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to ProductSaleOrderJournalActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class ProductSaleOrderJournalActiveReportView : UserControl
    {
        public ProductSaleOrderJournalActiveReportView()
        {
            InitializeComponent();
        }
    }
}
