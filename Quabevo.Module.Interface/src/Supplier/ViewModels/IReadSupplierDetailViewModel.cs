using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 查看供应商。
    /// </summary>
    public interface IReadSupplierDetailViewModel : ISupplierDetailViewModel, IReadDetailViewModel
    {
    }
}
