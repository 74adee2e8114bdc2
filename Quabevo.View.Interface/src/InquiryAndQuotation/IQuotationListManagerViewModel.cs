/*
 * Declares a list manager view model contract that takes an InquiryInfo as its superior info and
 * resets a download interval.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.InquiryAndQuotation;

namespace Quabevo.View.Interface.InquiryAndQuotation
{
    public interface IQuotationListManagerViewModel : IListManagerViewModel
    {
        void SetSuperiorInfo(InquiryInfo info);

        /// <summary>
        /// The interval is passed as a double.
        /// </summary>
        void ResetDownloadInterval(double m);
    }
}
