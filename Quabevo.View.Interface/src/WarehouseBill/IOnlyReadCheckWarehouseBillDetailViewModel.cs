using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    /// <summary>
    /// 只读查看盘点单
    /// </summary>
    public interface IOnlyReadCheckWarehouseBillDetailViewModel : IReadDetailViewModel
    {
    }
}
