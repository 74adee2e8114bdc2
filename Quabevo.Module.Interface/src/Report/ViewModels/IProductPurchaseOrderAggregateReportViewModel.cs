using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 物品订购汇总表。
    /// </summary>
    public interface IProductPurchaseOrderAggregateReportViewModel : IScreenViewModel
    {
    }
}
