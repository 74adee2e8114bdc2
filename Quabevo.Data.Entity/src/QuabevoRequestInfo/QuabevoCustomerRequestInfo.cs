/*
 * Wraps the server's customer endpoints as static calls. Each method starts a request on
 * QuabevoAppSeverRequestBuilder with a verb and a path, fills placeholders such as {0} from its
 * arguments, attaches form parameters and executes the request into a typed response, which it
 * returns as is. Objects such as CustomerInfo and ContactRecordInfo are turned into JSON text by
 * JsonConvertHelper and sent in a "json" field, and lists of numbers in a "jsonArray" field. File
 * calls differ only in the last step: templates, error files and exports go through
 * ExecuteDownload and are wrapped by QuabevoDownloadResponse.From, while import goes through
 * ExecuteUpload. The class has no fields, so calls share no state and need no set order.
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

    public class QuabevoCustomerRequestInfo
    {
        /// <summary>
        /// 获取客户信息列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="perPage"></param>
        /// <param name="key"></param>
        /// <param name="propMappingName"></param>
        /// <param name="propValue"></param>
        /// <param name="nextContactDateStart"></param>
        /// <param name="nextContactDateEnd"></param>
        /// <param name="bindTwoWay"></param>
        /// <returns></returns>
        public static QuabevoCustomerListResponse GetList(int page, int perPage, string key = null, string propMappingName = null, string propValue = null
            , string nextContactDateStart = null, string nextContactDateEnd = null, string filterChildAccount = null, BindTwoWay? bindTwoWay = null, string _filterDisplayState = "0")
        {
            // bindTwoWay is turned into its enum's underlying integer so it can be sent as
            // twoWayBindFlag. When no filter is given, nn stays null and ParamOptional receives
            // null. Example: a BindTwoWay member whose underlying value is 2 is sent as 2.
            int? nn;
            if (bindTwoWay == null)
            {
                nn = null;
            }
            else
            {
                nn = (int)bindTwoWay.Value;
            }

            // page, perPage and disableFlag always go through Param, so the display-state filter
            // is sent as "0" when the caller leaves it out. The other filters go through
            // ParamOptional and may be null. Several wire names differ from the argument names:
            // nextContactDateStart and nextContactDateEnd become nextContactTimeStart and
            // nextContactTimeEnd, and filterChildAccount becomes salerName, so renaming only one
            // side changes the request. Example: GetList(2, 20) sends page "2", perPage "20" and
            // disableFlag "0".
            var r = QuabevoAppSeverRequestBuilder.Post("/customers/list")
                .Param("page", page.ToString())
                .Param("perPage", perPage.ToString())
                .Param("disableFlag", _filterDisplayState)
                .ParamOptional("key", key)
                .ParamOptional("propMappingName", propMappingName)
                .ParamOptional("propValue", propValue)
                .ParamOptional("nextContactTimeStart", nextContactDateStart)
                .ParamOptional("nextContactTimeEnd", nextContactDateEnd)
                .ParamOptional("salerName", filterChildAccount)
                .ParamOptional("twoWayBindFlag", nn)
                .Execute<QuabevoCustomerListResponse>();

            return r;
        }

        /// <summary>
        /// 查询客户详情
        /// </summary>
        /// <param name="customerNo"></param>
        /// <returns></returns>
        public static QuabevoCustomerDetailResponse GetDetail(string customerNo)
        {
            // customerNo fills the {0} path segment, and no other parameter is sent.
            return QuabevoAppSeverRequestBuilder.Get("/customers/{0}", customerNo).Execute<QuabevoCustomerDetailResponse>();
        }

        /// <summary>
        /// 搜索客户(key/邮箱)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            // key is formatted straight into the query string by the same mechanism that fills
            // path segments, not added through Param.
            return QuabevoAppSeverRequestBuilder.Get("/customers/search/tips?key={0}", key).Execute<QuabevoListSearchTipResponse>();
        }

        /// <summary>
        /// 搜索客户详情
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoCustomerListResponse GetSearchTipInOthers(string key, string searchType = "like")
        {
            // searchType defaults to "like". Both values are formatted into the query string, and
            // the result is the same list response type that GetList returns.
            return QuabevoAppSeverRequestBuilder.Get("/customers/search/by/name?key={0}&searchType={1}", key, searchType).Execute<QuabevoCustomerListResponse>();
        }

        /// <summary>
        /// 获取创建客户统一前置接口
        /// </summary>
        /// <returns></returns>
        public static QuabevoCustomerWillNewResponse WillNew()
        {
            // Reads the data tags for the customer module; the supplier class calls the same
            // endpoint with moduleName "supplier".
            return QuabevoAppSeverRequestBuilder.Get("/datatags?moduleName=customer").Execute<QuabevoCustomerWillNewResponse>();
        }

        /// <summary>
        /// 新增客户信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoAddResponse SaveNew(CustomerInfo info)
        {
          // visableConfig is filled from a new, empty dictionary, so no entries are supplied for
          // that field; SaveEdit does the same.
          var dictVisableConfig = new Dictionary<string, object>();
            return QuabevoAppSeverRequestBuilder.Post("/customers")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoAddResponse>();
        }

        /// <summary>
        /// 编辑客户信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(CustomerInfo info)
        {
          var dictVisableConfig = new Dictionary<string, object>();
            // The customer is addressed by info.CustomerNo in the path, and the whole object,
            // including that number, is also serialized into json. info must not be null, because
            // its property is read before the request is built.
            return QuabevoAppSeverRequestBuilder.Put("/customers/{0}", info.CustomerNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除客户信息
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(IList<string> codes)
        {
            // The whole list of codes is serialized into a single jsonArray value, so one request
            // deletes several customers.
            return QuabevoAppSeverRequestBuilder.Delete("/customers")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(codes))
                .Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 新增客户地址
        /// </summary>
        /// <param name="customerNo"></param>
        /// <param name="provinceCode"></param>
        /// <param name="cityCode"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public static QuabevoAddressDetailResponse SaveNewAddress(string customerNo, string provinceCode, string cityCode, string address)
        {
            // The address fields are sent as separate form parameters rather than as a serialized
            // object, unlike the customer save calls.
            return QuabevoAppSeverRequestBuilder.Post("/customers/{0}/address/add", customerNo)
                .Param("provinceCode", provinceCode)
                .Param("cityCode", cityCode)
                .Param("address", address)
                .Execute<QuabevoAddressDetailResponse>();
        }

        /// <summary>
        /// 分配子账户查询接口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoAssignAccountInfoListResponse GetAssignChildAccount(long id)
        {
            // This call addresses the customer by a numeric id, unlike the calls above that use a
            // customer number.
            var r = QuabevoAppSeverRequestBuilder.Get("/customers/{0}/subaccounts", id).Execute<QuabevoAssignAccountInfoListResponse>();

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
            // The caller's dictionary is serialized into the visableConfig field, the same field
            // that SaveNew and SaveEdit fill from an empty dictionary.
            var r = QuabevoAppSeverRequestBuilder.Put("/customers/{0}/subaccounts", id)
                .Param("visableConfig", JsonConvertHelper.SerializeObject(childAcountUserIdEnc))
                .Execute<QuabevoResponseInfoBase>();

            return r;
        }

        /// <summary>
        /// 下载客户模板
        /// </summary>
        /// <returns></returns>
        public static QuabevoDownloadResponse DownloadTemplate()
        {
            // ExecuteDownload yields a DownloadResult, and From turns it into the response type
            // that callers receive.
            var r = QuabevoAppSeverRequestBuilder.Get("/customers/excel/template")
                 .ExecuteDownload();

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 导入客户
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static QuabevoImportResponse Import(string fileName, byte[] bytes)
        {
            // Among this class's calls, only this upload sets a timeout. The file part is built
            // from fileName and the raw bytes and sent through ExecuteUpload.
            var r = QuabevoAppSeverRequestBuilder.Post("/customers/excel")
                .Timeout(180 * 1000) // 3分钟
                .Param("file", fileName, bytes)
                .ExecuteUpload<QuabevoImportResponse>();

            return r;
        }

        /// <summary>
        /// 下载导入的Error文件
        /// </summary>
        /// <param name="downloadFileName"></param>
        /// <returns></returns>
        public static QuabevoDownloadResponse DownloadError(string downloadFileName)
        {
            // downloadFileName goes through Param on the error-file request, and the result is
            // wrapped like the other downloads.
            var r = QuabevoAppSeverRequestBuilder.Get("/customers/excel/error")
                .Param("downloadFileName", downloadFileName)
                .ExecuteDownload();

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 导出客户
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoDownloadResponse Export(IList<CustomerInfo> infos)
        {
            DownloadResult r;

            // A null or empty list sends the export with no customerNo parameter at all. Otherwise
            // the numbers of the given customers are joined with commas. Example: numbers C1 and
            // C2 give "C1,C2"; a null number adds an empty entry, as in "C1,,C3".
            if (infos == null || infos.Count == 0)
            {
                r = QuabevoAppSeverRequestBuilder.Post("/customers/excel/export")
                .ExecuteDownload();
            }
            else
            {
                var listCustomerNos = infos.Select(x => x.CustomerNo).ToList();
                var param_customerNos = string.Join(",", listCustomerNos);

                r = QuabevoAppSeverRequestBuilder.Post("/customers/excel/export")
                    .Param("customerNo", param_customerNos)
                    .ExecuteDownload();
            }

            return QuabevoDownloadResponse.From(r);
        }

        /// <summary>
        /// 查询客户联系人记录列表
        /// </summary>
        /// <param name="customerNo"></param>
        /// <returns></returns>
        public static QuabevoCustomerContactRecordListResponse GetContactRecordList(string customerNo)
        {
            // customerNo is sent through Param, not placed in the path as in GetDetail.
            var r = QuabevoAppSeverRequestBuilder.Get("/customers/contact/record")
                 .Param("customerNo", customerNo)
                 .Execute<QuabevoCustomerContactRecordListResponse>();

            return r;
        }

        /// <summary>
        /// 查询客户联系人记录详情
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoCustomerContactRecordDetailResponse GetDetailContactRecord(ContactRecordInfo info)
        {
            // Only info.Id is read, so the other fields of info do not affect this request; info
            // must not be null.
            return QuabevoAppSeverRequestBuilder.Get("/customers/contact/record/{0}", info.Id).Execute<QuabevoCustomerContactRecordDetailResponse>();
        }

        /// <summary>
        /// 新增客户联系人记录
        /// </summary>
        /// <param name="customerNo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoAddResponse SaveNewContactRecord(string customerNo, ContactRecordInfo info)
        {
            // customerNo is sent as its own field next to the serialized record.
            return QuabevoAppSeverRequestBuilder.Post("/customers/contact/record")
                .Param("customerNo", customerNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoAddResponse>();
        }

        /// <summary>
        /// 编辑客户联系人记录
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEditContactRecord(ContactRecordInfo info)
        {
            // The record is addressed by info.Id in the path and is also serialized whole into
            // json.
            return QuabevoAppSeverRequestBuilder.Put("/customers/contact/record/{0}", info.Id)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除客户联系人记录
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse DeleteContactRecord(ContactRecordInfo info)
        {
            // Removes one record, addressed by info.Id, whereas Delete above takes a list.
            return QuabevoAppSeverRequestBuilder.Delete("/customers/contact/record/{0}", info.Id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 客户显示
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase VisibleInfo(string code)
        {
            // Enable and disable are both POSTs with the code in the path and no parameters;
            // VisibleInfo and HiddenInfo differ only in that segment.
            return QuabevoAppSeverRequestBuilder.Post("/customers/enable/{0}", code).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 客户隐藏
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase HiddenInfo(string code)
        {
            return QuabevoAppSeverRequestBuilder.Post("/customers/disable/{0}", code).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 查询客户共享单品
        /// </summary>
        /// <param name="customerNo"></param>
        /// <returns></returns>
        public static QuabevoCustomerSharedProdResponse GetSharedProdList(string customerNo)
        {
            // customerNo fills the {0} segment of the shared-product path.
            return QuabevoAppSeverRequestBuilder.Get("/customers/{0}/share/prod", customerNo).Execute<QuabevoCustomerSharedProdResponse>();
        }

        /// <summary>
        /// 为客户添加共享单品
        /// </summary>
        /// <param name="customerNo"></param>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase AddSharedProd(string customerNo, string prodNo)
        {
            // customerNo and prodNo fill the two path segments in that order, which is the same
            // path that AddAvailableProd in the supplier class builds.
            return QuabevoAppSeverRequestBuilder.Post("/suppliers/{0}/prods/{1}", customerNo, prodNo).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除客户的共享单品
        /// </summary>
        /// <param name="customerNo"></param>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase DeleteSharedProd(string customerNo, string prodNo)
        {
            // Builds the same path as AddSharedProd but sends it with DELETE.
            return QuabevoAppSeverRequestBuilder.Delete("/suppliers/{0}/prods/{1}", customerNo, prodNo).Execute<QuabevoResponseInfoBase>();
        }
    }
}
