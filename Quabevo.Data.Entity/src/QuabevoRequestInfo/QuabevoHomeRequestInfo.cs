using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Home;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// QuabevoHomeRequestInfo
    /// </summary>
    public class QuabevoHomeRequestInfo
    {
        /// <summary>
        /// 获取待办事项摘要
        /// </summary>
        public static TodoSummaryResponseInfo GetTodoSummary()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/home/todos/summary")
                .Execute<TodoSummaryResponseInfo>();

            return response;
        }

        public static TodoSummaryResponseInfo GetTodoDetail()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/home/todos/detail")
                .Execute<TodoSummaryResponseInfo>();

            return response;
        }

        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase Ignore(ITodoInfo todoInfo)
        {
            // Wrapping the item in a one-element list keeps the body a JSON array, so the endpoint
            // gets the same format as for a batch.
            return IgnoreAll(new List<ITodoInfo>() { todoInfo });
        }

        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase IgnoreAll(IEnumerable<ITodoInfo> todoInfos)
        {
            var jsonArray = JsonConvertHelper.SerializeObject(todoInfos);

            var response = QuabevoAppSeverRequestBuilder
                .Put("/home/todos/ignore")
                .Param("jsonArray", jsonArray)
                .Execute<QuabevoResponseInfoBase>();

            return response;
        }

        public static QuabevoDataResultResponse GetInvitationCode()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/promotion/invite/code")
                .Execute<QuabevoDataResultResponse>();

            return response;
        }

        public static QuabevoMainAccountResultResponse GetMainAccountVipInfo()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/home/basic")
                .Execute<QuabevoMainAccountResultResponse>();
            return response;
        }

        /// <summary>
        /// 获取首页广告
        /// </summary>
        public static QuabevoHomeAdResponse GetAd()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/home/ad")
                .Execute<QuabevoHomeAdResponse>();
            return response;
        }

    }
}
