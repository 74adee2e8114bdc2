using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 拆分询价单。
    /// </summary>
    public interface IInquireBillSplitDetailViewModel : IDetailViewModel
    {
    }
}
