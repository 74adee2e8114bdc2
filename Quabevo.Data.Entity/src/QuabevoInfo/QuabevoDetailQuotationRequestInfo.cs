/*
 * Builds the POST request for one quotation's details on the newer service base, sending user id,
 * token and quotation id as form fields; the private constructor leaves New as the only way to
 * create it.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 查询报价单详情请求信息
    /// </summary>
    public class QuabevoDetailQuotationRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoDetailQuotationRequestInfo() { }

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
            get { return "/quotation/show"; }
        }

        public static QuabevoDetailQuotationRequestInfo New(long userId, string oldToken, long quotationId)
        {
            var result = new QuabevoDetailQuotationRequestInfo();
            // Same userId and token pair as the other newer-base requests; only the third key,
            // quotationId, differs.
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            result.FormData.Set("quotationId", quotationId.ToString());
            return result;
        }
    }
}
