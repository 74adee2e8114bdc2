using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 库存设置。
    /// </summary>
    public interface IWarehouseInfoDetailViewModel : IDetailViewModel
    {
    }
}
