namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 只读查看供应商。
    /// </summary>
    public interface IOnlyReadSupplierDetailViewModel : IReadSupplierDetailViewModel
    {
    }
}
