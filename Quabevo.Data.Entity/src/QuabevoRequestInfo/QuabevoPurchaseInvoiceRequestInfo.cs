/*
 * Sends requests for invoice records attached to a purchase bill. Every route except the batch
 * save starts with the bill number, so "/{0}/invoices/{1}" with billNo "B1" and id 5 becomes
 * "/B1/invoices/5". BatchSave instead posts the whole list to "/purchases/invoices/batch", without
 * a bill in the route. Each method builds one request on QuabevoAppSeverRequestBuilder and returns
 * the typed response unchanged.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 采购单关联请求
    /// </summary>
    public class QuabevoPurchaseInvoiceRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoPurchaseInvoiceListResponse GetList(string billNo)
        {
            // The list is fetched by a POST with no parameters besides the bill number in the
            // route.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/invoices/list",billNo).Execute<QuabevoPurchaseInvoiceListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="billNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoPurchaseInvoiceDetailResponse GetDetail(string billNo,long id)
        {
            // billNo fills {0} and id fills {1}.
            return QuabevoAppSeverRequestBuilder.Get("/{0}/invoices/{1}", billNo,id).Execute<QuabevoPurchaseInvoiceDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveNew(string billNo,PurchaseInvoiceBillInfo info)
        {
            // Posts the serialized invoice under the bill's route; the result is the base
            // response, with no data payload.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/invoices",billNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(string billNo,PurchaseInvoiceBillInfo info)
        {
            // info.Id chooses the invoice in the route, so it must be set, and billNo must be the
            // bill it belongs to.
            return QuabevoAppSeverRequestBuilder.Put("/{0}/invoices/{1}", billNo,info.Id)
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
            return QuabevoAppSeverRequestBuilder.Delete("/{0}/invoices/{1}", billNo,id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase BatchSave(IList<PurchaseInvoiceBillInfo> infos)
        {
            // All invoices go together as a JSON array in jsonArray; any bill they belong to can
            // only travel inside each serialized item.
            return QuabevoAppSeverRequestBuilder.Post("/purchases/invoices/batch")
                                             .Param("jsonArray", JsonConvertHelper.SerializeObject(infos))
                                             .Execute<QuabevoResponseInfoBase>();
        }
    }
}
