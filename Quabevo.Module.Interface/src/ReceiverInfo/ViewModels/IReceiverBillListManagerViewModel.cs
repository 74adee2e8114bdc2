using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 收货单列表。
    /// </summary>
    public interface IReceiverBillListManagerViewModel : IListManagerViewModel
    {
    }
}
