/*
 * Builds a GET request to the old-style service for downloading quotations, putting the token, the
 * registered client id, the login name and two comma-joined id lists into the query string. The
 * client id is read from static registry state at the moment New runs, so that value is what gets
 * sent.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 下载报价单的请求信息
    /// </summary>
    public class QuabevoDownloadQuotationRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoDownloadQuotationRequestInfo() { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.GET; }
        }

        /// <summary>
        /// 询比价用部分Url地址
        /// </summary>
        protected override string UrlPart
        {
            get { return "/quotation/client/download_quotation"; }
        }

        public static QuabevoDownloadQuotationRequestInfo New(string loginName, IList<long> quabevoInquireIds, IList<long> quabevoQuoteIds)
        {
            // Both lists are joined the same way: [5, 9] gives "5,9"; an empty list gives an empty
            // string, and a null list throws from Aggregate.
            var strInquireIds = quabevoInquireIds.Aggregate(string.Empty, (current, id) => current + (id + ","))
                                       .TrimEnd(',');

            var strQuoteIds = quabevoQuoteIds.Aggregate(string.Empty, (current, id) => current + (id + ","))
                                                .TrimEnd(',');

            var result = new QuabevoDownloadQuotationRequestInfo();

            result.AddQueryStringDataToken(loginName);
            result.QueryStringData.Set("clientId", RegistryHelper.RegistryInfo.ClientId);
            result.QueryStringData.Set("logonUserName", loginName);
            result.QueryStringData.Set("inquiryIds", strInquireIds);
            result.QueryStringData.Set("quotationIds", strQuoteIds);
            return result;
        }

    }
}
