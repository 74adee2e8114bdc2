/*
 * Static wrappers over the sale order endpoints: listing and search tips, detail reads, create,
 * edit, delete, batch outbound, Excel template download, import, error download, and confirm or
 * cancel. Each method builds one request through QuabevoAppSeverRequestBuilder and returns what
 * its Execute, ExecuteDownload or ExecuteUpload call produces. Bill objects and code lists are
 * serialized with JsonConvertHelper and sent as a single json or jsonArray parameter rather than
 * as separate fields. The save and batch-out calls clear IsDeleted on the objects they receive
 * before serializing, so callers see that field change on their own instances.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.SaleOrder;
    using System.Collections;
    using System.Collections.Generic;

    public class QuabevoSaleOrderRequestInfo
    {
        /// <summary>
        /// Page and perPage are required and sent as strings, e.g. GetList(2, 20) sends "2" and
        /// "20"; receiveState is sent under interchangeStatus, and isSearchDeleted becomes
        /// searchDeletedFlag 1 or 0, so that flag always carries a value even at its false default.
        /// </summary>
        public static QuabevoSaleOrderListResponse GetList(int page, int perPage, string key = null, string prodKey = null, string projectName = null, int? deliveryState = null, int? payState = null, int? invoiceState = null, int? receiveState = null, string saleStart = null, string saleEnd = null, string deliveryStart = null, string deliveryEnd = null, string propMappingName = null, string propValue = null, bool isSearchDeleted = false)
        {
            var list = QuabevoAppSeverRequestBuilder.Post("/saleorders/list", new object[0]).Param("page", page.ToString()).Param("perPage", perPage.ToString()).ParamOptional("key", key).ParamOptional("prodKey", prodKey).ParamOptional("projectName", projectName).ParamOptional("deliveryState", deliveryState).ParamOptional("payState", payState).ParamOptional("invoiceState", invoiceState).ParamOptional("interchangeStatus", receiveState).ParamOptional("saleStart", saleStart).ParamOptional("saleEnd", saleEnd).ParamOptional("deliveryStart", deliveryStart).ParamOptional("deliveryEnd", deliveryEnd).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).ParamOptional("searchDeletedFlag", (int?)(isSearchDeleted ? 1 : 0)).Execute<QuabevoSaleOrderListResponse>();
            return list;
        }

        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // The key fills a query-string placeholder inside the path rather than going through
            // Param.
            return QuabevoAppSeverRequestBuilder.Get("/saleorders/search/tips?key={0}", new object[] { key }).Execute<QuabevoListSearchTipResponse>();
        }

        public static QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            return QuabevoAppSeverRequestBuilder.Get("/saleorders/search/prod/tips?key={0}", new object[] { key }).Execute<QuabevoListSearchTipResponse>();
        }

        public static QuabevoSaleOrderDetailResponse GetDetail(string code)
        {
            return QuabevoAppSeverRequestBuilder.Get("/saleorders/{0}", new object[] { code }).Execute<QuabevoSaleOrderDetailResponse>();
        }

        /// <summary>
        /// Reads the order under the purchase pre-create path, returning the same detail response
        /// type as GetDetail.
        /// </summary>
        public static QuabevoSaleOrderDetailResponse GetDetailForPurchaseOrder(string code)
        {
            return QuabevoAppSeverRequestBuilder.Get("/saleorders/{0}/purchase/pre/create", new object[] { code })
                .Execute<QuabevoSaleOrderDetailResponse>();
        }

        public static QuabevoSaleOrderWillNewResponse WillNew()
        {
            return QuabevoAppSeverRequestBuilder.Get("/saleorders/pre/create", new object[0]).Execute<QuabevoSaleOrderWillNewResponse>();
        }

        public static QuabevoDataResultResponse SaveNew(SaleOrderBillInfo info)
        {
            // Clears IsDeleted on the caller's instance before serialization, so the posted json
            // is built with that field null and the caller's object stays changed after the call.
            info.IsDeleted = null;
            return QuabevoAppSeverRequestBuilder.Post("/saleorders", new object[0]).Param("json", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(info)).Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// Clears IsDeleted as SaveNew does; BillNo must be set because it fills the path, while
        /// the whole object is also sent as json.
        /// </summary>
        public static QuabevoResponseInfoBase SaveEdit(SaleOrderBillInfo info)
        {
            info.IsDeleted = null;
            return QuabevoAppSeverRequestBuilder.Put("/saleorders/{0}", new object[] { info.BillNo }).Param("json", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(info)).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// The codes are serialized as one JSON array under jsonArray; Delete sends the same shape.
        /// </summary>
        public static QuabevoDataResultResponse WillDelete(IList<string> codes)
        {
            return QuabevoAppSeverRequestBuilder.Post("/saleorders/pre/delete", new object[0]).Param("jsonArray", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(codes)).Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// Sends DELETE with the codes as jsonArray and cascadedTag passed unchanged as isCascaded.
        /// </summary>
        public static QuabevoDeleteResponse Delete(IList<string> codes, string cascadedTag)
        {
            return QuabevoAppSeverRequestBuilder.Delete("/saleorders", new object[0]).Param("jsonArray", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(codes)).Param("isCascaded", cascadedTag).Execute<QuabevoDeleteResponse>();
        }

        public static QuabevoBatchOutWarehouseListResponse WillBatchOut(IList<string> codes)
        {
            return QuabevoAppSeverRequestBuilder.Post("/saleorders/outs/batch/pre/create", new object[0]).Param("jsonArray", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(codes)).Execute<QuabevoBatchOutWarehouseListResponse>();
        }

        public static QuabevoResponseInfoBase BatchOut(string storeRoomName, IList<SaleOutWarehouseBillInfo> infos)
        {
            // Clears IsDeleted on each nested FkSaleOrderBillInfo before serialization, skipping
            // bills that have none; infos itself must not be null.
            infos.Foreach(x =>
            {
                if (x.FkSaleOrderBillInfo != null)
                {
                    x.FkSaleOrderBillInfo.IsDeleted = null;
                }
            });
            // storeRoomName goes out as warehouseName; the result executes as
            // QuabevoDataResultResponse and is returned through the base type.
            return QuabevoAppSeverRequestBuilder.Post("/saleorders/outs/batch", new object[0]).Param("warehouseName", storeRoomName).Param("jsonArray", Quabevo.Core.Common.SOACaller.JsonConvertHelper.SerializeObject(infos)).Execute<QuabevoDataResultResponse>();
        }

        public static QuabevoDownloadResponse DownloadTemplate()
        {
            DownloadResult result = QuabevoAppSeverRequestBuilder.Get("/saleorders/excel/template", new object[0]).ExecuteDownload();
            return QuabevoDownloadResponse.From(result);
        }

        public static QuabevoImportResponse Import(string fileName, byte[] bytes)
        {
            // Uploads the bytes under the file key with ExecuteUpload, raising the request timeout
            // to 180000 for this call only.
            var list = QuabevoAppSeverRequestBuilder.Post("/saleorders/excel", new object[0]).Timeout(180000).Param("file", fileName, bytes).ExecuteUpload<QuabevoImportResponse>();
            return list;
        }

        public static QuabevoDownloadResponse DownloadError(string downloadFileName)
        {
            // The file name to fetch is passed as the downloadFileName parameter, and the raw
            // result is wrapped by QuabevoDownloadResponse.From.
            DownloadResult result = QuabevoAppSeverRequestBuilder.Get("/customers/excel/error", new object[0]).Param("downloadFileName", downloadFileName).ExecuteDownload();
            return QuabevoDownloadResponse.From(result);
        }

        public static QuabevoResponseInfoBase ReceiveOrder(string code)
        {
            var returnv = QuabevoAppSeverRequestBuilder.Post("/saleorders/confirm/{0}", new object[] { code }).Execute<QuabevoDataResultResponse>();
            return returnv;
        }

        public static QuabevoResponseInfoBase CancelOrder(string code, string reason)
        {
            // The code fills the path and the reason goes as a parameter; as in ReceiveOrder, the
            // data result is returned through the base type.
            var returnv = QuabevoAppSeverRequestBuilder.Post("/saleorders/cancel/{0}", new object[] { code }).Param("reason", reason).Execute<QuabevoDataResultResponse>();
            return returnv;
        }
    }
}
