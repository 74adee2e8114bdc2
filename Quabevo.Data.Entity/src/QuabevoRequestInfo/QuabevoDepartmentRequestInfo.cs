/*
 * Sends department create, read, update and delete requests to the /departs endpoints. Each method
 * builds one request on QuabevoAppSeverRequestBuilder and returns the typed response unchanged,
 * with no shared state. Creation posts the whole Department as JSON, editing puts the same JSON to
 * the route of info.Id, and detail and delete address one department by id.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 部门请求
    /// </summary>
    public class QuabevoDepartmentRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoDepartmentListResponse GetList()
        {
            // GET with no parameters; the full list comes back in one response, with no paging
            // here.
            return QuabevoAppSeverRequestBuilder.Get("/departs").Execute<QuabevoDepartmentListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoDepartmentDetailResponse GetDetail(long id)
        {
            // The id fills {0}, so id 7 requests "/departs/7".
            return QuabevoAppSeverRequestBuilder.Get("/departs/{0}", id).Execute<QuabevoDepartmentDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(Department info)
        {
            // The whole Department goes in the single json parameter, and no id is placed in the
            // route, unlike SaveEdit.
            return QuabevoAppSeverRequestBuilder.Post("/departs")
                                             .Param("json",JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(Department info)
        {
            // info.Id picks the route, so it must be set to the department being edited; the same
            // object is also serialized whole into json.
            return QuabevoAppSeverRequestBuilder.Put("/departs/{0}", info.Id)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(long id)
        {
            // Returns the delete-specific response type rather than the base type the saves use.
            return QuabevoAppSeverRequestBuilder.Delete("/departs/{0}", id).Execute<QuabevoDeleteResponse>();
        }
    }
}
