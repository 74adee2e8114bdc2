/*
 * Static calls for allocation bills on the app server's allocwares endpoints: list and search
 * tips, detail by code, a pre-create template, create, edit and batch delete. Each goes through
 * QuabevoAppSeverRequestBuilder, so every URL carries the current encoded user id as a path
 * segment and every request gets the token and signature headers. Whole objects are serialized to
 * JSON and sent as a single parameter named json or jsonArray.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Warehouse;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 调拨单请求体
    /// </summary>
    public class QuabevoAllocateRequestInfo
    {


        /// <summary>
        /// 获取搜索列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="perPage"></param>
        /// <param name="key"></param>
        /// <param name="checkStart"></param>
        /// <param name="checkEnd"></param>
        /// <param name="warehouseNameIn"></param>
        /// <param name="warehouseNameOut"></param>
        /// <returns></returns>
        public static QuabevoAllocateBillInfoListResponse GetList(int page, int perPage, string key = null, string checkStart = null, string checkEnd = null
            , string warehouseNameIn = null, string warehouseNameOut = null)
        {
            // Paging values go out as strings, and the checkStart and checkEnd arguments are sent
            // under the names begDate and endDate. The warehouse filters keep their own names. The
            // date strings are passed as given, so matching the expected format is the caller's
            // job.
            var result = QuabevoAppSeverRequestBuilder.Post("/allocwares/list")
                .Param("page", page.ToString()).Param("perPage", perPage.ToString())
                .ParamOptional("key", key)
                .ParamOptional("begDate", checkStart)
                .ParamOptional("endDate", checkEnd)
                .ParamOptional("warehouseNameIn", warehouseNameIn)
                .ParamOptional("warehouseNameOut", warehouseNameOut)
                .Execute<QuabevoAllocateBillInfoListResponse>();
            return result;
        }

        /// <summary>
        /// 获取搜索提示
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // key is inserted into the URL by string formatting, not URL-encoded; GetUrl only
            // rewrites '+' to %2B, so other reserved characters such as & or # would change the
            // query.
            return QuabevoAppSeverRequestBuilder.Get("/allocwares/search/tips?key={0}", key)
                 .Execute<QuabevoListSearchTipResponse>();
        }

        /// <summary>
        /// 查询详细
        /// </summary>
        /// <returns></returns>
        public static QuabevoAllocateBillInfoDetailResponse GetDetail(string code)
        {
            return QuabevoAppSeverRequestBuilder.Get("/allocwares/{0}", code).Execute<QuabevoAllocateBillInfoDetailResponse>();
        }

        /// <summary>
        /// 将要新建的调拨单
        /// </summary>
        /// <returns></returns>
        public static QuabevoAllocateBillInfoWillNewResponse WillNew()
        {
            return QuabevoAppSeverRequestBuilder.Get("/allocwares/pre/create")
                .Execute<QuabevoAllocateBillInfoWillNewResponse>();
        }

        /// <summary>
        /// 保存新建调拨单信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(AllocateBillInfo info)
        {
            // Create uses POST on the collection, while SaveEdit uses PUT on /allocwares/{BillNo},
            // so info.BillNo must be set before editing.
            return QuabevoAppSeverRequestBuilder.Post("/allocwares")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 保存编辑调拨单信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(AllocateBillInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Put("/allocwares/{0}", info.BillNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(System.Collections.Generic.IList<string> codes)
        {
            // The codes travel as one JSON array under jsonArray on a DELETE to the collection
            // URL, so one call removes several bills.
            return
                QuabevoAppSeverRequestBuilder.Delete("/allocwares")
                    .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                    .Execute<QuabevoDeleteResponse>();
        }
    }

}
