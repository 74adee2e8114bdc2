using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价与报价容器。
    /// </summary>
    public interface IContainerInquireBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
