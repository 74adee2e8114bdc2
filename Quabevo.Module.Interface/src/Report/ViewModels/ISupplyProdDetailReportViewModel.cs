using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 供货物品明细表。
    /// </summary>
    public interface ISupplyProdDetailReportViewModel : IScreenViewModel
    {
    }
}
