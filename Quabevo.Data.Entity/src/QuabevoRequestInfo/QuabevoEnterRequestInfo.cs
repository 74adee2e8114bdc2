/*
 * Sends requests for warehouse entry bills to the /enterwares endpoints: a paged and filtered
 * list, two kinds of search tips, detail by bill number, pre-create data, create, edit and batch
 * delete. Each method builds one request on QuabevoAppSeverRequestBuilder and executes it into a
 * typed response. Both saves clear info.IsDeleted on the caller's object before serializing it and
 * send generateOutFlag as "1" or "0". Bills are addressed by their BillNo string rather than a
 * numeric id.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 入库单请求
    /// </summary>
    public class QuabevoEnterRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoEnterListResponse GetList(int page, int perPage,
            string key = null, string prodKey = null,
            string projectName = null, string startDate = null, string endtDate = null, int? enterType = null,string propMappingName=null, string propValue=null,
            string storeRoom=null, string oderBillNo=null,bool isSearchDeleted=false)
        {
            // page and perPage are always sent as decimal strings (page 2, perPage 20 become "2"
            // and "20"), and the other filters go through ParamOptional under server names that
            // differ from the arguments: startDate and endtDate become enterDateStart and
            // enterDateEnd, storeRoom becomes warehouseName, and oderBillNo becomes
            // purchaseBillNo. searchDeletedFlag is always given, as 1 or 0.
            QuabevoEnterListResponse response = QuabevoAppSeverRequestBuilder.Post("/enterwares/list").Param("page", page.ToString()).Param("perPage", perPage.ToString())
                .ParamOptional("key", key).ParamOptional("prodKey", prodKey)
                .ParamOptional("projectName", projectName).ParamOptional("enterDateStart", startDate).ParamOptional("enterDateEnd", endtDate).ParamOptional("enterType", enterType).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue)
                .ParamOptional("warehouseName", storeRoom).ParamOptional("purchaseBillNo", oderBillNo).ParamOptional("searchDeletedFlag", isSearchDeleted ? 1 : 0)
                .Execute<QuabevoEnterListResponse>(); 

            // Returned unchanged; checking the response is left to the caller.
            return response;
        }

        /// <summary>
        /// 联想提示
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // Tips for the bill list, keyed by the typed text.
            return QuabevoAppSeverRequestBuilder.Get("/enterwares/search/tips").Param("key", key).Execute<QuabevoListSearchTipResponse>();
        }
        /// <summary>
        /// 联想提示,这里是产品模块的方法,与上一个方法重名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            // Same shape as GetSearchTip but on the product-tips route, so it returns product
            // suggestions for the same key.
            return QuabevoAppSeverRequestBuilder.Get("/enterwares/search/prod/tips").Param("key", key).Execute<QuabevoListSearchTipResponse>();
        }
        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoEnterDetailResponse GetDetail(string code)
        {
            
            // The bill number is placed into the route as given, so "E001" requests
            // "/enterwares/E001".
            return QuabevoAppSeverRequestBuilder.Get("/enterwares/{0}", code).Execute<QuabevoEnterDetailResponse>();
        }

        /// <summary>
        /// 新建预先获取 打开页面 
        /// </summary>
        /// <returns></returns>
        public static QuabevoEnterWillNewResponse WillNew()
        {
            // GET with no parameters, used before any save.
            return QuabevoAppSeverRequestBuilder.Get("/enterwares/pre/create").Execute<QuabevoEnterWillNewResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(EnterWarehouseBillInfo info, bool generateOutFlag)
        {
            // IsDeleted is set to null on the caller's own object before serialization, so it
            // stays null after this call returns.
            info.IsDeleted = null;
            // generateOutFlag is sent as the string "1" when true and "0" when false.
            return QuabevoAppSeverRequestBuilder.Post("/enterwares")
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Param("generateOutFlag", generateOutFlag ? "1" : "0")
                                             .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(EnterWarehouseBillInfo info, bool generateOutFlag)
        {
            // Same clearing of IsDeleted as in SaveNew, on the caller's object.
            info.IsDeleted = null;
            // PUT routed by info.BillNo, so BillNo must name the existing bill; the builder is
            // kept in r so that the flag can be added next.
            var r= QuabevoAppSeverRequestBuilder.Put("/enterwares/{0}", info.BillNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info));
                                            
            // Adds the same "1"/"0" generateOutFlag as SaveNew before executing.
            return                        r.Param("generateOutFlag", generateOutFlag ? "1" : "0").Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(IList<string> codes)
        {
            // All bill numbers go in one request as a JSON array in jsonArray, so several bills
            // are deleted in one call.
            var response= QuabevoAppSeverRequestBuilder.Delete("/enterwares")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoDeleteResponse>();
            // Returned unchanged.
            return response;
        }
    }
}
