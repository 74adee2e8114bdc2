/*
 * Sends employee requests to the /employees endpoints: list, detail, a pre-create fetch for
 * opening the new-employee page, create, edit and delete. Each method builds one request on
 * QuabevoAppSeverRequestBuilder and returns the typed response unchanged, with no state kept
 * between calls. Create and edit both serialize the whole Employee into a json parameter; edit
 * additionally routes by info.Id, and detail and delete route by id.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 员工请求
    /// </summary>
    public class QuabevoEmployeeRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoEmployeeListResponse GetList()
        {
            // GET with no parameters; no paging or filtering is sent.
            return QuabevoAppSeverRequestBuilder.Get("/employees").Execute<QuabevoEmployeeListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoEmployeeDetailResponse GetDetail(long id)
        {
            // The id fills {0}, so id 3 requests "/employees/3".
            return QuabevoAppSeverRequestBuilder.Get("/employees/{0}", id).Execute<QuabevoEmployeeDetailResponse>();
        }

        /// <summary>
        /// 新建预先获取 打开页面 
        /// </summary>
        /// <returns></returns>
        public static QuabevoEmployeeWillNewResponse WillNew()
        {
            // Fetches what the new-employee page needs before any save, with no parameters.
            return QuabevoAppSeverRequestBuilder.Get("/employees/pre/create")
                                             .Execute<QuabevoEmployeeWillNewResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(Employee info)
        {
            // POST of the serialized Employee; the route carries no id, and the result type is the
            // data-result response.
            return QuabevoAppSeverRequestBuilder.Post("/employees")
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(Employee info)
        {
            // info.Id selects the employee in the route and must be set; the same object, id
            // included, also goes whole into json.
            return QuabevoAppSeverRequestBuilder.Put("/employees/{0}",info.Id)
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
            // Returns the delete-specific response type.
            return QuabevoAppSeverRequestBuilder.Delete("/employees/{0}", id).Execute<QuabevoDeleteResponse>();
        }
    }
}
