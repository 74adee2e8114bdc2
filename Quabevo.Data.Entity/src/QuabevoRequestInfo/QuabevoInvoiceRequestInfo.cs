/*
 * Static wrappers over the remote server's invoice endpoints, each under a path that starts with
 * the bill number. Every call builds a request with QuabevoAppSeverRequestBuilder, runs it and
 * deserializes the reply into the matching response type. Both save calls send the invoice
 * serialized as JSON in a "json" parameter.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoInvoiceRequestInfo
    {
        /// <summary>
        /// The list is requested with POST rather than GET and carries no parameters beyond the
        /// bill number in the path.
        /// </summary>
        public static QuabevoInvoiceListResponse GetList(string billNo)
        {
            return QuabevoAppSeverRequestBuilder.Post("/{0}/invoices/list", billNo)
                .Execute<QuabevoInvoiceListResponse>();
        }

        public static QuabevoInvoiceDetailResponse GetDetail(string billNo, long id)
        {
            return QuabevoAppSeverRequestBuilder.Get("/{0}/invoices/{1}", billNo, id)
                .Execute<QuabevoInvoiceDetailResponse>();
        }

        /// <summary>
        /// A new invoice is posted to the collection path, with no id in the route.
        /// </summary>
        public static QuabevoResponseInfoBase SaveNew(string billNo, PurchaseInvoiceBillInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Post("/{0}/invoices", billNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// The route id is taken from info.Id, so the invoice passed in must already carry the id
        /// of the record it replaces.
        /// </summary>
        public static QuabevoResponseInfoBase SaveEdit(string billNo, PurchaseInvoiceBillInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Put("/{0}/invoices/{1}", billNo, info.Id)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        public static QuabevoDeleteResponse Delete(string billNo, long id)
        {
            return QuabevoAppSeverRequestBuilder.Delete("/{0}/invoices/{1}", billNo, id)
                .Execute<QuabevoDeleteResponse>();
        }
    }
}
