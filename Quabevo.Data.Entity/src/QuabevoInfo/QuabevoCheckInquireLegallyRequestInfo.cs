/*
 * Builds the POST request that asks the old-style service whether an inquiry prefix is legal.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 检查询比价前缀是否合法操作请求信息
    /// </summary>
    public class QuabevoCheckInquireLegallyRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoCheckInquireLegallyRequestInfo() { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.POST; }
        }

        /// <summary>
        /// 询比价用部分Url地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/inquiry/client/deploy_inquiry/prefix"; }
        }

        public static QuabevoCheckInquireLegallyRequestInfo New<T>(string loginName,T entity)
        {
            var result = new QuabevoCheckInquireLegallyRequestInfo();
            // The login name goes through the base's query-string helper first, then the entity is
            // handed to its JSON form-data helper; T can be any entity type.
            result.AddQueryStringDataForPost(loginName);
            result.AddFomDataCollJson_(entity);
            
            return result;
        }
    }
}
