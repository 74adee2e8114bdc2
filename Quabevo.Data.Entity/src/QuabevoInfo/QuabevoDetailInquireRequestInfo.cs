/*
 * Builds the POST request for one inquiry's details on the newer service base, with every value
 * sent as form data rather than in the query string.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 查询询价单详情请求信息
    /// </summary>
    public class QuabevoDetailInquireRequestInfo : QuabevoSoaRequestInfoBase
    {
        /// <summary>
        /// Private so New is the only way to build one, and every instance carries the three form
        /// fields.
        /// </summary>
        private QuabevoDetailInquireRequestInfo() { }

        /// <summary>
        /// HTTP请求方法
        /// </summary>
        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.POST; }
        }

        /// <summary>
        /// 询比价地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/inquiry/show"; }
        }

        /// <summary>
        ///  create one
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="oldToken"></param>
        /// <param name="inquiryId"></param>
        /// <returns></returns>
        public static QuabevoDetailInquireRequestInfo New(long userId, string oldToken, long inquiryId)
        {
            // The user id and inquiry id are sent as decimal text from long.ToString, and oldToken
            // is stored exactly as the caller passed it.
            var result = new QuabevoDetailInquireRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            result.FormData.Set("inquiryId", inquiryId.ToString());
            return result;
        }
    }
}
