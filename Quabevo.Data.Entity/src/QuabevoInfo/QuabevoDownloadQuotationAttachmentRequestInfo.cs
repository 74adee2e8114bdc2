/*
 * Builds the POST request that fetches a quotation attachment on the newer service base, where the
 * attachment is named by an already-encoded id string rather than a numeric id.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 下载报价附件请求信息
    /// </summary>
    public class QuabevoDownloadQuotationAttachmentRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoDownloadQuotationAttachmentRequestInfo() { }

        /// <summary>
        /// HTTP请求方法
        /// </summary>
        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.POST; }
        }

        /// <summary>
        /// 询比价用基地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/quotation/get_attach"; }
        }

        public static QuabevoDownloadQuotationAttachmentRequestInfo New(long userId, string oldToken, string idEnc)
        {
            var result = new QuabevoDownloadQuotationAttachmentRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            // idEnc is stored untouched under attachmentIdEnc, so whatever encoding the caller
            // applied is what the request carries.
            result.FormData.Set("attachmentIdEnc", idEnc);
            return result;
        }
    }
}
