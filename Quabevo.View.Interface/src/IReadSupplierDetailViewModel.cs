/*
 * Supplier detail contract variant that declares no members of its own.
 */
namespace Quabevo.View.Interface
{
    public interface IReadSupplierDetailViewModel : ISupplierDetailViewModel
    {
    }
}
