/*
 * Reads bills from the various bill tables as LightBillInfo rows so that related bills can be
 * looked up from one another. Each single-bill method selects the live row of one table whose
 * billno equals the argument and returns the first match or null. Each list method selects every
 * live row of a table whose FK_ORI_BILLNO equals the argument and returns an empty list when none
 * match. No method here writes data.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class LightBillInfoRepository : Respository<LightBillInfo>, ILightBillInfoRepository
    {

        /// <summary>
        /// Reads the purchase requisition itself from BILL_PURCHASEREQUISITION.
        /// </summary>
        public LightBillInfo GetPurchaseRequisitionself(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_PURCHASEREQUISITION
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).FirstOrDefault();
        }

        /// <summary>
        /// Returns the rows of Bill_inquire that name this purchase requisition as their origin.
        /// </summary>
        public List<LightBillInfo> GetPurchaseRequisitionSub(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
from Bill_inquire
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).ToList();
        }

        /// <summary>
        /// Returns the quotes in BILL_QUOTE whose origin is the given inquiry number.
        /// </summary>
        public List<LightBillInfo> GetInquireSub(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
FROM BILL_QUOTE
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).ToList();
        }

        /// <summary>
        /// Returns the purchase orders in BILL_PURCHASEORDER whose origin is the given quote
        /// number.
        /// </summary>
        public List<LightBillInfo> GetQuoteSub(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
FROM BILL_PURCHASEORDER
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).ToList();
        }

        /// <summary>
        /// Returns the entry bills in BILL_ENTERWAREHOUSE whose origin is the given purchase order
        /// number.
        /// </summary>
        public List<LightBillInfo> GetPurchaseOrderSub(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
FROM BILL_ENTERWAREHOUSE
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).ToList();
        }
        /// <summary>
        /// Returns the out bills in BILL_OUTWAREHOUSE whose origin is the given number.
        /// </summary>
        public List<LightBillInfo> GetSaleOrderSub(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
FROM BILL_OUTWAREHOUSE
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).ToList();
        }
        public LightBillInfo GetInquireTop(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_INQUIRE
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).FirstOrDefault();

        }
        public LightBillInfo GetQuoteTop(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_QUOTE
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).FirstOrDefault();

        }
        public LightBillInfo GetPurchaseOrderTop(string BillNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_PURCHASEORDER
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = BillNO }).FirstOrDefault();

        }

        public LightBillInfo GetReceiverTop(string billNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_RECEIVER
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = billNO }).FirstOrDefault();

        }

        /// <summary>
        /// Reads the same table and filter as GetPurchaseOrderSub: entry bills whose origin is the
        /// given receiver bill number.
        /// </summary>
        public List<LightBillInfo> GetReceiverBillSub(string billNO)
        {
            return GetList<LightBillInfo>(@"select *
from BILL_ENTERWAREHOUSE
where   FK_ORI_BILLNO = @billNO
    and isdeleted = 0 ", new { billNO = billNO }).ToList();
        }

        public LightBillInfo GetEnterWarehouseTop(string billNo)
        {
            return GetList<LightBillInfo>(@"select * From BILL_ENTERWAREHOUSE
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = billNo }).FirstOrDefault();
        }

        public LightBillInfo GetReturnedBillTop(string billNo)
        {
            return GetList<LightBillInfo>(@"select * From BILL_RETURNEDBILL
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = billNo }).FirstOrDefault();
        }

        /// <summary>
        /// Reads BILL_RETURNEDBILL, returning the returned bills whose FK_ORI_BillNO equals billNo,
        /// with returnedType selected explicitly after p.*.
        /// </summary>
        public List<LightBillInfo> GetCheckWarehouseSub(string billNo)
        {
            return GetList<LightBillInfo>(@"select p.*,returnedType
From BILL_RETURNEDBILL p
WHERE p.FK_ORI_BillNO=@billNO and p.isdeleted=0", new { billNO = billNo }).ToList();
        }

        /// <summary>
        /// Reads the check bill itself from BILL_CHECK_INFO; returns null when the number is absent
        /// or the bill is deleted.
        /// </summary>
        public LightBillInfo GetCheckBillself(string billNO)
        {
            return GetList<LightBillInfo>(@"select * From BILL_CHECK_INFO
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = billNO }).FirstOrDefault();
        }

        /// <summary>
        /// Reads the out bill itself from BILL_OUTWAREHOUSE by its own number.
        /// </summary>
        public LightBillInfo GetOutWarehouseTop(string billNo)
        {
            return GetList<LightBillInfo>(@"select * From BILL_OUTWAREHOUSE
where   billno = @billNO
    and isdeleted = 0 ", new { billNO = billNo }).FirstOrDefault();
        }
    }
}
