using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 查看入库单。
    /// </summary>
    public interface IReadEnterWarehouseBillDetailViewModel : IEnterWarehouseBillDetailViewModel, IReadDetailViewModel
    {
    }
}
