/*
 * Marker interface for the product container view; it declares no members.
 */
namespace Quabevo.View.Interface
{
    public interface IContainerProductManagerView
    {
    }
}
