/*
 * Static calls for stock-check bills on the app server through QuabevoAppSeverRequestBuilder, so
 * each URL carries the encoded user id and each request is signed. Besides list, search tips,
 * detail, a pre-create template, create, edit and batch delete, it has two end-check calls: one
 * takes a check number and one omits it. ValidateEnterare sends a GET to /checks/validate with an
 * optional billNo.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// POST盤點請求體
    /// </summary>
    public class QuabevoCheckWarehouseRequestInfo
    {


        /// <summary>
        /// 获取搜索列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="perPage"></param>
        /// <param name="key"></param>
        /// <param name="checkStart"></param>
        /// <param name="checkEnd"></param>
        /// <param name="storeRoom"></param>
        /// <returns></returns>
        public static QuabevoCheckWarehouseListResponse GetList(int page, int perPage, string key = null, string checkStart = null, string checkEnd = null, string storeRoom = null)
        {
            // Page values are sent as strings, the date strings keep the names checkStart and
            // checkEnd, and storeRoom is sent as warehouseName.
            var result = QuabevoAppSeverRequestBuilder.Post("/checks/list")
                .Param("page", page.ToString()).Param("perPage", perPage.ToString())
                .ParamOptional("key", key)
                .ParamOptional("checkStart", checkStart)
                .ParamOptional("checkEnd", checkEnd)
                .ParamOptional("checkEnd", checkEnd)
                .ParamOptional("warehouseName", storeRoom)
                .Execute<QuabevoCheckWarehouseListResponse>();
            return result;
        }

        /// <summary>
        /// 获取搜索提示
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // key is formatted straight into the query string, and GetUrl escapes only '+'.
            return QuabevoAppSeverRequestBuilder.Get("/checks/search/tips?key={0}", key)
                 .Execute<QuabevoListSearchTipResponse>();
        }


        /// <summary>
        /// 查询详细
        /// </summary>
        /// <returns></returns>
        public static QuabevoCheckWarehouseDetailResponse GetDetail(string code)
        {
            // code becomes a path segment, so a '+' in it arrives as %2B.
            return QuabevoAppSeverRequestBuilder.Get("/checks/{0}", code).Execute<QuabevoCheckWarehouseDetailResponse>();
        }

        /// <summary>
        /// 将要新建的盘点单
        /// </summary>
        /// <returns></returns>
        public static QuabevoCheckWarehouseWillNewResponse WillNew()
        {
            return QuabevoAppSeverRequestBuilder.Get("/checks/pre/create")
                .Execute<QuabevoCheckWarehouseWillNewResponse>();
        }

        /// <summary>
        /// 保存新建盘点单信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(CheckWarehouseBillInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Post("/checks")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 保存编辑盘点单信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(CheckWarehouseBillInfo info)
        {
            // PUT to /checks/{BillNo}: info.BillNo selects the bill to update, while the whole
            // object still travels as json.
            return QuabevoAppSeverRequestBuilder.Put("/checks/{0}", info.BillNo)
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
            // All codes go in one JSON array under jsonArray, so one DELETE removes several bills.
            return
                QuabevoAppSeverRequestBuilder.Delete("/checks")
                    .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                    .Execute<QuabevoDeleteResponse>();
        }



        /// <summary>
        /// 完成前判断
        /// </summary>
        /// <param name="code"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase EndChecked(string code, CheckWarehouseBillInfo info)
        {
            // The check number is sent on its own as checkNo, next to the serialized bill under
            // json, and the reply is read as the base response type.
            return
                QuabevoAppSeverRequestBuilder.Post("/checks/endCheck")
                    .Param("checkNo", code)
                    .Param("json", JsonConvertHelper.SerializeObject(info))
                    .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 完成前判断
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse EndCheckedWithoutCode(CheckWarehouseBillInfo info)
        {
            // Sends the same json body as EndChecked, but without checkNo and to a separate
            // endpoint, and reads the reply as QuabevoDataResultResponse.
            return
                QuabevoAppSeverRequestBuilder.Post("/checks/endCheck/withOutCheckNo", info.BillNo)
                    .Param("json", JsonConvertHelper.SerializeObject(info))
                    .Execute<QuabevoDataResultResponse>();
        }



        /// <summary>
        /// 进入之前的检查
        /// </summary>
        /// <returns></returns>
        public static QuabevoResponseInfoBase ValidateEnterare(string billNo = null)
        {
            // billNo defaults to null and goes through ParamOptional, so the call can be made with
            // or without naming a bill.
            return QuabevoAppSeverRequestBuilder.Get("/checks/validate")
                .ParamOptional("billNo", billNo)
                .Execute<QuabevoResponseInfoBase>();
        }
    }
}
