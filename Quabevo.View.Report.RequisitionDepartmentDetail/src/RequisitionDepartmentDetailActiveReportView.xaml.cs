using System.Windows.Controls;

namespace Quabevo.View.Report.RequisitionDepartmentDetail
{
    /// <summary>
    ///     Interaction logic for RequisitionDepartmentDetailActiveReportView.xaml
    /// </summary>
    public partial class RequisitionDepartmentDetailActiveReportView:UserControl
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public RequisitionDepartmentDetailActiveReportView()
        {
        }
    }
}
