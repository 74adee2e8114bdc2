using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Tool.DataRepair.Model;

namespace Quabevo.Tool.DataRepair.Specific
{
    /// <summary>
    /// The linking rules and the SQL of the tool, without WPF (moved here from ShellViewModel, whose
    /// window members keep it from loading where WPF is missing).
    /// </summary>
    public static class RelationRules
    {
        #region 立即检查(外部Bill和界面物品)

        public static List<CheckContent> Check(PurchaseOrderBillInfo purchaseOrder, List<EnterWarehouseBillInfo> enterwares)
        {
            List<CheckContent> result = new List<CheckContent>();
            //入库时间晚于采购单
            List<EnterWarehouseBillInfo> dateProblems = enterwares.Where(r => r.EnterDate < purchaseOrder.PurchaseOrderDate).ToList();
            if (dateProblems.Count != 0)
            {
                foreach (EnterWarehouseBillInfo item in dateProblems)
                {
                    result.Add(new CheckContent
                    {
                        Level = CheckLevel.Error,
                        Content = string.Format("时间不匹配：入库单 {0} 入库时间必须大于采购订单订购时间。", item.BillNo)
                    });
                }
            }

            // The list variable is reused here for the supplier check.
            dateProblems = enterwares.Where(r => r.FK_SUPPLIER_NO != purchaseOrder.FK_SUPPLIER_NO).ToList();
            if (dateProblems.Count != 0)
            {
                foreach (EnterWarehouseBillInfo item in dateProblems)
                {
                    result.Add(new CheckContent
                    {
                        Level = CheckLevel.Error,
                        Content = string.Format("供应商不匹配： 订购单 {0} 供应商必须与采购订单供应商一致。", item.BillNo)
                    });
                }
            }

            List<ProdInfoOfEnterWarehouse> ewProdInfos = enterwares.SelectMany(r => r.ProdInfos).ToList();
            // Groups receipt lines by product across all selected receipts. Only the resulting
            // product numbers are used in the checks below; the summed quantities are not
            // compared.
            var groupEwProdInfos = ewProdInfos.GroupBy(r => r.ProdNo).Select(r => new { ProdNo = r.Key, Quantity = r.Sum(s => s.Quantity) }).ToList();

            List<string> poProdInfos = purchaseOrder.ProdInfos.Select(r => r.ProdNo).ToList();
            List<string> ewNos = groupEwProdInfos.Select(r => r.ProdNo).ToList();

            List<string> interProds = poProdInfos.Intersect(ewNos).ToList();
            List<string> poExcept = poProdInfos.Except(interProds).ToList();
            List<string> ewExpect = ewNos.Except(interProds).ToList();
            // Lists the missing order items only when both sides have items the other lacks. For
            // example, order {A,B} with receipts {A,C} warns about B. Otherwise only the counts
            // are compared: order {A,B} with receipts {A} gives "2 vs 1". Equal sets give no
            // warning.
            if (poExcept.Count != 0 && ewExpect.Count != 0)
            {
                foreach (string poProdNo in poExcept)
                {
                    ProdInfoOfPurchaseOrder prod = purchaseOrder.ProdInfos.FirstOrDefault(r => r.ProdNo == poProdNo);
                    if (prod != null)
                    {
                        result.Add(new CheckContent
                        {
                            Level = CheckLevel.Warning,
                            Content = string.Format("物品不匹配：未在入库单中找到物品 {0}({1})。", prod.ProdName, prod.ProdCustomNo)
                        });
                    }
                }
            }
            else if (poProdInfos.Count != ewNos.Count)
            {
                result.Add(new CheckContent
                {
                    Level = CheckLevel.Warning,
                    Content = string.Format("物品数量不匹配：采购订单物品数量 {0}，入库单物品数量{1}。", poProdInfos.Count, ewNos.Count)
                });
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 计算匹配采购订单的入库单
        /// </summary>
        /// <param name="purchaseOrderBillInfo"></param>
        /// <param name="enterWareBills">界面显示的入库单</param>
        /// <returns></returns>
        public static List<EnterWarehouseBillInfoEx> MatchRelatedEnterwares(PurchaseOrderBillInfoEx purchaseOrderBillInfo, IEnumerable<EnterWarehouseBillInfoEx> enterWareBills)
        {
            IList<ProdInfoOfPurchaseOrder> poProdInfos = purchaseOrderBillInfo.RealBill.ProdInfos;
            string poSupplierNo = GetSupplierNo(purchaseOrderBillInfo.RealBill);

            IEnumerable<EnterWarehouseBillInfoEx> query = enterWareBills.Where(r => string.IsNullOrWhiteSpace(r.RealBill.FK_PURCHASE_ORDER_BILL_NO));
            // Candidates are unlinked, shown receipts dated no earlier than the order that have
            // the same number of product lines as the order.
            List<EnterWarehouseBillInfoEx> matchDataQuery = query
                .Where(r => r.RealBill.EnterDate >= purchaseOrderBillInfo.RealBill.PurchaseOrderDate)
                .Where(r => r.RealBill.ProdInfos != null && r.RealBill.ProdInfos.Count == poProdInfos.Count)
                .ToList();
            // Returns null rather than an empty list. The caller uses null to fall back to a
            // supplier-only selection.
            if (matchDataQuery.Count == 0)
                return null;
            List<EnterWarehouseBillInfoEx> lastResult = new List<EnterWarehouseBillInfoEx>();
            List<string> purchaseProds = poProdInfos.Select(r=>r.ProdNo).ToList();
            foreach (EnterWarehouseBillInfoEx item in matchDataQuery)
            {
                List<string> ewprods = item.RealBill.ProdInfos.Select(r => r.ProdNo).ToList();
                string ewSupplierNo = GetSupplierNo(item.RealBill);

                // Containment both ways, together with the equal line count, means both sides hold
                // the same product set. A null supplier on either side never matches.
                if (poSupplierNo != null && ewSupplierNo != null && poSupplierNo == ewSupplierNo
                    && ewprods.All(purchaseProds.Contains) && purchaseProds.All(ewprods.Contains))
                {
                    lastResult.Add(item);
                }
            }

            if (lastResult.Count == 0)
                return null;
            return lastResult;
        }

        public static string GetSupplierNo(BillInfo billInfo)
        {
            if (billInfo == null)
                return null;
            return billInfo.FK_SUPPLIER_NO;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its SQL string literal. Null is returned
        /// as null.
        /// </summary>
        public static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static List<string> GetUpdateRecevierQuanitiySql(string purchaseBillNO)
        {
            // Must run before recalculateSql. Lines whose receipts were all unlinked would
            // otherwise keep their old received quantity, because the recalculation only touches
            // lines that still have receipts.
            string setZero = string.Format(@"update BILL_PROD_INFO_OF_PURCHASE_ORDER
set ReceiverQuantity = 0
where id in (
		select t3.[ID]
		from BILL_PURCHASE_ORDER t1
			,BILL_PROD_INFO t2
			,BILL_PROD_INFO_OF_PURCHASE_ORDER t3
		where t1.[BillNo] = t2.[FK_BILL_NO]
			and t2.[ID] = t3.[ID]
			and t1.[IsDeleted] = 0
			and t2.[IsDeleted] = 0
			and t1.[BillNo] = '{0}'
		);", EscapeSql(purchaseBillNO));

            // Sums the quantities of each product across all non-deleted receipts linked to this
            // order and writes the total into the order's product rows. For example, receipts with
            // 3 and 5 of product P give ReceiverQuantity 8. Order lines that no receipt covers get
            // no row here, so they keep the zero set by setZero.
            string recalculateSql = string.Format(@"REPLACE
INTO BILL_PROD_INFO_OF_PURCHASE_ORDER(ID, ReceiverQuantity)
select a.ID
	,b.Quantity ReceiverQuantity
from (
	select a.Id ID
		,a.ProdNo
		,a.FK_BILL_NO
	from BILL_PROD_INFO a
	where a.PROD_TYPE = 'ProdInfoOfPurchaseOrder'
		AND a.IsDeleted = 0
	) a
INNER JOIN (
	select b.FK_PURCHASE_ORDER_BILL_NO OrderBillNo
		,a.ProdNo
		,total(a.Quantity) Quantity
	from BILL_PROD_INFO a
	INNER JOIN BILL_ENTERWAREHOUSE b on a.FK_BILL_NO = b.BillNo
		and b.IsDeleted = 0
		and b.FK_PURCHASE_ORDER_BILL_NO = '{0}'
	where a.IsDeleted = 0
	group by a.ProdNo
	) b on a.FK_BILL_NO = b.OrderBillNo
	and a.ProdNo = b.ProdNo
INNER JOIN BILL_PROD_INFO_OF_PURCHASE_ORDER c on a.ID = c.ID;", EscapeSql(purchaseBillNO));
            return new List<string>
                            {
                                 setZero,recalculateSql
                            };
        }

        /// <summary>
        /// 关联：把入库单挂到采购订单上，并在 RepairAudit 后追加 [时间][bound][采购订单号];
        /// </summary>
        public static string BoundSql(string purchaseBillNo, string enterBillNo, string nowStr)
        {
            string json = string.Format("[{0}][bound][{1}];", nowStr, purchaseBillNo);
            return string.Format("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = '{0}', RepairAudit = ifnull(RepairAudit,'') || '{1}' where billNo = '{2}';", EscapeSql(purchaseBillNo), EscapeSql(json), EscapeSql(enterBillNo));
        }

        /// <summary>
        /// 取消关联：清空入库单的采购订单号，并在 RepairAudit 后追加 [时间][unbound][];
        /// </summary>
        public static string UnboundSql(string enterBillNo, string nowStr)
        {
            string json = string.Format("[{0}][unbound][];", nowStr);
            return string.Format("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = null, RepairAudit = ifnull(RepairAudit,'') || '{0}' where billNo = '{1}';", EscapeSql(json), EscapeSql(enterBillNo));
        }
    }
}
