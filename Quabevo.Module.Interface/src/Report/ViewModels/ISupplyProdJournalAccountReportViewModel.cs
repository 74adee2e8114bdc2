using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 供货物品流水账。
    /// </summary>
    public interface ISupplyProdJournalAccountReportViewModel : IScreenViewModel
    {
    }
}
