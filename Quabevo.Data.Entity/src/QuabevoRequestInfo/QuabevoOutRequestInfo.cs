/*
 * Sends requests for sales outbound bills to the /outwares endpoints: a paged and filtered list,
 * search tips, detail, pre-create data, a stock check before saving, create, edit and batch
 * delete. Each method builds one request on QuabevoAppSeverRequestBuilder and executes it into a
 * typed response. The check and both saves set info.IsDeleted to null on the caller's object
 * first. Bills are addressed by BillNo.
 */
using System.Linq;
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Warehouse;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 销售出库单请求
    /// </summary>
    public class QuabevoOutRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoOutListResponse GetList(int page, int perPage,
            string key = null, string prodKey = null,
            string projectName = null, string startDate = null, string endtDate = null, int? outType = null, string contacterName = null,string propMappingName=null, string propValue=null,
            string storeRoom=null, string oderBillNo=null,bool isSearchDeleted=false)
        {
            // page and perPage are always sent; the date filters go as outStart and outEnd,
            // storeRoom as warehouseName and oderBillNo as saleBillNo. outType is turned into its
            // decimal string, or null when absent, before ParamOptional, so 2 becomes "2".
            // contacterName is a filter that the entry-bill list does not have. searchDeletedFlag
            // is always 1 or 0.
            QuabevoOutListResponse response = QuabevoAppSeverRequestBuilder.Post("/outwares/list").Param("page", page.ToString()).Param("perPage", perPage.ToString())
                .ParamOptional("key", key).ParamOptional("prodKey", prodKey)
                .ParamOptional("projectName", projectName).ParamOptional("outStart", startDate).ParamOptional("outEnd", endtDate).ParamOptional("outType", outType==null?null:outType.Value.ToString()).ParamOptional("contacterName", contacterName).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue)
                .ParamOptional("warehouseName", storeRoom).ParamOptional("saleBillNo", oderBillNo).ParamOptional("searchDeletedFlag",isSearchDeleted?1:0).Execute<QuabevoOutListResponse>(); 

            // Returned unchanged.
            return response;
        }
       
        /// <summary>
        /// 联想提示
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // Tips for the outbound bill list by key.
            return QuabevoAppSeverRequestBuilder.Get("/outwares/search/tips").Param("key", key).Execute<QuabevoListSearchTipResponse>();
        }
        /// <summary>
        /// 联想提示,这里是产品模块的方法,与上一个方法重名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            // Product suggestions from the product-tips route for the same key.
            return QuabevoAppSeverRequestBuilder.Get("/outwares/search/prod/tips").Param("key", key).Execute<QuabevoListSearchTipResponse>();
        }
        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoOutDetailResponse GetDetail(string code)
        {
            
            // The bill number goes into the route as given.
            return QuabevoAppSeverRequestBuilder.Get("/outwares/{0}", code).Execute<QuabevoOutDetailResponse>();
        }

        /// <summary>
        /// 新建预先获取 打开页面 
        /// </summary>
        /// <returns></returns>
        public static QuabevoOutWillNewResponse WillNew()
        {
            // GET with no parameters, used before any save.
            return QuabevoAppSeverRequestBuilder.Get("/outwares/pre/create").Execute<QuabevoOutWillNewResponse>();
        }

        /// <summary>
        /// Asks the server to check, for the bill's warehouse, the products and quantities on the
        /// bill, before it is saved. Only UsingProdNo and Quantity per product, the warehouse name
        /// and the bill number are sent, not the serialized bill.
        /// </summary>
        public static QuabevoOutCheckNegativeResponse CheckNegative(OutWarehouseBillInfo info)
        {
            // Clears IsDeleted on the caller's object just as the saves do, although info itself
            // is not serialized in this request.
            info.IsDeleted = null;

            // Each UIProdInfos entry is projected to an anonymous object with just UsingProdNo and
            // Quantity; an empty list serializes as an empty array, and a null UIProdInfos makes
            // Select throw.
            var prods = info.UIProdInfos.Select(p => new
            {
                UsingProdNo = p.UsingProdNo,
                Quantity = p.Quantity
            }).ToList();
            // The product array goes as a JSON string in prods, with StoreRoom sent as
            // warehouseName.
            var response = QuabevoAppSeverRequestBuilder.Post("/outwares/check/negative")
                                                    .Param("prods", JsonConvertHelper.SerializeObject(prods))
                                                    .Param("warehouseName", info.StoreRoom)
                                                    .Param("billNo", info.BillNo)
                                                    .Execute<QuabevoOutCheckNegativeResponse>();
            // Returned unchanged for the caller to read.
            return response;
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(OutWarehouseBillInfo info)
        {
            // IsDeleted stays null on the caller's object after the call.
            info.IsDeleted = null;
            // Unlike the entry-bill save, no generateOutFlag is sent.
            return QuabevoAppSeverRequestBuilder.Post("/outwares")
                                             .Param("json",JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(OutWarehouseBillInfo info)
        {
            // Same clearing of IsDeleted as SaveNew.
            info.IsDeleted = null;
            // PUT routed by info.BillNo, which must name the existing bill.
            return QuabevoAppSeverRequestBuilder.Put("/outwares/{0}", info.BillNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(IList<string> codes)
        {
            // All bill numbers are sent together as a JSON array in jsonArray.
            return QuabevoAppSeverRequestBuilder.Delete("/outwares")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoDeleteResponse>();
        }
    }
}
