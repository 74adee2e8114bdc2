/*
 * Inquiry bill detail marker; inherits IInquireBillDetailViewModel and adds nothing.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    public interface IPartReadInquireBillDetailViewModel : IInquireBillDetailViewModel
    {
    }
}
