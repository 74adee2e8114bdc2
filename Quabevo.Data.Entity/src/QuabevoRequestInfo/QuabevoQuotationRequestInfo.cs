/*
 * Static wrappers over the quotation endpoints, each building one request through
 * QuabevoAppSeverRequestBuilder and returning its deserialized response. Ids fill the {0} path
 * placeholder for the detail, read-marking and attachment calls, while the list call sends its
 * inquiry id as a request parameter. The attachment download goes through ExecuteDownload instead
 * of Execute.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
    using System.Runtime.CompilerServices;

    public class QuabevoQuotationRequestInfo
    {
        /// <summary>
        /// The numeric inquiry id is sent as its decimal string, e.g. 1001 becomes "1001".
        /// </summary>
        public static QuabevoListQuotationResponseInfo GetList(long inquiryId)
        {
            return QuabevoAppSeverRequestBuilder.Post("/qoutations/proxy/list", new object[0])
                .Param("inquiryId", inquiryId.ToString())
                .Execute<QuabevoListQuotationResponseInfo>();
        }

        public static QuabevoQueryNewQuotationResponseInfo GetUnReadList()
        {
            return QuabevoAppSeverRequestBuilder.Get("/qoutations/proxy/list/unread", new object[0]).Execute<QuabevoQueryNewQuotationResponseInfo>();
        }

        public static QuabevoDetailQuotationResponseInfo GetDetail(long id)
        {
            return QuabevoAppSeverRequestBuilder.Get("/qoutations/proxy/{0}", new object[] { id })
                .Execute<QuabevoDetailQuotationResponseInfo>();
        }

        /// <summary>
        /// Uses PUT; an id of 7 targets /qoutations/proxy/7/read, and only the base response comes
        /// back.
        /// </summary>
        public static QuabevoResponseInfoBase SetToRead(long id)
        {
            return QuabevoAppSeverRequestBuilder.Put("/qoutations/proxy/{0}/read", new object[] { id })
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// The attachment id is formatted into the path; the raw download result is wrapped by
        /// QuabevoDownloadResponse.From.
        /// </summary>
        public static QuabevoDownloadResponse DownloadAttachment(string attchId)
        {
            var result = QuabevoAppSeverRequestBuilder.Get("/qoutations/proxy/attachments/{0}", new object[] { attchId })
                .ExecuteDownload();
            return QuabevoDownloadResponse.From(result);
        }
    }
}
