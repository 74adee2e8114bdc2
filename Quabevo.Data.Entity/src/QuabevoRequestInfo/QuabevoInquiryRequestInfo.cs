/*
 * Sends inquiry requests to the /inquiries endpoints. The list and detail calls go through the
 * proxy routes without extra parameters, while validate, save and delete also send the client's
 * identity: the clientId from RegistryHelper.RegistryInfo, the computer name and the MAC address.
 * Those three methods do not return the response object; they return its QuabevoEntity and give
 * null when the response itself is null.
 */
using System.Collections.Generic;
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Entity.InquiryAndQuotation;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 询价请求
    /// </summary>
    public class QuabevoInquiryRequestInfo
    {
        /// <summary>
        /// 新建预先获取 打开页面 
        /// </summary>
        /// <returns></returns>
        public static QuabevoInquiryWillNewResponse WillNew()
        {
            // Pre-create data for the new-inquiry page, with no parameters.
            return QuabevoAppSeverRequestBuilder.Get("/inquiries/pre/create").Execute<QuabevoInquiryWillNewResponse>();
        }

        /// <summary>
        /// 询价列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoListInquireResponseInfo GetList()
        {
            // A POST with no parameters; no paging or filters are sent.
            return QuabevoAppSeverRequestBuilder.Post("/inquiries/proxy/list").Execute<QuabevoListInquireResponseInfo>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoDetailInquireResponseInfo GetDetail(long id)
        {
            // The id fills {0}, so id 9 requests "/inquiries/proxy/9".
            return QuabevoAppSeverRequestBuilder.Get("/inquiries/proxy/{0}",id).Execute<QuabevoDetailInquireResponseInfo>();
        }

        /// <summary>
        /// 推单验证
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoEntity Validate(QuabevoInquireBillInfo info)
        {
            // Validation posts the serialized bill to the pre/create route together with the three
            // identity parameters, before any save.
            var response = QuabevoAppSeverRequestBuilder.Post("/inquiries/proxy/pre/create")
                                                         .Param("clientId", RegistryHelper.RegistryInfo.ClientId)
                                                         .Param("computerName", SysHelper.ComputerName)
                                                         .Param("macAddress", Computer.MacAddress)
                                                         .Param("json", JsonConvertHelper.SerializeObject(info))
                                                         .Execute<QuabevoInquiryQuabevoEntityResponse>();

            // Only the inner QuabevoEntity reaches the caller, so server status fields on the
            // response are dropped here.
            if (response != null) return response.QuabevoEntity;
            // A null response becomes a null result, so callers must check for null.
            return null;
        }

        /// <summary>
        /// 保存询价
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoInquireBillInfoResult SaveNew(QuabevoInquireBillInfo info)
        {
            // Same identity and json parameters as Validate, but posted to the save route and read
            // as QuabevoInquiryAdddResponse.
            QuabevoInquiryAdddResponse response = QuabevoAppSeverRequestBuilder.Post("/inquiries/proxy")
                                                         .Param("clientId", RegistryHelper.RegistryInfo.ClientId)
                                                         .Param("computerName", SysHelper.ComputerName)
                                                         .Param("macAddress", Computer.MacAddress)
                                                         .Param("json", JsonConvertHelper.SerializeObject(info))
                                                         .Execute<QuabevoInquiryAdddResponse>();

            // Returns the saved-bill result held in QuabevoEntity.
            if (response != null) return response.QuabevoEntity;
            // Null when no response object came back.
            return null;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static QuabevoEntity Delete(IList<long> ids)
        {
            // All ids go together as a JSON array in jsonArray, along with the same identity
            // parameters as the saves.
            QuabevoInquiryQuabevoEntityResponse response = QuabevoAppSeverRequestBuilder.Delete("/inquiries/proxy")
                              .Param("clientId", RegistryHelper.RegistryInfo.ClientId)
                              .Param("computerName", SysHelper.ComputerName)
                              .Param("macAddress", Computer.MacAddress)
                              .Param("jsonArray", JsonConvertHelper.SerializeObject(ids))
                              .Execute<QuabevoInquiryQuabevoEntityResponse>();

            // As in Validate, only the inner entity is returned.
            if (response != null) return response.QuabevoEntity;
            // Null response gives null.
            return null;
        }
    }
}
