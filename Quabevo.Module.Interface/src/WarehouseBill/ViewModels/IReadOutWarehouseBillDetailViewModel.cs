using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 查看出库单。
    /// </summary>
    public interface IReadOutWarehouseBillDetailViewModel : IOutWarehouseBillDetailViewModel, IReadDetailViewModel
    {
    }
}
