using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierReturnedDetail
{
    /// <summary>
    /// SupplierReturnedDetailActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierReturnedDetailActiveReportView : UserControl
    {

    }
}
