using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    /// <summary>
    /// 只读查看出库单
    /// </summary>
    public interface IOnlyReadOutWarehouseBillDetailViewModel : IReadDetailViewModel
    {
    }
}
