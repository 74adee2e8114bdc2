namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 只读查看出库单。
    /// </summary>
    public interface IOnlyReadOutWarehouseBillDetailViewModel : IReadOutWarehouseBillDetailViewModel
    {
    }
}
