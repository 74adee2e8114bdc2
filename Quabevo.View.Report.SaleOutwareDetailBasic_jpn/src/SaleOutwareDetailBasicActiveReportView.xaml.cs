using System.Windows.Controls;

namespace Quabevo.View.Report.SaleOutwareDetailBasic_jpn
{
    /// <summary>
    /// The report's view: its conditions bar and the report viewer, joined to SaleOutwareDetailBasicActiveReportViewModel by name and Message.Attach.
    /// </summary>
    public partial class SaleOutwareDetailBasicActiveReportView : UserControl
    {
        public SaleOutwareDetailBasicActiveReportView()
        {
            InitializeComponent();
        }
    }
}
