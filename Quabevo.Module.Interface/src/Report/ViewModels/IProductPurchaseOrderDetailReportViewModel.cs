using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 物品订购明细表。
    /// </summary>
    public interface IProductPurchaseOrderDetailReportViewModel : IScreenViewModel
    {
    }
}
