/*
 * Lookups of LightBillInfo records across the bill tables, each taking one bill-number string. The
 * Top and self members fetch a single bill by its own number, while the Sub members return the
 * bills that name a given number as their origin.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface ILightBillInfoRepository
    {

        LightBillInfo GetPurchaseRequisitionself(string BillNO);
        List<LightBillInfo> GetPurchaseRequisitionSub(string BillNO);
        List<LightBillInfo> GetInquireSub(string BillNO);
        List<LightBillInfo> GetQuoteSub(string BillNO);
        List<LightBillInfo> GetPurchaseOrderSub(string BillNO);
        List<LightBillInfo> GetSaleOrderSub(string BillNO);
        LightBillInfo GetInquireTop(string BillNO);
        LightBillInfo GetQuoteTop(string BillNO);
        LightBillInfo GetPurchaseOrderTop(string BillNO);
        LightBillInfo GetReceiverTop(string billNO);
        List<LightBillInfo> GetReceiverBillSub(string billNO);

        LightBillInfo GetEnterWarehouseTop(string billNo);

        LightBillInfo GetReturnedBillTop(string billNo);

        List<LightBillInfo> GetCheckWarehouseSub(string billNo);

        LightBillInfo GetCheckBillself(string p);

        LightBillInfo GetOutWarehouseTop(string p);
    }
}
