/*
 * Product detail contract combined with read-detail behaviour, adding no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    public interface IReadProductDetailViewModel : IProductDetailViewModel, IReadDetailViewModel
    {
    }
}
