using System.Windows.Controls;

namespace Quabevo.View.Report.RequisitionProdAggregate
{
    /// <summary>
    /// RequisitionProdAggregateActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class RequisitionProdAggregateActiveReportView : UserControl
    {
        /// <summary>
        /// 物品请购追踪汇总表显示界面
        /// </summary>
        public RequisitionProdAggregateActiveReportView()
        {
        }
    }
}
