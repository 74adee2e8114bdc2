using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    /// <summary>
    /// 只读查看入库单
    /// </summary>
    public interface IOnlyReadEnterWarehouseBillDetailViewModel : IEnterWarehouseBillDetailViewModel, IReadDetailViewModel
    {
    }
}
