/*
 * Declares a contract for view models that expose a readable and writable supplier record.
 */
namespace Quabevo.Module.Product.ViewModels
{
	using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Domain.Modules.Suppliers;

    public interface IProdBillHis
    {
        SupplierInfo SupplierInfo
        {
            get; 
            set;
        }
    }
}
