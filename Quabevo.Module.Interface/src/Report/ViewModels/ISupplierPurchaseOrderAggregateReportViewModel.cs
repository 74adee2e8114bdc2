using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 供应商订购汇总表。
    /// </summary>
    public interface ISupplierPurchaseOrderAggregateReportViewModel : IScreenViewModel
    {
    }
}
