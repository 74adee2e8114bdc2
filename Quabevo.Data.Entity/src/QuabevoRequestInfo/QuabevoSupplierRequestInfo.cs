/*
 * Wraps the server's supplier endpoints under /suppliers as static calls. Each method builds one
 * request on QuabevoAppSeverRequestBuilder, attaches parameters and executes it into a typed
 * response. SupplierInfo is sent serialized in a "json" field, and single suppliers are addressed
 * by supplier number while subaccount calls use a numeric id. Template, error-file and export
 * calls go through ExecuteDownload and are wrapped by QuabevoDownloadResponse.From, while import
 * uses ExecuteUpload. There are no fields, so calls share no state and need no set order.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Core.WPF.Common;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.Authority;
    using System.Collections.Generic;
    using System.Linq;

    public class QuabevoSupplierRequestInfo
    {
        /// <summary>
        /// 获取供应商信息列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoListSupplierResponse GetAll()
        {
            // Unlike GetList, this request sends no paging or display-state parameters.
            var r = QuabevoAppSeverRequestBuilder.Get("/suppliers")
                 .Execute<QuabevoListSupplierResponse>();

            return r;
        }
    /// <summary>
        /// 获取供应商信息列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="perPage"></param>
        /// <param name="key"></param>
        /// <param name="propMappingName"></param>
        /// <param name="propValue"></param>
        /// <param name="filterDisplayState"></param>
        /// <returns></returns>
        public static QuabevoListSupplierResponse GetList(int page, int perPage, string key = null, string propMappingName = null, string propValue = null, string filterDisplayState = "0")
        {
            // page, perPage and disableFlag are always sent, and disableFlag defaults to "0". The
            // text filters go through ParamOptional. Example: GetList(1, 50, "abc") sends page
            // "1", perPage "50", disableFlag "0" and key "abc".
            var r = QuabevoAppSeverRequestBuilder.Post("/suppliers/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .Param("disableFlag", filterDisplayState)
                .ParamOptional("key", key)
                .ParamOptional("propMappingName", propMappingName)
                .ParamOptional("propValue", propValue)
                .Execute<QuabevoListSupplierResponse>();

            return r;
        }


        /// <summary>
        /// 查询供应商详情
        /// </summary>
        /// <param name="supplierNo"></param>
        /// <returns></returns>
        public static QuabevoSupplierDetailResponse GetDetail(string supplierNo)
        {
            // supplierNo fills the {0} path segment.
            return QuabevoAppSeverRequestBuilder.Get("/suppliers/{0}", supplierNo).Execute<QuabevoSupplierDetailResponse>();
        }

        /// <summary>
        /// 查询供应商详情
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static QuabevoSupplierDetailResponse GetDetailByName(string name)
        {
            // The name is sent through Param, not formatted into the path as supplierNo is in
            // GetDetail.
            return QuabevoAppSeverRequestBuilder.Get("/suppliers/detail/by/name")
                .Param("name", name)
                .Execute<QuabevoSupplierDetailResponse>();
        }

        /// <summary>
        /// 查询供应商所属可用单品
        /// </summary>
        /// <param name="supplierNo"></param>
        /// <returns></returns>
        public static QuabevoSupplierAvailableProdResponse GetAvailableProdList(string supplierNo)
        {
            // supplierNo fills the {0} segment of the products path.
            return QuabevoAppSeverRequestBuilder.Get("/suppliers/{0}/prods", supplierNo).Execute<QuabevoSupplierAvailableProdResponse>();
        }

        /// <summary>
        /// 为供应商添加可供单品
        /// </summary>
        /// <param name="supplierNo"></param>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase AddAvailableProd(string supplierNo, string prodNo)
        {
            // supplierNo and prodNo fill the two path segments in that order. DeleteAvailableProd
            // builds the same path and sends it with DELETE.
            return QuabevoAppSeverRequestBuilder.Post("/suppliers/{0}/prods/{1}", supplierNo, prodNo).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除供应商的可供单品
        /// </summary>
        /// <param name="supplierNo"></param>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase DeleteAvailableProd(string supplierNo, string prodNo)
        {
            return QuabevoAppSeverRequestBuilder.Delete("/suppliers/{0}/prods/{1}", supplierNo, prodNo).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 搜索供应商(名称/邮箱)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // Page 1 and 10 per page are fixed in the query string, and key is formatted in after
            // them; the customer version sends only the key.
            return QuabevoAppSeverRequestBuilder.Get("/suppliers/search/tips?page=1&perPage=10&key={0}", key).Execute<QuabevoListSearchTipResponse>();
        }

        /// <summary>
        /// 搜索供应商详情
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSupplierResponse GetSearchTipInOthers(string key, string searchType = "like")
        {
            // searchType defaults to "like", and the result uses the same list type as GetList.
            return QuabevoAppSeverRequestBuilder.Get("/suppliers/search/by/name?key={0}&searchType={1}", key, searchType).Execute<QuabevoListSupplierResponse>();
        }


        /// <summary>
        /// 获取创建供应商统一前置接口
        /// </summary>
        /// <returns></returns>
        public static QuabevoSupplierWillNewResponse WillNew()
        {
            // Calls the same datatags endpoint as the customer class, with moduleName "supplier".
            return QuabevoAppSeverRequestBuilder.Get("/datatags?moduleName=supplier").Execute<QuabevoSupplierWillNewResponse>();
        }

        /// <summary>
        /// 新增供应商信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoAddResponse SaveNew(SupplierInfo info)
        {
          // visableConfig is filled from a new, empty dictionary, as in SaveEdit.
          var dictVisableConfig = new Dictionary<string, object>();
            return QuabevoAppSeverRequestBuilder.Post("/suppliers")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoAddResponse>();
        }

        /// <summary>
        /// 编辑供应商信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(SupplierInfo info)
        {
          var dictVisableConfig = new Dictionary<string, object>(){};
          
            // info.SupplierNo selects the supplier in the path, and the whole object is also
            // serialized into json. info must not be null, because its property is read first.
            return QuabevoAppSeverRequestBuilder.Put("/suppliers/{0}", info.SupplierNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除供应商信息
        /// </summary>
        /// <param name="supplierNos"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(IList<string> supplierNos)
        {
            // All supplier numbers go into one jsonArray value, so one request deletes several
            // suppliers.
            return QuabevoAppSeverRequestBuilder.Delete("/suppliers")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(supplierNos))
                .Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 下载供应商模板
        /// </summary>
        /// <returns></returns>
        public static QuabevoDownloadResponse DownloadTemplate()
        {
            var r = QuabevoAppSeverRequestBuilder.Get("/suppliers/excel/template")
                 .ExecuteDownload();

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 导入供应商
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static QuabevoImportResponse Import(string fileName, byte[] bytes)
        {
            // Among this class's calls, only this upload sets a timeout. The file part is built
            // from fileName and the raw bytes.
            var r = QuabevoAppSeverRequestBuilder.Post("/suppliers/excel")
                .Timeout(180 * 1000) // 3分钟
                .Param("file", fileName, bytes)
                .ExecuteUpload<QuabevoImportResponse>();

            return r;
        }

        /// <summary>
        /// 导出供应商
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoDownloadResponse Export(IList<SupplierInfo> infos)
        {
            DownloadResult r;

            // A null or empty list sends the export with no supplierNo parameter. Otherwise the
            // numbers are joined with commas. Example: suppliers S1 and S2 give "S1,S2", and a
            // null number leaves an empty entry, as in "S1,,S3".
            if (infos == null || infos.Count == 0)
            {
                r = QuabevoAppSeverRequestBuilder.Post("/suppliers/excel/export")
                .ExecuteDownload();
            }
            else
            {
                var listSupplierNos = infos.Select(x => x.SupplierNo).ToList();
                var param_supplierNos = string.Join(",", listSupplierNos);

                r = QuabevoAppSeverRequestBuilder.Post("/suppliers/excel/export")
                    .Param("supplierNo", param_supplierNos)
                    .ExecuteDownload();
            }

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 下载导入的Error文件
        /// </summary>
        /// <param name="downloadFileName"></param>
        /// <returns></returns>
        public static QuabevoDownloadResponse DownloadError(string downloadFileName)
        {
            // downloadFileName is passed through Param, and the result is wrapped like the other
            // downloads.
            var r = QuabevoAppSeverRequestBuilder.Get("/suppliers/excel/error")
                .Param("downloadFileName", downloadFileName)
                .ExecuteDownload();

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 供应商显示
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase VisibleInfo(string code)
        {
            // Enable and disable are both POSTs with the code in the path and no parameters;
            // HiddenInfo differs only in that segment.
            return QuabevoAppSeverRequestBuilder.Post("/suppliers/enable/{0}", code).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 供应商隐藏
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase HiddenInfo(string code)
        {
            return QuabevoAppSeverRequestBuilder.Post("/suppliers/disable/{0}", code).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 分配子账户查询接口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoAssignAccountInfoListResponse GetAssignChildAccount(long id)
        {
            // The supplier is addressed here by a numeric id, not by its supplier number.
            var r = QuabevoAppSeverRequestBuilder.Get("/suppliers/{0}/subaccounts", id).Execute<QuabevoAssignAccountInfoListResponse>();

            return r;
        }

        /// <summary>
        /// 分配子账户分配接口
        /// </summary>
        /// <param name="id"></param>
        /// <param name="childAcountUserIdEnc"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase AssignChildAccount(long id, Dictionary<string, object> childAcountUserIdEnc)
        {
            // The caller's dictionary is serialized into the visableConfig field, which SaveNew
            // and SaveEdit fill from an empty dictionary.
            var r = QuabevoAppSeverRequestBuilder.Put("/suppliers/{0}/subaccounts", id)
                .Param("visableConfig", JsonConvertHelper.SerializeObject(childAcountUserIdEnc))
                .Execute<QuabevoResponseInfoBase>();

            return r;
        }



        /// <summary>
        /// 推荐供应商
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase RecommendToSupplier(IDictionary<string, string> dic)
        {
            // The whole dictionary is serialized into json and posted to a path under /extra,
            // outside /suppliers.
            return QuabevoAppSeverRequestBuilder.Post("/extra/supplier_recm")
                .Param("json", JsonConvertHelper.SerializeObject(dic))
                .Execute<QuabevoResponseInfoBase>();
        }
    }
}
