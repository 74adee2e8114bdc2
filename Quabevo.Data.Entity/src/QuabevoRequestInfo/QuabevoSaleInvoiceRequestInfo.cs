/*
 * Sends requests for invoice records attached to a sales bill, on routes under
 * "/{billNo}/saleinvoices", so billNo "S1" and id 4 give "/S1/saleinvoices/4". BatchSave is the
 * exception: it posts the whole list to "/saleorders/invoices/batch", without a bill in the route.
 * Each method builds one request on QuabevoAppSeverRequestBuilder and returns the typed response
 * unchanged.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 销售单关联请求
    /// </summary>
    public class QuabevoSaleInvoiceRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoSaleInvoiceListResponse GetList(string billNo)
        {
            // The list is fetched by a POST with no parameters besides the bill number in the
            // route.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/saleinvoices/list",billNo).Execute<QuabevoSaleInvoiceListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="billNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoSaleInvoiceDetailResponse GetDetail(string billNo,long id)
        {
            // billNo fills {0} and id fills {1}.
            return QuabevoAppSeverRequestBuilder.Get("/{0}/saleinvoices/{1}", billNo,id).Execute<QuabevoSaleInvoiceDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveNew(string billNo,SaleInvoiceBillInfo info)
        {
            // Posts the serialized invoice under the bill's route; the result is the base response
            // type.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/saleinvoices",billNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(string billNo,SaleInvoiceBillInfo info)
        {
            // info.Id chooses the invoice in the route and must be set, under the given billNo.
            return QuabevoAppSeverRequestBuilder.Put("/{0}/saleinvoices/{1}", billNo, info.Id)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(string billNo,long id)
        {
            // Deletes one invoice of the given bill.
            return QuabevoAppSeverRequestBuilder.Delete("/{0}/saleinvoices/{1}", billNo, id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase BatchSave(IList<SaleInvoiceBillInfo> infos)
        {
            // All invoices are sent together as a JSON array in jsonArray, with no bill number in
            // the route.
            return QuabevoAppSeverRequestBuilder.Post("/saleorders/invoices/batch")
                                             .Param("jsonArray", JsonConvertHelper.SerializeObject(infos))
                                             .Execute<QuabevoResponseInfoBase>();
        }
    }
}
