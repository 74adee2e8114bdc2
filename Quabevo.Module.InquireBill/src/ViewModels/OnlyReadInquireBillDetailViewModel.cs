/*
 * Reuses ReadInquireBillDetailViewModel unchanged under the IOnlyReadInquireBillDetailViewModel
 * interface, which the selection list resolves for its read-only dialog.
 */
namespace Quabevo.Module.InquireBill.ViewModels
{
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Module.Interface.InquireBill.Repositories;
    using Quabevo.Module.Interface.InquireBill.ViewModels;

    /// <summary>
    /// 询价单只读ViewModel
    /// </summary>
    internal class OnlyReadInquireBillDetailViewModel : ReadInquireBillDetailViewModel, IOnlyReadInquireBillDetailViewModel
    {
        public OnlyReadInquireBillDetailViewModel(IInquireBillRepository repository)
            : base(repository)
        {
        }
    }
}
