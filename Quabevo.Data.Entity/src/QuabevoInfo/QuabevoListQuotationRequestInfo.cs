/*
 * Builds the POST request that lists the quotations for one inquiry on the newer service base,
 * with user id, token and inquiry id as form fields.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 查询报价单列表请求信息
    /// </summary>
    public class QuabevoListQuotationRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoListQuotationRequestInfo() { }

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
            get { return "/quotation/list"; }
        }

        public static QuabevoListQuotationRequestInfo New(long userId, string oldToken, long inquiryId)
        {
            var result = new QuabevoListQuotationRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            // inquiryId selects which inquiry's quotations are listed; it is sent as decimal text,
            // so 1001 becomes "1001".
            result.FormData.Set("inquiryId", inquiryId.ToString());
            return result;
        }
    }
}
