/*
 * Inquiry detail contract that adds one read-only property returning a container manager view
 * model.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquiryAndQuotation
{
    public interface IInquiryDetailViewModel : IDetailViewModel
    {
        IContainerManagerViewModel ContainerViewModel { get; }
    }
}
