/*
 * Combines the inquiry detail and read-only detail contracts; adds no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquiryAndQuotation
{
    public interface IReadInquiryDetailViewModel : IInquiryDetailViewModel, IReadDetailViewModel
    {
    }
}
