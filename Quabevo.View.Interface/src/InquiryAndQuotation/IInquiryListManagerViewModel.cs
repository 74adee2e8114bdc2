/*
 * Declares a list manager view model contract that refreshes its data, given a current bill
 * number.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.InquiryAndQuotation
{
    public interface IInquiryListManagerViewModel : IListManagerViewModel
    {
        void RefreshData(string currentBillNo);
    }
}
