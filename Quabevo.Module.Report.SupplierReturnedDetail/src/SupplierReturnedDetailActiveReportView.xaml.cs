/*
 * Code-behind for the report view; its constructor only loads the XAML-defined components.
 */
namespace Quabevo.Module.Report.SupplierReturnedDetail
{
    public partial class SupplierReturnedDetailActiveReportView
    {
        public SupplierReturnedDetailActiveReportView()
        {
            this.InitializeComponent();
        }
    }
}
