using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 入库单列表。
    /// </summary>
    public interface IEnterWarehouseBillListManagerViewModel : IListManagerViewModel
    {
    }
}
