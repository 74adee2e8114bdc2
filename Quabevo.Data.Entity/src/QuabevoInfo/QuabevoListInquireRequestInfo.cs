/*
 * Builds the POST request that lists inquiries on the newer service base; it carries only the user
 * id and token as form fields, with no filter or paging values.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.RequestInfoBase;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 查询询价单列表请求信息
    /// </summary>
    public class QuabevoListInquireRequestInfo : QuabevoSoaRequestInfoBase
    {
        private QuabevoListInquireRequestInfo() { }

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
            get { return "/inquiry/list"; }
        }

        /// <summary>
        /// create one
        /// </summary>
        /// <param name="userId"> </param>
        /// <param name="oldToken"></param>
        /// <returns></returns>
        public static QuabevoListInquireRequestInfo New(long userId, string oldToken)
        {
            // userId becomes decimal text such as "42", while oldToken is stored as given, so the
            // request holds exactly what the caller passed.
            var result = new QuabevoListInquireRequestInfo();
            result.FormData.Set("userId", userId.ToString());
            result.FormData.Set("token", oldToken);
            return result;
        }
    }
}
