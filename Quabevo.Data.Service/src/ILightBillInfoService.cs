/*
 * Declares lookups of LightBillInfo lists: all bills related to a bill, sub-bills of a purchase or
 * sale order, and a purchase order's top entry.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface ILightBillInfoService
    {
        List<Quabevo.Data.Entity.LightBillInfo> GetAllBills(Quabevo.Data.Entity.BillInfo billInfo);
        List<Quabevo.Data.Entity.LightBillInfo> GetAllSubBillByPurchaseOrder(string PurchaseOrderbillNo);
        List<Quabevo.Data.Entity.LightBillInfo> GetAllSubBillBySaleOrder(string billNo);
        Quabevo.Data.Entity.LightBillInfo GetPurchaseOrderTop(string PurchaseOrderbillNo);
    }
}
