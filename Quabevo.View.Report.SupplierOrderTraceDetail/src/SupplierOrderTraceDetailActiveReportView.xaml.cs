/*
 * A WPF user control whose constructor only loads its layout from the partial class's XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierOrderTraceDetail
{
    public partial class SupplierOrderTraceDetailActiveReportView : UserControl
    {
        public SupplierOrderTraceDetailActiveReportView()
        {
            this.InitializeComponent();
        }
	}
}
