using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 出库单列表。
    /// </summary>
    public interface IOutWarehouseBillListManagerViewModel : IListManagerViewModel
    {
        void RefreshData();
    }
}
