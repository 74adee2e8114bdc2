using System.Collections.Generic;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;

namespace Quabevo.Data.Service.Interface.InquiryAndQuotation
{
    /// <summary>
    /// Inquiries published on the portal, read through its service with the signed-in user; the
    /// inquiry screen's bill service.
    /// </summary>
    public interface IInquiryInfoService : ICommonHandler<InquiryInfo>
    {
        /// <summary>
        /// The user's inquiries; responseInfo.ErrMsg is set when the service could not be reached
        /// or refused, and the list is then empty.
        /// </summary>
        List<InquiryInfo> GetInquireInfos(out QuabevoListInquireResponseInfo responseInfo);

        /// <summary>
        /// The inquiry in full, with products and attachments; null on error or for a null info.
        /// </summary>
        InquiryInfo GetMirror(InquiryInfo info, out QuabevoDetailInquireResponseInfo responseInfo);
    }
}
