using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价单编辑。
    /// </summary>
    public interface IInquireBillDetailViewModel : IDetailViewModel
    {
    }
}
