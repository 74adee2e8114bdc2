using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 采购物品流水账。
    /// </summary>
    public interface IPurchaseProdJournalAccountReportViewModel : IScreenViewModel
    {
    }
}
