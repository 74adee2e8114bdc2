using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;

namespace Quabevo.Data.Service.Interface.InquiryAndQuotation
{
    /// <summary>
    /// Quotations answering the user's portal inquiries.
    /// </summary>
    public interface IQuotationInfoService
    {
        /// <summary>
        /// The quotation in full; null on error, with responseInfo.ErrMsg set.
        /// </summary>
        QuotationInfo GetMirror(QuotationInfo info, out QuabevoDetailQuotationResponseInfo responseInfo);

        /// <summary>
        /// Marks the quotation as read on the portal.
        /// </summary>
        void SetReadFlag(QuotationInfo info);
    }
}
