using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 采购物品明细表。
    /// </summary>
    public interface IPurchaseProdDetailReportViewModel : IScreenViewModel
    {
    }
}
