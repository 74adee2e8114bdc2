namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 只读查看入库单。
    /// </summary>
    public interface IOnlyReadEnterWarehouseBillDetailViewModel : IReadEnterWarehouseBillDetailViewModel
    {
    }
}
