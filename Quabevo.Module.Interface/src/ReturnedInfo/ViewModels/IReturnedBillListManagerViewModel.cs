using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReturnedInfo.ViewModels
{
    /// <summary>
    /// 退货单列表。
    /// </summary>
    public interface IReturnedBillListManagerViewModel : IListManagerViewModel
    {
    }
}
