/*
 * Covers the product endpoints: paged lists and search tips, detail lookups by code, barcode or
 * main fields, create, edit and delete, the Excel template, import, error file and export,
 * temporary image upload, show and hide, sharing with customers, and binding to a supplier's or
 * customer's product. Nearly every method builds one request on QuabevoAppSeverRequestBuilder,
 * adds params and returns the typed result of Execute, ExecuteUpload or ExecuteDownload, and
 * QuabevoDownloadResponse.From wraps each download. CheckUnitForAssociated uses the static
 * BuilderWithoutPcV1UserId instead. Lists of codes are sent as JSON text, except in Export, which
 * joins them with commas.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoProductRequestInfo
    {
        public static QuabevoProductListResponse GetList(int page, int perPage,string categoryCode=null,string key=null,string propMappingName=null,string propValue = null,string warehouseStatus=null,string nowQuantityFrom=null,string nowQuantityTo=null,string combination=null, string displayState = "0")
        {
            // page and perPage are sent as their decimal strings, and disableFlag is always sent,
            // as "0" unless displayState is given. The eight filters go through ParamOptional
            // under server names that differ from the arguments (categoryCode as catCode,
            // warehouseStatus as wareState, nowQuantityFrom/To as wareQuantityLower/Upper,
            // combination as combinationState). For example, GetList(1, 20, key: "ab") sends
            // page=1, perPage=20, disableFlag=0 and key=ab.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .Param("disableFlag", displayState)
                .ParamOptional("catCode", categoryCode)
                .ParamOptional("key", key)
                .ParamOptional("propMappingName", propMappingName)
                .ParamOptional("propValue",propValue)
                .ParamOptional("wareState", warehouseStatus)
                .ParamOptional("wareQuantityLower", nowQuantityFrom)
                .ParamOptional("wareQuantityUpper", nowQuantityTo)
                .ParamOptional("combinationState",combination)
                .Execute<QuabevoProductListResponse>();
            return response;
        }

        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // The key is placed by the format template into the query string of the path itself,
            // not added with Param as in the other search methods.
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/search/tips?key={0}",key).Execute<QuabevoListSearchTipResponse>();
            return response;
        }

        /// <summary>
        /// 商品搜索联想词[代码表单等]
        /// </summary>
        /// <param name="key">搜索关键词</param>
        /// <param name="searchField">支持搜索的字段类型【详见HelpInfo】</param>
        ///  <param name="searchType">搜索类型= QuabevoProdSearchType.Like</param>
        /// <param name="storeRoom">仓库</param>
        public static QuabevoProductListResponse GetSearchTipInOthers(string searchField, string key, string searchType = QuabevoProdSearchType.Like, string storeRoom = null)
        {
            // searchType can default to QuabevoProdSearchType.Like only because Like is declared
            // const; Equal is static readonly and could not serve as a default value. With a
            // storeRoom, warehouseName is written into the path template alongside field, key and
            // searchType; otherwise the path carries just those three.
            if (storeRoom.IsNotNullOrEmpty())
            {
                return QuabevoAppSeverRequestBuilder.Get("/prods/search/by/field?field={0}&key={1}&searchType={2}&warehouseName={3}", searchField, key, searchType, storeRoom).Execute<QuabevoProductListResponse>();    
            }
            return QuabevoAppSeverRequestBuilder.Get("/prods/search/by/field?field={0}&key={1}&searchType={2}", searchField, key, searchType)
                .ParamOptional("warehouseName", storeRoom).Execute<QuabevoProductListResponse>();
        }

        /// <summary>
        /// 获取商品详情页信息
        /// </summary>
        public static QuabevoProductDetailResponse GetDetail(string code)
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/{0}", code).Execute<QuabevoProductDetailResponse>();
            return response;
        }

        /// <summary>
        /// 扫码获取商品信息
        /// </summary>
        public static QuabevoProductDetailResponse GetDetailByBarCode(string barcode)
        {
            // Unlike GetDetail, the barcode goes as a barcode param rather than in the path, but
            // the result is read into the same QuabevoProductDetailResponse.
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/detail/by/barcode")
                .Param("barcode", barcode)
                .Execute<QuabevoProductDetailResponse>();
            return response;
        }

        /// <summary>
        /// 点击【搜索】按主要字段查询商品接口获取商品详情(与详情页用的同一结构)
        /// </summary>
        /// <param name="name">名称,非必填</param>
        public static QuabevoProductDetailResponse GetDetailByMainField(string name, string descItem = null, string unit = null)
        {
            // name always goes through Param, while descItem and unit default to null and go
            // through ParamOptional.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/detail/by/main-field")
                .Param("name", name)
                .ParamOptional("description", descItem)
                .ParamOptional("unit", unit)
                .Execute<QuabevoProductDetailResponse>();
            return response;
        }

        public static QuabevoProdOfStoreRoomInfoResponse GetProdInStoreRoom(string code)
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/{0}/inventories", code).Execute<QuabevoProdOfStoreRoomInfoResponse>();
            return response;
        }

        public static QuabevoProductAvailableSupplierResponse GetAvailableSupplier(string code)
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/{0}/suppliers", code).Execute<QuabevoProductAvailableSupplierResponse>();
            return response;
        }

        /// <summary>
        /// 添加可用供应商(批量)
        /// </summary>
        /// <param name="prodNos">要绑定的商品代码列表</param>
        /// <param name="supplierNos">要绑定的供应商代码列表</param>
        public static QuabevoResponseInfoBase AddAvailableSupplier(IList<string> prodNos, IList<string> supplierNos)
        {
            // Each list is serialized to its own JSON array, so the arrays travel separately as
            // prodNo and supplierNo; for example, two products and one supplier give a prodNo
            // array of two codes and a supplierNo array of one.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/suppliers/batch")
                .Param("prodNo", JsonConvertHelper.SerializeObject(prodNos))
                .Param("supplierNo", JsonConvertHelper.SerializeObject(supplierNos))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        /// <summary>
        /// 删除可用供应商(批量)
        /// </summary>
        /// <param name="prodNos">要解绑的商品代码列表</param>
        /// <param name="supplierNos">要解绑的供应商代码列表</param>
        public static QuabevoResponseInfoBase DeleteAvailableSupplier(IList<string> prodNos, IList<string> supplierNos)
        {
            // Uses the same path and params as AddAvailableSupplier, and only the DELETE verb
            // tells unbinding from binding.
            var response = QuabevoAppSeverRequestBuilder.Delete("/prods/suppliers/batch")
                .Param("prodNo", JsonConvertHelper.SerializeObject(prodNos))
                .Param("supplierNo", JsonConvertHelper.SerializeObject(supplierNos))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        public static QuabevoProductWillNewResponse WillNew()
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/pre/create").Execute<QuabevoProductWillNewResponse>();
            return response;
        }

        public static QuabevoAddResponse SaveNew(ProdInfo info)
        {
            var response = QuabevoAppSeverRequestBuilder.Post("/prods")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoAddResponse>();
            return response;
        }

        public static QuabevoDataResultResponse SaveEdit(ProdInfo info)
        {
            // The path addresses the product by info.UsingProdNo while the whole object is sent as
            // json. This returns QuabevoDataResultResponse, whereas SaveNew returns
            // QuabevoAddResponse.
            var response = QuabevoAppSeverRequestBuilder.Put("/prods/{0}",info.UsingProdNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        public static QuabevoDeleteResponse Delete(IList<string> codes)
        {
            // All codes go in one jsonArray param on a DELETE to /prods, so a batch removal is one
            // request.
            var response = QuabevoAppSeverRequestBuilder.Delete("/prods")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoDeleteResponse>();
            return response;
        }

        public static QuabevoDownloadResponse DownloadTemplate()
        {
            // ExecuteDownload returns a DownloadResult, which QuabevoDownloadResponse.From turns
            // into the type callers get, as in DownloadError and Export.
            var result = QuabevoAppSeverRequestBuilder
                .Get("/prods/excel/template")
                .ExecuteDownload();
            return QuabevoDownloadResponse.From(result);
        }

        public static QuabevoImportResponse Import(string fileName, byte[] bytes)
        {
            // Import is the only method here that calls Timeout, passing 180000 before attaching
            // fileName and bytes as the file part, and it uses ExecuteUpload instead of Execute.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/excel")
                    .Timeout(180000)
                    .Param("file", fileName, bytes)
                .ExecuteUpload<QuabevoImportResponse>();
            return response;
        }
        
        public static QuabevoDownloadResponse DownloadError(string downloadFileName)
        {
            // downloadFileName is passed through unchanged as a param, and the result is wrapped
            // the same way as the template download.
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/excel/error")
                    .Param("downloadFileName",downloadFileName)
                .ExecuteDownload();
            return QuabevoDownloadResponse.From(response);
        }

        /// <summary>
        /// 导出商品
        /// </summary>
        public static QuabevoDownloadResponse Export(IList<ProdInfo> infos)
        {
            DownloadResult response;
            // A null or empty list sends the export request with no prodCode param at all, so both
            // cases take this branch alike.
            if ((infos==null || infos.Count ==0))
            {
                response = QuabevoAppSeverRequestBuilder.Post("/prods/excel/export")
                .ExecuteDownload();
            }
            else
            {
                // Codes are taken from UsingProdNo in list order and joined with commas; for
                // example, products "A1" and "B2" give prodCode="A1,B2".
                var codeList = infos.Select(x => x.UsingProdNo).ToList();
                var codesStr = string.Join(",", codeList);
                response = QuabevoAppSeverRequestBuilder.Post("/prods/excel/export")
                     .Param("prodCode", codesStr)
                     .ExecuteDownload();
            }
            return QuabevoDownloadResponse.From(response);
        }

        public static QuabevoProductImageResponse UploadTempImage(string imageName, byte[] bytes)
        {
            // The image is posted as the photo file part through ExecuteUpload, with imageName
            // passed beside the bytes as in Import.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/temp_photos")
                .Param("photo", imageName, bytes)
                .ExecuteUpload<QuabevoProductImageResponse>();
            return response;
        }

        /// <summary>
        /// 显示参考信息
        /// </summary>
        public static QuabevoResponseInfoBase VisibleInfo(string code)
        {
            // VisibleInfo and HiddenInfo differ only in the enable or disable segment of the POST
            // path, and neither sends a param.
            var response = QuabevoAppSeverRequestBuilder
                .Post("/prods/enable/{0}", code)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        /// <summary>
        /// 隐藏参考信息
        /// </summary>
        public static QuabevoResponseInfoBase HiddenInfo(string code)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Post("/prods/disable/{0}", code)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }
        /// <summary>
        /// 获取商品列表
        /// </summary>
        public static QuabevoProductListResponse GetList(int page, int perPage, string supplierNo, string customerNo, string key = null)
        {
            // supplierNo is checked first, so when both ids are given only supplierNo4bindProd is
            // sent and customerNo is ignored; for example, supplierNo "S1" with customerNo "C1"
            // sends supplierNo4bindProd=S1.
            string idName = null;
            string idValue = null;
            if (supplierNo.IsNotNullOrEmpty())
            {
                idName = "supplierNo4bindProd";
                idValue = supplierNo;
            }
            else if (customerNo.IsNotNullOrEmpty())
            {
                idName = "customerNo4bindProd";
                idValue = customerNo;
            }
            // This overload posts to the same /prods/list as the filter version but sends no
            // disableFlag or other filters: only paging, the chosen id and an optional key.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .Param(idName, idValue)
                .ParamOptional("key", key)
                .Execute<QuabevoProductListResponse>();
            return response;
        }

        /// <summary>
        /// 被共享给当前企业的商品搜索提示
        /// </summary>
        public static QuabevoListSearchTipResponse GetSearchSharedTip(string supplierNo, string key)
        {
            // Both supplierNo and key are sent through Param, in a POST rather than the GET that
            // GetSearchTip uses.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/share/search/tips")
                .Param("supplierNo", supplierNo)
                .Param("key", key)
                .Execute<QuabevoListSearchTipResponse>();
            return response;
        }

        /// <summary>
        /// 被共享给当前企业的商品分页查询
        /// </summary>
        public static QuabevoProductListResponse GetListBySupplier(int page, int perPage, string supplierNo, string key = null)
        {
            // Shared products have their own /prods/share/list path, where supplierNo is required
            // and key is optional.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/share/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .Param("supplierNo", supplierNo)
                .ParamOptional("key", key)
                .Execute<QuabevoProductListResponse>();
            return response;
        }

        /// <summary>
        /// 共享给客户(已建档--批量接口)
        /// </summary>
        /// <param name="codes">商品代码数组</param>
        /// <param name="customerNos">商家代码列表</param>
        public static QuabevoResponseInfoBase SharedToCustomer(IList<string> codes, IList<string> customerNos)
        {
            // Both lists are serialized separately, as prodNo and customerNo JSON arrays, in one
            // POST.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/share/customer")
                .Param("prodNo", JsonConvertHelper.SerializeObject(codes))
                .Param("customerNo", JsonConvertHelper.SerializeObject(customerNos))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        /// <summary>
        /// 取消共享(供应商商品--类型为【客户商品】)
        /// </summary>
        /// <param name="codes">商品代码数组</param>
        /// <param name="customerNos">要取消共享的商家代码数组</param>
        public static QuabevoResponseInfoBase CancelSharedToCustomer(IList<string> codes, IList<string> customerNos)
        {
            // Mirrors SharedToCustomer with the same params, and only the cancel segment of the
            // path differs, since both use POST.
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/share/customer/cancel")
                .Param("prodNo", JsonConvertHelper.SerializeObject(codes))
                .Param("customerNo", JsonConvertHelper.SerializeObject(customerNos))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        /// <summary>
        /// 获取供应商绑定/客户绑定你的对应商品列表
        /// </summary>
        public static QuabevoAssociatedProdInfoResponse GetAssociatedList(string prodNo)
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prods/{0}/bind", prodNo)
                .Execute<QuabevoAssociatedProdInfoResponse>();
            return response;
        }

        /// <summary>
        /// 关联对方商品
        /// </summary>
        /// <param name="isSupplier">是否是供应商</param>
        /// <param name="prodNo">你企业的商品代码</param>
        /// <param name="interchangeProdNo">供应商/客户的商品代码</param>
        /// <param name="interchangeNo">供应商/客户的企业代码</param>
        public static QuabevoDataResultResponse AssociatedInterchangeProdToProd(bool isSupplier, string prodNo, string interchangeProdNo,
            string interchangeNo)
        {
            string paramName1;
            string paramName2;
            // isSupplier only chooses the param names: true sends interchangeProdNo as
            // supplierProdNo and interchangeNo as supplierNo, and false sends them as
            // customerProdNo and customerNo. The values pass unchanged, and prodNo goes in the
            // path.
            if (isSupplier)
            {
                paramName1 = "supplierNo";
                paramName2 = "supplierProdNo";
            }
            else
            {
                paramName1 = "customerNo";
                paramName2 = "customerProdNo";
            }
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/{0}/bind", prodNo)
                .Param(paramName2, interchangeProdNo)
                .Param(paramName1, interchangeNo)
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        /// <summary>
        /// 取消关联供应商/客户的商品
        /// </summary>
        /// <param name="prodNo">我方要关联的商品代码</param>
        /// <param name="associatedProdNo">供应商/客户的商品代码</param>
        /// /// <param name="associatedTypeFlag">类型(1供应商商品,2客户商品)</param>
        /// /// <param name="customerNo">操作人所在客户交互企业代码（类型为【客户商品】时必填）</param>
        /// /// <param name="supplierNo">操作人所在供应商交互企业代码（类型为【供应商商品】时必填）</param>
        public static QuabevoDataResultResponse CancelAssociatedSupplierProdToProd(string prodNo, string associatedProdNo,int associatedTypeFlag,string customerNo,string supplierNo)
        {
            string paramName1;
            string paramName2;
            string paramIdValue;
            // Only associatedTypeFlag 1 takes the first branch, sending associatedProdNo as
            // customerProdNo with customerNo. Any other value, 2 or otherwise, sends it as
            // supplierProdNo with supplierNo, and whichever of customerNo and supplierNo is not
            // chosen is ignored.
            if (associatedTypeFlag == 1)
            {
                paramName1 = "customerProdNo";
                paramName2 = "customerNo";
                paramIdValue = customerNo;
            }
            else
            {
                paramName1 = "supplierProdNo";
                paramName2 = "supplierNo";
                paramIdValue = supplierNo;
            }
            var response = QuabevoAppSeverRequestBuilder.Post("/prods/{0}/unbind", prodNo)
                .Param(paramName1, associatedProdNo)
                .Param(paramName2, paramIdValue)
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        /// <summary>
        /// 商品关联时要检查的计划单位 & 进销存单位 -> 对应的互换
        /// </summary>
        /// <param name="unit1">商品 计划单位</param>
        /// <param name="unit2">商品 进销存单位</param>
        public static QuabevoDataResultResponse CheckUnitForAssociated(string unit1,string unit2)
        {
            // This call alone goes through BuilderWithoutPcV1UserId rather than
            // QuabevoAppSeverRequestBuilder, sending the two units as prodUnit1 and prodUnit2.
            var response = BuilderWithoutPcV1UserId.Post("prods/bind/check/unit")
                .Param("prodUnit1", unit1)
                .Param("prodUnit2", unit2)
                .Execute<QuabevoDataResultResponse>();
            return response;
        }
        /// <summary>
        /// The static initializer builds this once with WithoutPcV1 and WithoutUserIdEnc. Static
        /// field initializers run before any static method of the class is first used, so declaring
        /// the field after CheckUnitForAssociated does not matter.
        /// </summary>
        private static readonly QuabevoAppSeverRequestBuilderWithOption BuilderWithoutPcV1UserId =
            QuabevoAppSeverRequestBuilderWithOption.New().WithoutPcV1().WithoutUserIdEnc();
    }
}
