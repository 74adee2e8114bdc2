using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 采购物品汇总表。
    /// </summary>
    public interface IPurchaseProdAggregateReportViewModel : IScreenViewModel
    {
    }
}
