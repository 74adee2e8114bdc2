/*
 * Fetches the pre-create data for a new inquiry from the app server.
 */
using Quabevo.Data.Entity.InquiryAndQuotation;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 询价和报价相关请求信息
    /// </summary>
    public class QuabevoInquiryQuotationRequestInfo
    {
        /// <summary>
        /// 询比价-Step1-准备新建询比价单
        /// </summary>
        public static QuabevoInquiryWillNewResponse WillNew()
        {
            // Builds and executes the request in one call, returning the typed response.
            return QuabevoAppSeverRequestBuilder.Get("/inquiries/pre/create").Execute<QuabevoInquiryWillNewResponse>();
        }
    }
}
