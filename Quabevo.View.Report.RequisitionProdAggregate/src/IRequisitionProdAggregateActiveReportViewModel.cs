using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.RequisitionProdAggregate
{
    /// <summary>
    /// 物品请购追踪汇总表报表ViewModel接口
    /// </summary>
    public interface IRequisitionProdAggregateActiveReportViewModel : IChartReportViewModel
    {
        /// <summary>
        /// 隐藏窗体
        /// </summary>
        void HideWindow();
    }
}
