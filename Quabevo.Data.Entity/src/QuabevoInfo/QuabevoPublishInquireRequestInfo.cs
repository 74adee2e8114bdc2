/*
 * Builds the POST request that publishes an inquiry to the old-style service, posting to the bare
 * /inquiry/client path.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 发布询比价操作请求信息
    /// </summary>
    public class QuabevoPublishInquireRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoPublishInquireRequestInfo() { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.POST; }
        }

        /// <summary>
        /// 询比价用部分Url地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/inquiry/client"; }
        }

        /// <summary>
        /// Same construction as the prefix check: the login name goes through the query-string
        /// helper, then the entity goes through the JSON form-data helper.
        /// </summary>
        public static QuabevoPublishInquireRequestInfo New<T>(string loginName, T entity)
        {
            var result = new QuabevoPublishInquireRequestInfo();
            result.AddQueryStringDataForPost(loginName);
            result.AddFomDataCollJson_(entity);
            return result;
        }
    }
}
