using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 供应商订购明细表。
    /// </summary>
    public interface ISupplierPurchaseOrderDetailReportViewModel : IScreenViewModel
    {
    }
}
