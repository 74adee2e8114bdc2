/*
 * Static wrappers for the purchase order endpoints. Each one builds a request with
 * QuabevoAppSeverRequestBuilder and executes it into a typed response. Orders and code lists are
 * sent as JSON strings in json or jsonArray parameters, while files go through ExecuteUpload and
 * ExecuteDownload. WillNew, WillDelete and WillBatchEnter call /pre/ endpoints that sit beside the
 * create, delete and batch entry calls.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.PurchaseOrder;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoPurchaseOrderRequestInfo
    {
        /// <summary>
        /// page and perPage are always sent through Param; every filter goes through ParamOptional.
        /// receiveState is sent under the name interchangeStatus. isSearchDeleted becomes 1 or 0,
        /// so searchDeletedFlag always has a value, for example 0 when the argument is omitted.
        /// </summary>
        public static QuabevoPurchaseOrderListResponse GetList(int page, int perPage, string key = null
            , string prodKey = null, string projectName = null, int? deliveryState = null, int? payState = null
            , int? invoiceState = null, int? receiveState = null, string purchaseStart = null, string purchaseEnd = null
            , string deliveryStart = null, string deliveryEnd = null
            , string propMappingName = null, string propValue = null, bool isSearchDeleted = false)
        {
            var result = QuabevoAppSeverRequestBuilder.Post("/purchases/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .ParamOptional("key", key)
                .ParamOptional("prodKey", prodKey)
                .ParamOptional("projectName", projectName)
                .ParamOptional("deliveryState", deliveryState)
                .ParamOptional("payState", payState)
                .ParamOptional("invoiceState", invoiceState).ParamOptional("interchangeStatus", receiveState)           
                .ParamOptional("purchaseStart", purchaseStart).ParamOptional("purchaseEnd", purchaseEnd)
                
                .ParamOptional("deliveryStart", deliveryStart).ParamOptional("deliveryEnd", deliveryEnd)

                .ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue)

                .ParamOptional("searchDeletedFlag", isSearchDeleted ? 1 : 0)
                .Execute<QuabevoPurchaseOrderListResponse>();
            return result;
        }
        /// <summary>
        /// key is put into the URL through the {0} placeholder rather than added with Param.
        /// </summary>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            return QuabevoAppSeverRequestBuilder.Get("/purchases/search/tips?key={0}", key)
                .Execute<QuabevoListSearchTipResponse>();
        }

        public static QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            return QuabevoAppSeverRequestBuilder.Get("/purchases/search/prod/tips?key={0}", key)
                .Execute<QuabevoListSearchTipResponse>();
        }

        /// <summary>
        /// The order code becomes a path segment, for example "/purchases/" followed by the code.
        /// </summary>
        public static QuabevoPurchaseOrderDetailResponse GetDetail(string code)
        {
            return QuabevoAppSeverRequestBuilder.Get("/purchases/{0}", code).Execute<QuabevoPurchaseOrderDetailResponse>();
        }
        
        public static QuabevoPurchaseOrderWillNewResponse WillNew()
        {
            return QuabevoAppSeverRequestBuilder.Get("/purchases/pre/create").Execute<QuabevoPurchaseOrderWillNewResponse>();
        }

        /// <summary>
        /// IsDeleted is cleared on the caller's own object before serialization, so the change
        /// remains after the call returns.
        /// </summary>
        public static QuabevoDataResultResponse SaveNew(PurchaseOrderBillInfo info)
        {
            info.IsDeleted = null;
            return QuabevoAppSeverRequestBuilder.Post("/purchases")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// The PUT target is taken from info.BillNo, so BillNo must identify an existing order.
        /// IsDeleted is cleared on the caller's object, as in SaveNew.
        /// </summary>
        public static QuabevoResponseInfoBase SaveEdit(PurchaseOrderBillInfo info)
        {
            info.IsDeleted = null;
            return QuabevoAppSeverRequestBuilder.Put("/purchases/{0}", info.BillNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        public static QuabevoDataResultResponse WillDelete(IList<string> codes)
        {
            return QuabevoAppSeverRequestBuilder.Post("/purchases/pre/delete")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// cascadedTag is sent unchanged as isCascaded, next to the JSON array of codes.
        /// </summary>
        public static QuabevoDeleteResponse Delete(IList<string> codes,string cascadedTag)
        {
            return QuabevoAppSeverRequestBuilder.Delete("/purchases")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes)).Param("isCascaded", cascadedTag)
                .Execute<QuabevoDeleteResponse>();
        }

        public static QuabevoBatchEnterWarehouseListResponse WillBatchEnter(IList<string> codes)
        {
            return QuabevoAppSeverRequestBuilder.Post("/purchases/enters/batch/pre/create")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoBatchEnterWarehouseListResponse>();
        }

        /// <summary>
        /// Returns the QuabevoDataResultResponse as its base type, so callers must cast to read
        /// data fields.
        /// </summary>
        public static QuabevoResponseInfoBase BatchEnter(string storeRoomName,
            IList<PurchaseEnterWarehouseBillInfo> infos)
        {
            // Only entries with a linked order are changed; entries whose FkPurchaseOrderBillInfo
            // is null are serialized as they are. The change is made on the caller's objects.
            infos.Foreach(x =>
            {
                if (x.FkPurchaseOrderBillInfo != null)
                {
                    x.FkPurchaseOrderBillInfo.IsDeleted = null;
                }
            });

            var enterInfo = QuabevoAppSeverRequestBuilder.Post("/purchases/enters/batch")
                .Param("warehouseName", storeRoomName)
                .Param("jsonArray", JsonConvertHelper.SerializeObject(infos)).Execute<QuabevoDataResultResponse>();
            return enterInfo;
        }

        /// <summary>
        /// The attachment name and bytes go in one file parameter, and ExecuteUpload sends them
        /// along with the json field.
        /// </summary>
        public static QuabevoResponseInfoBase SendEmail(QuabevoSendToSupplierInfo info, string fileName, byte[] fileBytes)
        {
            //json: json字符串,参考参数组织格式
		    //file：附件数据流
            return QuabevoAppSeverRequestBuilder.Post("/purchases/email")
                .Param("json",JsonConvertHelper.SerializeObject(info))
                .Param("file", fileName, fileBytes)
                .ExecuteUpload<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// The raw download result is wrapped through QuabevoDownloadResponse.From before it is
        /// returned.
        /// </summary>
        public static QuabevoDownloadResponse DownloadTemplate()
        {
            var downloadResult = QuabevoAppSeverRequestBuilder.Get("/purchases/excel/template").ExecuteDownload();
            return QuabevoDownloadResponse.From(downloadResult);
        }
        public static QuabevoImportResponse Import(string fileName, byte[] bytes)
        {
            // 180000 is set only for the import; every other call here uses the builder's default
            // timeout.
            var r = QuabevoAppSeverRequestBuilder.Post("/purchases/excel")
                .Timeout(180000).Param("file", fileName, bytes).ExecuteUpload<QuabevoImportResponse>();
            return r;
        }
        /// <summary>
        /// downloadFileName is sent as a Param on a GET, and the result is wrapped the same way as
        /// in DownloadTemplate.
        /// </summary>
        public static QuabevoDownloadResponse DownloadError(string downloadFileName)
        {
            var result = QuabevoAppSeverRequestBuilder.Get("/customers/excel/error").Param("downloadFileName", downloadFileName).ExecuteDownload();
            return QuabevoDownloadResponse.From(result);
        }

        /// <summary>
        /// The code goes into the URL path, and the POST carries no other parameters.
        /// </summary>
        public static QuabevoResponseInfoBase SendToSupplier(string code)
        {
            return QuabevoAppSeverRequestBuilder.Post("/purchases/send2supplier/{0}", code).Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// The code goes into the path and reason is sent as a parameter; both are sent as given.
        /// </summary>
        public static QuabevoResponseInfoBase CancelOrder(string code, string reason)
        {
            return QuabevoAppSeverRequestBuilder.Post("/purchases/cancel/{0}", code).Param("reason", reason).Execute<QuabevoDataResultResponse>();    
        }

        /// <summary>
        /// A GET with no parameters to /purchases/interchange/msg/unread, deserialized into
        /// QuabevoNotifyOrderStatusInfoResponse.
        /// </summary>
        public static QuabevoNotifyOrderStatusInfoResponse NotifyOrderStatusChange()
        {
            return QuabevoAppSeverRequestBuilder.Get("/purchases/interchange/msg/unread").Execute<QuabevoNotifyOrderStatusInfoResponse>();   
        }
    }
}
