using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商分组编辑。
    /// </summary>
    public interface ISupplierGroupDetailViewModel : IDetailViewModel
    {
    }
}
