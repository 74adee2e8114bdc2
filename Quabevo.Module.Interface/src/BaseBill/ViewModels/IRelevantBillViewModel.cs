using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.BaseBill.ViewModels
{
    /// <summary>
    /// 相关单据界面。
    /// </summary>
    public interface IRelevantBillViewModel : IDetailViewModel
    {
    }
}
