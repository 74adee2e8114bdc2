/*
 * Sends requests for payment records attached to a purchase bill. Routes other than the batch save
 * start with the bill number, so billNo "B1" and id 5 give "/B1/payments/5". BatchSave posts the
 * whole list to "/purchases/payments/batch", without a bill in the route. Each method builds one
 * request on QuabevoAppSeverRequestBuilder and returns the typed response unchanged.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 采购单付款请求
    /// </summary>
    public class QuabevoPurchasePaymentRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoPurchasePaymentListResponse GetList(string billNo)
        {
            // The list is fetched by a POST with no parameters besides the bill number in the
            // route.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/payments/list",billNo).Execute<QuabevoPurchasePaymentListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="billNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoPurchasePaymentDetailResponse GetDetail(string billNo,long id)
        {
            // billNo fills {0} and id fills {1}.
            return QuabevoAppSeverRequestBuilder.Get("/{0}/payments/{1}", billNo,id).Execute<QuabevoPurchasePaymentDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveNew(string billNo,PurchasePaymentBillInfo info)
        {
            // Posts the serialized payment under the bill's route; the result is the base response
            // type.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/payments",billNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(string billNo,PurchasePaymentBillInfo info)
        {
            // info.Id chooses the payment in the route and must be set, under the given billNo.
            return QuabevoAppSeverRequestBuilder.Put("/{0}/payments/{1}", billNo,info.Id)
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
            // Deletes one payment of the given bill.
            return QuabevoAppSeverRequestBuilder.Delete("/{0}/payments/{1}", billNo,id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase BatchSave(IList<PurchasePaymentBillInfo> infos)
        {
            // All payments go in one request as a JSON array in jsonArray, with no bill number in
            // the route.
            return QuabevoAppSeverRequestBuilder.Post("/purchases/payments/batch")
                                             .Param("jsonArray", JsonConvertHelper.SerializeObject(infos))
                                             .Execute<QuabevoResponseInfoBase>();
        }
    }
}
