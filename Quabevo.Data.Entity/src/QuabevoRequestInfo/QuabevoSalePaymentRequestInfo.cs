/*
 * Sends requests for payment records attached to a sales bill, on routes under
 * "/{billNo}/salepayments", so billNo "S1" and id 4 give "/S1/salepayments/4". BatchSave is the
 * exception: it posts the whole list to "/saleorders/payments/batch", without a bill in the route.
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
    /// 销售单付款请求
    /// </summary>
    public class QuabevoSalePaymentRequestInfo
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoSalePaymentListResponse GetList(string billNo)
        {
            // The list is fetched by a POST with no parameters besides the bill number in the
            // route.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/salepayments/list",billNo).Execute<QuabevoSalePaymentListResponse>();
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="billNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoSalePaymentDetailResponse GetDetail(string billNo,long id)
        {
            // billNo fills {0} and id fills {1}.
            return QuabevoAppSeverRequestBuilder.Get("/{0}/salepayments/{1}", billNo,id).Execute<QuabevoSalePaymentDetailResponse>();
        }

        /// <summary>
        /// 新建保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveNew(string billNo,SalePaymentBillInfo info)
        {
            // Posts the serialized payment under the bill's route; the result is the base response
            // type.
            return QuabevoAppSeverRequestBuilder.Post("/{0}/salepayments",billNo)
                                             .Param("json", JsonConvertHelper.SerializeObject(info))
                                             .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 编辑保存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(string billNo,SalePaymentBillInfo info)
        {
            // info.Id chooses the payment in the route and must be set, under the given billNo.
            return QuabevoAppSeverRequestBuilder.Put("/{0}/salepayments/{1}", billNo, info.Id)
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
            return QuabevoAppSeverRequestBuilder.Delete("/{0}/salepayments/{1}", billNo, id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase BatchSave(IList<SalePaymentBillInfo> infos)
        {
            // All payments are sent together as a JSON array in jsonArray, with no bill number in
            // the route.
            return QuabevoAppSeverRequestBuilder.Post("/saleorders/payments/batch")
                                             .Param("jsonArray", JsonConvertHelper.SerializeObject(infos))
                                             .Execute<QuabevoResponseInfoBase>();
        }
    }
}
