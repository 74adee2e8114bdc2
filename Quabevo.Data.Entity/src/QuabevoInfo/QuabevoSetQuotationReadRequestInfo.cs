/*
 * Builds the POST request that marks one quotation as read on the newer service base, sending user
 * id, token and quotation id as form fields.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 已读报价的请求信息
    /// </summary>
    public class QuabevoSetQuotationReadRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoSetQuotationReadRequestInfo() { }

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
            get { return "/quotation/set_read"; }
        }

        public static QuabevoSetQuotationReadRequestInfo New(long userId, string oldToken, long quotationId)
        {
            var result = new QuabevoSetQuotationReadRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            // Each call covers a single quotation, because quotationId holds one value; marking
            // several quotations takes one request per id.
            result.FormData.Set("quotationId", quotationId.ToString());
            return result;
        }
    }
}
