/*
 * Builds a GET request to the old-style service that deletes several inquiries at once, carrying
 * the token, the login name and a comma-joined id list in the query string.
 */
using Quabevo.Core.Common.SOACaller;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 删除指定询比价单的请求信息
    /// </summary>
    public class QuabevoDeleteInquireRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoDeleteInquireRequestInfo() { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.GET; }
        }

        /// <summary>
        /// 询比价用部分Url地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/inquiry/client/delete"; }
        }

        public static QuabevoDeleteInquireRequestInfo New(string loginName, IList<long> quabevoInquireIds)
        {
            // Joins ids with commas: [3, 7] becomes "3,7," and is trimmed to "3,7"; an empty list
            // yields an empty string, and a null list throws from Aggregate.
            var strIds = quabevoInquireIds.Aggregate(string.Empty, (current, id) => current + (id + ",")).TrimEnd(',');
            var result = new QuabevoDeleteInquireRequestInfo();

            result.AddQueryStringDataToken(loginName);
            result.QueryStringData.Set("logonUserName", loginName);
            result.QueryStringData.Set("inquiryIds", strIds);

            // Called last, after logonUserName and inquiryIds are already set.
            result.AddQueryStringDataForGet();
            return result;
        }
    }
}
