using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 报价单容器。
    /// </summary>
    public interface IContainerQuoteBillManagerViewModel : IContainerManagerViewModel
    {
    }
}
