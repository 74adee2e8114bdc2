/*
 * Defines an interface whose implementers expose one readable and writable string property.
 */
namespace Quabevo.Module.Supplier.ViewModels {
    public interface ISupplierBillHis {
        string ProdNo { get; set; }
    }
}
