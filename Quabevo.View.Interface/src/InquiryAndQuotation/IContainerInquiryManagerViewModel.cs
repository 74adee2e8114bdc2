/*
 * Container manager marker for inquiry screens; declares no members of its own.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquiryAndQuotation
{
    public interface IContainerInquiryManagerViewModel : IContainerManagerViewModel
    {
    }
}
