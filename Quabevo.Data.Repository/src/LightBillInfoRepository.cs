/*
 * Traces the chain of purchase, warehouse and check bills by bill number, returning light rows
 * that carry the bill number, a numeric BillType, Id and IsDemo. The queries tag rows by table: 1
 * requisition, 2 inquiry, 3 quote, 4 purchase order, 5 receiver, 7 returned bill, 7.5 check bill,
 * 8 inbound and 9 outbound warehouse bill. Each Top method climbs one link and passes the parent
 * number to the next Top method, so a returned bill rises through receiver, order, quote and
 * inquiry to its requisition. The climb ends at the highest bill found. The Sub methods go the
 * other way: they set pBillNO on each child and recurse to build one flat list of descendants.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    public class LightBillInfoRepository : Respository<LightBillInfo>, ILightBillInfoRepository
    {
        /// <summary>
        /// 获取采购请购的上级单据
        /// </summary>
        /// <param name="BillNO">子单据号</param>
        public LightBillInfo GetPurchaseRequisitionself(string BillNO)
        {
            // A requisition is the head of its chain, so its own row is the answer.
            var results = GetList("select BillNo  as BillNO,1 as BillType,Id,IsDemo from BILL_PURCHASE_REQUISITION where billNo=@BillNO and IsDeleted=0", new { BillNO });
            var Receiver = results.FirstOrDefault();
            // When no live requisition matches, the method returns a placeholder that has the
            // requested number and type 1 but no Id, instead of null.
            if (Receiver == null)
            {
                return
                    new LightBillInfo()
                    {
                        BillNo = BillNO,
                        BillType = 1
                    };
            }
            return Receiver;
        }


        /// <summary>
        /// 获取验收单的上级单据
        /// </summary>
        /// <param name="BillNO">子单据号</param>
        public LightBillInfo GetCheckBillself(string BillNO)
        {
            // When no live check bill matches, a bare placeholder with the same type 7.5 and no Id
            // is returned instead of null.
            var results = GetList("select BillNo  as BillNO,7.5 as BillType,Id,IsDemo from BILL_CHECK_INFO where billNo=@BillNO and IsDeleted=0", new { BillNO });
            var Receiver = results.FirstOrDefault();
            if (Receiver == null)
            {
                return
                    new LightBillInfo()
                    {
                        BillNo = BillNO,
                        BillType = 7.5m
                    };
            }
            return Receiver;
        }


        /// <summary>
        /// 获取询价单的上级单据
        /// </summary>
        /// <param name="BillNO">子单据号</param>
        public LightBillInfo GetInquireTop(string BillNO)
        {
            // The join matches only when both the inquiry and its requisition are live; the row
            // carries the requisition's number, Id and IsDemo.
            var sql
                = @"select p.FK_PURCHASE_REQUISITION_BILL_NO  as BillNO,1 as BillType,b.Id,b.IsDemo from  BILL_INQUIRE p
inner join BILL_PURCHASE_REQUISITION b on b.BillNo=p.FK_PURCHASE_REQUISITION_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.BillNo=@BillNO";
            var results = GetList(sql, new { BillNO });
            var Receiver = results.FirstOrDefault();
            // With no live requisition above it, the inquiry's own number comes back as a type-2
            // placeholder without an Id.
            if (Receiver == null)
            {
                return new LightBillInfo()
                {
                    BillNo = BillNO,
                    BillType = 2
                };
            }
            return Receiver;
        }
        /// <summary>
        /// 获取报价单的上级单据
        /// </summary>
        /// <param name="BillNO">子单据号</param>
        public LightBillInfo GetQuoteTop(string BillNO)
        {
            // Finds the quote's live inquiry; the row is used only for its number.
            var sql
                = @"select FK_INQUIRE_BILL_NO as BillNO,2 as BillType,b.Id,b.IsDemo from  BILL_QUOTE p
inner join BILL_INQUIRE b on b.BillNo=p.FK_INQUIRE_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.BillNo=@BillNO";
            var results = GetList(sql, new { BillNO });
            var Receiver = results.FirstOrDefault();
            // A quote with no live inquiry yields a type-3 placeholder for the quote itself.
            if (Receiver == null)
            {
                return new LightBillInfo()
                {
                    BillNo = BillNO,
                    BillType = 3
                };
            }
            return this.GetInquireTop(Receiver.BillNo);
        }

        /// <summary>
        /// 获取采购订单的上级单据
        /// </summary>
        /// <param name="BillNO">子单据号</param>
        public LightBillInfo GetPurchaseOrderTop(string BillNO)
        {
            //先获取报价单
            var sql
                = @"select p.FK_QUOTE_BILL_NO as BillNO,3 as BillType,b.Id,b.IsDemo from  BILL_PURCHASE_ORDER p
inner join BILL_QUOTE b on b.BillNo=p.FK_QUOTE_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.BillNo=@BillNO and   FK_PURCHASE_REQUISITION_BILL_NO is  null
union all
select p.FK_PURCHASE_REQUISITION_BILL_NO as BillNO,1 as BillType,b.Id,b.IsDemo from  BILL_PURCHASE_ORDER p
inner join BILL_PURCHASE_REQUISITION b on b.BillNo=p.FK_PURCHASE_REQUISITION_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.FK_PURCHASE_REQUISITION_BILL_NO is not null and p.BillNO=@BillNO
";

            // The first half of the union gives the quote parent of an order that has no
            // requisition link, and the second half gives the requisition parent of an order that
            // has one; only the first row is used.
            var results = GetList(sql, new { BillNO });
            var Receiver = results.FirstOrDefault();
            if (Receiver != null)
            {
                // A row whose BillName is "请购单" is returned as it is; any other parent is climbed
                // through GetQuoteTop.
                if (Receiver.BillName == "请购单")
                    return Receiver;
                var toString = this.GetQuoteTop(Receiver.BillNo);
                if (toString != null)
                {
                    return toString;
                }
                else
                {
                    return Receiver;
                }
            }
            // With no live parent, the method returns the order itself as a type-4 row that
            // includes BillNoCustomPart, or null when no live order has this number.
            return
                GetList(
                    @"select BillNoCustomPart,BillNo as BillNO,4 as BillType,Id,IsDemo  from BILL_PURCHASE_ORDER where BillNo=@BillNO and IsDeleted=0  limit 0,1",
                    new { BillNO }).FirstOrDefault();
        }

        /// <summary>
        /// 获取收货单的上级单据
        /// </summary>
        /// <param name="billNO">子单据号</param>
        public LightBillInfo GetReceiverTop(string billNO)
        {
            // The LEFT join keeps the receiver row even when no order row matches;
            // BillNoCustomPart, Id and IsDemo then come back empty, while BillNO still holds the
            // linked order number.
            var sql
                = @"select b.BillNoCustomPart,p.FK_PURCHASE_ORDER_BILL_NO as BillNO,4 as BillType,b.Id,b.IsDemo from  BILL_RECEIVER p
LEFT join BILL_PURCHASE_ORDER b on b.BillNo=p.FK_PURCHASE_ORDER_BILL_NO 
where p.BillNo=@BillNO and  FK_PURCHASE_ORDER_BILL_NO is NOT null";
            var results = GetList(sql, new { BillNO = billNO });
            var toString = results.FirstOrDefault();
            // Climbs from the linked order; if GetPurchaseOrderTop finds nothing, the type-4 row
            // from this query is returned.
            if (toString != null)
                return GetPurchaseOrderTop(toString.BillNo) ?? toString;

            // A receiver with no linked order number, or an unknown receiver number, yields null.
            return null;
        }

        /// <summary>
        /// 根据入库单据编号查询上一级单据
        /// </summary>
        /// <param name="billNo">循环单据号</param>
        public LightBillInfo GetEnterWarehouseTop(string billNo)
        {
            // An inbound bill may come from a live purchase order (first half) or from a check
            // bill (second half); either row carries the parent's number, Id and IsDemo.
            var sql
                = @"select b.BillNoCustomPart,p.FK_PURCHASE_ORDER_BILL_NO as BillNO,'4' as BillType,b.Id,b.IsDemo from  BILL_ENTERWAREHOUSE p
inner join BILL_PURCHASE_ORDER b on b.BillNo=p.FK_PURCHASE_ORDER_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.BillNo=@BillNO and  p.FK_PURCHASE_ORDER_BILL_NO is not null
union all
select '' BillNoCustomPart,b.BillNo as BillNO,'7.5' as BillType,b.Id,b.IsDemo from BILL_ENTERWAREHOUSE a
inner join BILL_CHECK_INFO b  on b.BillNo=a.FK_CHECKWAREHOUSE_BILL_NO
where a.IsDeleted=0 and b.IsDeleted=0 and a.BillNO=@BillNO
";

            var results = GetList(sql, new { BillNO = billNo });
            var toString = results.FirstOrDefault();
            if (toString != null)
            {
                // For an order parent, the climb continues, and this row is kept if nothing is
                // found above it.
                if (toString.BillType == 4)
                {
                    return GetPurchaseOrderTop(toString.BillNo) ?? toString;
                }
                // A check bill is treated as a chain head and returned without climbing.
                if (toString.BillType == 7.5m)
                {
                    return toString;
                }
                return null;
            }
            return null;

        }

        /// <summary>
        /// 获取出库单的上级单据
        /// </summary>
        /// <param name="billNO">循环单据号</param>
        public LightBillInfo GetOutWarehouseTop(string billNO)
        {
            // Outbound bills are traced only to a live check bill; the method returns null when
            // there is none.
            var sql
                = @"select b.BillNo as BillNO,'7.5' as BillType,b.Id,b.IsDemo from BILL_OUTWAREHOUSE a
inner join BILL_CHECK_INFO b  on b.BillNo=a.FK_CHECKWAREHOUSE_BILL_NO
where a.IsDeleted=0 and b.IsDeleted=0 and a.BillNO=@BillNO";

            var results = GetList(sql, new { BillNO = billNO });
            return results.FirstOrDefault();

        }

        /// <summary>
        /// 获取采退单的上级单据
        /// </summary>
        /// <param name="billNo">循环单据号</param>
        public LightBillInfo GetReturnedBillTop(string billNo)
        {
            // Goes from the returned bill to its live receiver; GetReceiverTop then climbs through
            // order, quote and inquiry, with the receiver row as the fallback. Example: returned
            // bill T from receiver V from order O, which is linked to requisition R, yields R.
            var sql
                = @"select p.FK_RECEIVER_BILL_NO as BillNO,5 as BillType,b.Id,b.IsDemo from  BILL_RETURNED p
inner join BILL_RECEIVER b on b.BillNo=p.FK_RECEIVER_BILL_NO and b.IsDeleted=0 and p.IsDeleted=0
where p.BillNo=@BillNO and p.FK_RECEIVER_BILL_NO is not null";

            var results = GetList(sql, new { BillNO = billNo });
            var toString = results.FirstOrDefault();
            if (toString != null)
                return GetReceiverTop(toString.BillNo) ?? toString;
            return null;
        }

        /// <summary>
        /// 采购请购的下级
        /// </summary>
        /// <param name="BillNO">循环单据号</param>
        public List<LightBillInfo> GetPurchaseRequisitionSub(string BillNO)
        {
            var result = new List<LightBillInfo>();
            // The direct children of the requisition are inquiries (type 2) and purchase orders
            // linked straight to it (type 4), each with pBillNO set to the requisition.
            var sql
                = @"select '' BillNoCustomPart,BillNo,2 as BillType,FK_PURCHASE_REQUISITION_BILL_NO as pBillNO,Id,IsDemo from  BILL_INQUIRE where FK_PURCHASE_REQUISITION_BILL_NO=@BillNO and IsDeleted=0
union all
select b.BillNoCustomPart,b.BillNO as BillNO,4 as BillType,b.FK_PURCHASE_REQUISITION_BILL_NO as pBillNO,b.Id,b.IsDemo from  BILL_PURCHASE_ORDER b
inner join BILL_PURCHASE_REQUISITION t on t.BillNo=@BillNO and b.FK_PURCHASE_REQUISITION_BILL_NO=t.BillNo  and t.IsDeleted=0  and   b.IsDeleted=0";
            var results = GetList(sql, new { BillNO });
            var toString = results.ToList();
            result.AddRange(toString);
            // All direct children are added first, then each one is expanded depth-first. Example:
            // requisition R with inquiry I, quote Q under I, order O under Q and inbound bill E
            // under O gives [I, Q, O, E].
            foreach (var lightBillInfo in toString)
            {
                if (lightBillInfo.BillType == 2)
                {
                    result.AddRange(GetInquireSub(lightBillInfo.BillNo));
                }
                if (lightBillInfo.BillType == 4)
                {
                    result.AddRange(GetPurchaseOrderSub(lightBillInfo.BillNo));
                }
            }
            return result;
        }


        /// <summary>
        /// 获取询价单的下级
        /// </summary>
        /// <param name="BillNO">循环单据号</param>
        public List<LightBillInfo> GetInquireSub(string BillNO)
        {
            var result = new List<LightBillInfo>();
            // The quote and the inquiry must both be live; each quote found is then expanded
            // through GetQuoteSub.
            var sql
                = @"select t.BillNo,3 as BillType,t.FK_INQUIRE_BILL_NO as pBillNO,t.Id,t.IsDemo from  BILL_QUOTE t 
inner join BILL_INQUIRE j on t.FK_INQUIRE_BILL_NO=@BillNO and t.FK_INQUIRE_BILL_NO=j.[BillNo]   and t.IsDeleted=0   and j.IsDeleted=0";
            var results = GetList(sql, new { BillNO });
            var toString = results.ToList();
            result.AddRange(toString);
            foreach (var lightBillInfo in toString)
            {
                result.AddRange(GetQuoteSub(lightBillInfo.BillNo));
            }
            return result;
        }


        /// <summary>
        /// 获取报价单的下级
        /// </summary>
        /// <param name="BillNO">循环单据号</param>
        public List<LightBillInfo> GetQuoteSub(string BillNO)
        {
            var result = new List<LightBillInfo>();
            // Lists the live orders created from the quote; each is then expanded to its inbound
            // bills.
            var sql
                = @"select b.BillNoCustomPart,b.BillNO as BillNO,4 as BillType,b.FK_QUOTE_BILL_NO as pBillNO,b.Id,b.IsDemo from  BILL_PURCHASE_ORDER b
inner join BILL_QUOTE t on b.FK_QUOTE_BILL_NO=@BillNO and b.FK_QUOTE_BILL_NO=t.BillNo  and t.IsDeleted=0  and   b.IsDeleted=0";
            var results = GetList(sql, new { BillNO });
            var toString = results.ToList();
            result.AddRange(toString);
            foreach (var lightBillInfo in toString)
            {
                result.AddRange(GetPurchaseOrderSub(lightBillInfo.BillNo));
            }
            return result;
        }
        /// <summary>
        /// 获取采购订单的下级
        /// </summary>
        /// <param name="BillNO">循环单据号</param>
        public List<LightBillInfo> GetPurchaseOrderSub(string BillNO)
        {
            var result = new List<LightBillInfo>();
            // This is the leaf level: only inbound warehouse bills (type 8) are listed, nothing is
            // expanded further, and IsDemo is not selected.
            var sql
                = @"select e.BillNo  as BillNO,8 as BillType,e.FK_PURCHASE_ORDER_BILL_NO as pBillNO,e.Id from  BILL_ENTERWAREHOUSE e
inner join  BILL_PURCHASE_ORDER b on e.FK_PURCHASE_ORDER_BILL_NO= b.BillNo and  e.FK_PURCHASE_ORDER_BILL_NO=@BillNO and b.IsDeleted=0  and b.[BillNo]=@BillNO and  e.IsDeleted=0  
";
            var results = GetList(sql, new { BillNO });
            var toString = results.ToList();
            result.AddRange(toString);
            return result;
        }
        /// <summary>
        /// 获取销售订单的下级
        /// </summary>
        /// <param name="BillNO">循环单据号</param>
        public List<LightBillInfo> GetSaleOrderSub(string BillNO)
        {
            var result = new List<LightBillInfo>();
            // Lists outbound bills (type 9) under a live sale order, one level only and without
            // IsDemo.
            var sql
                = @"select e.BillNo  as BillNO,9 as BillType,e.FK_SALE_ORDER_BILL_NO as pBillNO,e.Id from  BILL_OUTWAREHOUSE e
inner join  BILL_SALE_ORDER b on e.FK_SALE_ORDER_BILL_NO= b.BillNo 
and  e.FK_SALE_ORDER_BILL_NO=@BillNO 
and b.IsDeleted=0  
and b.[BillNo]=@BillNO 
and  e.IsDeleted=0 
";
            var results = GetList(sql, new { BillNO });
            var toString = results.ToList();
            result.AddRange(toString);
            return result;
        }
        /// <summary>
        /// 获取采购收货的下级
        /// </summary>
        /// <param name="billNO">循环单据号</param>
        public List<LightBillInfo> GetReceiverBillSub(string billNO)
        {
            // Lists returned bills (type 7) under a live receiver, one level only.
            var result = GetList(@"select e.BillNo  as BillNO,7 as BillType,r.BillNo as pBillNO,e.Id ,e.IsDemo  from  BILL_RETURNED e
inner join  BILL_RECEIVER r on r.BillNo=@BillNO and  r.BillNo= e.FK_RECEIVER_BILL_NO  and r.IsDeleted=0  and e.IsDeleted=0
", new { BillNO = billNO }).ToList();
            return result;
        }
        /// <summary>
        /// 获取验收单的下级
        /// </summary>
        /// <param name="billNO">循环单据号</param>
        public List<LightBillInfo> GetCheckWarehouseSub(string billNO)
        {
            // A check bill's children are both inbound (type 8) and outbound (type 9) bills; only
            // that one level is listed.
            var sql
                = @"select e.BillNo as BillNO, 8 as BillType, r.BillNo as pBillNO, e.Id, e.IsDemo from BILL_ENTERWAREHOUSE e
inner join BILL_CHECK_INFO r on r.BillNo= @BillNO and r.BillNo = e.FK_CHECKWAREHOUSE_BILL_NO and r.IsDeleted=0 and e.IsDeleted=0
union all
select e.BillNo as BillNO, 9 as BillType, r.BillNo as pBillNO, e.Id, e.IsDemo from BILL_OUTWAREHOUSE e
inner join BILL_CHECK_INFO r on r.BillNo= @BillNO and r.BillNo = e.FK_CHECKWAREHOUSE_BILL_NO and r.IsDeleted=0 and e.IsDeleted=0
";
            return GetList(sql, new { BillNO = billNO }).ToList();
        }
    }
}
