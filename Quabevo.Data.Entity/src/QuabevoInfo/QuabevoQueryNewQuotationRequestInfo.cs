/*
 * Builds the POST request that queries new quotations on the newer service base, sending only the
 * user id and token as form fields.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 查询新报价的请求信息
    /// </summary>
    public class QuabevoQueryNewQuotationRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoQueryNewQuotationRequestInfo() { }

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
            get { return "/quotation/query_new"; }
        }

        public static QuabevoQueryNewQuotationRequestInfo New(long userId, string oldToken)
        {
            // Nothing narrows the query beyond userId and token, and the private constructor makes
            // New the only entry point.
            var result = new QuabevoQueryNewQuotationRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            return result;
        }
    }
}
