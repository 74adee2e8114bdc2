/*
 * Wraps the print-template endpoints under /config/prints. Each static method picks an HTTP verb
 * and route on QuabevoAppSeverRequestBuilder, adds its parameters and runs the request into a
 * typed response, and no state is kept between calls. Listing and pre-create send the module type
 * by its enum name. Both saves send the template metadata as JSON together with the template file
 * bytes through the upload path, while download goes through the download path, and every other
 * call uses plain Execute.
 */
using System;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 打印模板请求
    /// </summary>
    public class QuabevoCustomPrintRequestInfo
    {
        /// <summary>
        /// The moduleType value is the enum member's name from ToString, so renaming a ModuleType
        /// member changes what the server receives.
        /// </summary>
        public static QuabevoCustomPrintListResponse GetList(ModuleType printType)
        {
            // Returned as built by Execute; no check on the response is made here.
            QuabevoCustomPrintListResponse response = QuabevoAppSeverRequestBuilder.Get("/config/prints").Param("moduleType", printType.ToString()).Execute<QuabevoCustomPrintListResponse>();

            return response;
        }

        /// <summary>
        /// 设置或取消默认
        /// </summary>
        /// <param name="id"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SetOrCancelDefault(long id,int flag)
        {
            // The id fills {0} in the route, and flag goes as its decimal string, so for example
            // id 12 and flag 1 target "/config/prints/12/default" with flag "1"; which flag value
            // sets and which cancels is left to the server.
            return QuabevoAppSeverRequestBuilder.Put("/config/prints/{0}/default", id).Param("flag",flag.ToString()).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 下载打印模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoDownloadResponse Download(long id)
        {
            // Download goes through ExecuteDownload rather than Execute, and the raw result is
            // wrapped by QuabevoDownloadResponse.From before it reaches callers.
            var res = QuabevoAppSeverRequestBuilder.Get("/config/prints/{0}/download", id).ExecuteDownload();
            // Callers receive only what From builds from res, never the raw download result.
            return QuabevoDownloadResponse.From(res);
        }

        /// <summary>
        /// 新建预先获取 打开页面 
        /// </summary>
        /// <returns></returns>
        public static QuabevoCustomPrintDetailResponse WillNew(ModuleType printType)
        {
            // Uses the same enum-name encoding of moduleType as GetList.
            return QuabevoAppSeverRequestBuilder.Get("/config/prints/pre/create").Param("moduleType", printType.ToString()).Execute<QuabevoCustomPrintDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(PrintTemplateInfo info, Byte[] bytes)
        {
            // One request carries both parts: the whole info object serialized into "json", and
            // the bytes under "file" with info.TemplateName passed alongside them.
            var requestStream = QuabevoAppSeverRequestBuilder.Post("/config/prints")
                                                              .Param("json", JsonConvertHelper.SerializeObject(info))
                                                              .Param("file", info.TemplateName, bytes);
            // The request that carries bytes is sent with ExecuteUpload, whereas the methods that
            // send only string parameters use Execute.
            var response = requestStream.ExecuteUpload<QuabevoDataResultResponse>();
            return response;
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(PrintTemplateInfo info, Byte[] bytes)
        {
            // Same body as SaveNew, but a PUT to the route holding info.Id, so info.Id must name
            // the template being replaced; the id is also repeated inside the serialized json.
            var requestStream = QuabevoAppSeverRequestBuilder.Put("/config/prints/{0}", info.Id)
                                                              .Param("json", JsonConvertHelper.SerializeObject(info))
                                                              .Param("file", info.TemplateName, bytes);
            // Unlike SaveNew, this reads only the base response type, with no data-result payload.
            var response = requestStream.ExecuteUpload<QuabevoResponseInfoBase>();
            
            return response;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase Delete(long id)
        {
            // Deletes a single template by the id placed in the route.
            return QuabevoAppSeverRequestBuilder.Delete("/config/prints/{0}", id).Execute<QuabevoResponseInfoBase>();
        }
    }
}
