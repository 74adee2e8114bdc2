using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 供货物品汇总表。
    /// </summary>
    public interface ISupplyProdAggregateReportViewModel : IScreenViewModel
    {
    }
}
