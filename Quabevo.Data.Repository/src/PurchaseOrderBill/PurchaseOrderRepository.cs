/*
 * Reads and writes purchase orders and works out summary figures from the related product-line,
 * payment and invoice tables. The list and single-order queries return one row per order and
 * product-line pair through left joins. Tidy folds those rows into one object per order Id,
 * attaching a ProdInfos list and summing matching payments and invoices into PayAmount and
 * InvoiceAmount. The count and status methods compare order totals with payment or invoice sums
 * using SQLite functions such as total and ifnull. Inserts pass the bill number to
 * PrimaryNumChecker first, and deletes are soft: they set IsDeleted and save with Modify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.PurchaseOrderBill
{
    /// <summary>
    /// 供应商订单信息数据访问仓储
    /// </summary>
    public class PurchaseOrderRepository : Respository<PurchaseOrderBillInfo>, IPurchaseOrderRepository
    {
        /// <summary>
        /// 根据查询条件获取对应的单据集合
        /// </summary>
        /// <param name="page">起始值</param>
        /// <param name="resultsPerPage">共取的条数</param>
        /// <returns>返回查询来的集合对象</returns>
        public List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfosByPage(int page, int resultsPerPage)
        {
            // Page is zero-based: page 2 with resultsPerPage 20 gives start 40, so orders 41 to 60
            // are read. LIMIT sits in the inner query, so each page holds that many orders even
            // though the product join adds rows.
            int start = page * resultsPerPage;

            var result= GetList(@"
select t1.*, p.ProdCustomNo, p.ProdName, p.Amount, p.ReceiverQuantity, p.Quantity
from (select * from BILL_PURCHASE_ORDER where isdeleted = 0 order by BillNo desc, Id desc LIMIT @startValue, @resultsPerPage) t1
left join SUPPLIER_INFO s on s.[SupplierNo] = t1.[FK_SUPPLIER_NO] and s.[isdeleted] = 0
left join BILL_PROD_INFO_OF_PURCHASE_ORDER p on p.[fk_bill_no] = t1.[billno] and p.[isdeleted] = 0
order by t1.BillNo desc",
new
{
    startValue = start,
    resultsPerPage = resultsPerPage
}).ToList();
            // Payments and invoices are read with no bill-number filter and matched to the page's
            // orders in memory by Tidy.
            var payments = this.GetList<PurchasePaymentBillInfo>(true).ToList();
            var invoices = GetList<PurchaseInvoiceBillInfo>(true).ToList();
            return Tidy(result, payments, invoices);
        }

        /// <summary>
        /// 获取所有的供应商订单信息（条件为IsDeleted为false,安装BillNo顺序排序）
        /// </summary>
        /// <returns>返回查询来的集合对象列表</returns>
        public List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfos()
        {
            // Not paged; each order appears once per non-deleted product line, and an order with
            // no lines appears once with null product columns.
            var rtn= GetList(@"
select t1.* ,p.ProdCustomNo,p.ProdName,p.Amount,p.ReceiverQuantity,p.Quantity
from BILL_PURCHASE_ORDER t1 
left join SUPPLIER_INFO s on s.SupplierNo=t1.FK_SUPPLIER_NO and s.IsDeleted=0
left join BILL_PROD_INFO_OF_PURCHASE_ORDER p on p.FK_BILL_NO=t1.BillNo and p.IsDeleted=0
where t1.[IsDeleted]=0 
order by t1.BillNo desc").ToList();
            var payments = GetList<PurchasePaymentBillInfo>(true).ToList();
            var invoices = GetList<PurchaseInvoiceBillInfo>(true).ToList();
            return Tidy(rtn, payments, invoices);
        }

        /// <summary>
        /// 查询指定条码的供应商订单信息
        /// </summary>
        /// <param name="strBillNo">单据编号</param>
        /// <returns>返回查询来的对象</returns>
        public PurchaseOrderBillInfo GetPurchaseOrderBillInfo(string strBillNo)
        {
            var rtn = GetList(@"
select t1.* ,p.ProdCustomNo,p.ProdName,p.Amount,p.ReceiverQuantity,p.Quantity
from BILL_PURCHASE_ORDER t1 
left join SUPPLIER_INFO s on s.SupplierNo=t1.FK_SUPPLIER_NO and s.IsDeleted=0
left join BILL_PROD_INFO_OF_PURCHASE_ORDER p on  p.FK_BILL_NO=t1.BillNo and p.IsDeleted=0
where t1.[IsDeleted]=0 and t1.[BillNo]=@strBillNo",
new { strBillNo }).ToList();
            // Unlike the list methods, payments and invoices are filtered to this bill number in
            // the query itself.
            var payments = GetListByCondition<PurchasePaymentBillInfo>(p => p.FK_BILL_NO, strBillNo, isOrderByPK: false, isDeleted: true).ToList();
            var invoices = GetListByCondition<PurchaseInvoiceBillInfo>(p => p.FK_BILL_NO, strBillNo, isOrderByPK: false, isDeleted: true).ToList();
            // Null when no non-deleted order has this BillNo.
            return Tidy(rtn, payments, invoices).FirstOrDefault();
        }
        /// <summary>
        /// 获取单据扩展信息（自定义单据编号）
        /// </summary>
        public List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfosbyCustomBillNo(string customBillNo)
        {
            // The value is passed to GetPurchaseOrderBillInfo, which matches it against BillNo;
            // the list always holds exactly one element, and that element is null when nothing
            // matches.
            return new List<PurchaseOrderBillInfo>()
            {
                GetPurchaseOrderBillInfo(customBillNo)
            };
        }
        /// <summary>
        /// 获取最后一笔采购订单信息
        /// </summary>
        /// <returns></returns>
        public PurchaseOrderBillInfo GetLatestBillInfo()
        {
            // Newest by PurchaseOrderDate, with ties broken by the highest Id; there is no product
            // join, so ProdInfos is not filled, and null is returned when no order exists.
            return GetList(@"select * from BILL_PURCHASE_ORDER p where p.IsDeleted = 0 order by p.PurchaseOrderDate desc, p.Id desc  limit 0,1").FirstOrDefault();
        }


        /// <summary>
        /// Expects rows from the joined queries, where the same order Id repeats once per product
        /// line, and returns one object per Id.
        /// </summary>
        private List<PurchaseOrderBillInfo> Tidy(List<PurchaseOrderBillInfo> orderBills, List<PurchasePaymentBillInfo> paymentBills, List<PurchaseInvoiceBillInfo> invoiceBills)
        {
            Dictionary<long, PurchaseOrderBillInfo> dicOrder = new Dictionary<long, PurchaseOrderBillInfo>();

            foreach (var item in orderBills)
            {
                // The first row seen for an Id becomes the kept order object; later rows with that
                // Id only add product lines to it.
                if (!dicOrder.ContainsKey(item.Id))
                {
                    dicOrder.Add(item.Id, item);
                    // Sums the nullable Amount of every payment whose FK_BILL_NO equals this
                    // BillNo; payments of 300 and 200 give PayAmount 500, and no payments give 0.
                    item.PayAmount = paymentBills.Where(r => r.FK_BILL_NO == item.BillNo)
                        .Sum(r => r.Amount).GetValueOrDefault();
                    item.InvoiceAmount = invoiceBills.Where(r => r.FK_BILL_NO == item.BillNo).Sum(r => r.Amount).GetValueOrDefault();
                }

                // The list is created once per order, on its first row, so lines from later rows
                // accumulate in it.
                if (dicOrder[item.Id].ProdInfos == null)
                {
                    dicOrder[item.Id].ProdInfos = new List<ProdInfoOfPurchaseOrder>();
                }
                var prodInfoOfPurchaseOrder = dicOrder[item.Id].ProdInfos;
                // A line is added for every row, so an order joined to no product lines still gets
                // one ProdInfo whose fields come from the null product columns.
                ProdInfoOfPurchaseOrder prodInfo = new ProdInfoOfPurchaseOrder();
                prodInfo.ProdName = item.ProdName;
                prodInfo.ProdCustomNo = item.ProdCustomNo;
                prodInfo.Quantity = item.Quantity;
                prodInfo.ReceiverQuantity = item.ReceiverQuantity;
                prodInfo.Amount = item.Amount;
                prodInfoOfPurchaseOrder.Add(prodInfo);
            }
            // Dictionary enumeration order is not defined, so the result is sorted again by BillNo
            // descending to match the SQL order.
            return dicOrder.Values.OrderByDescending(tr => tr.BillNo).ToList();
        }

        /// <summary>
        /// 非交付：已收货原始件数小于应收件数
        /// </summary>
        /// <returns></returns>
        public long CountNonDelivery()
        {
            // Counts orders that have at least one product line where Quantity exceeds
            // ReceiverQuantity, with a null ReceiverQuantity read as 0. Lines of 10/10 and 5/3
            // give isbfjf 1, so that order counts. The inner join leaves out orders with no lines.
            return this.GetList<long>(@"select count(*) num
from 
(
 select a.BillNo,total(case when b.Quantity>ifnull(b.ReceiverQuantity,0)  then 1 else 0 end) isbfjf from BILL_PURCHASE_ORDER a 
 inner join BILL_PROD_INFO_OF_PURCHASE_ORDER b on a.BillNo =b.FK_BILL_NO and b.isdeleted=0 
 where a.isdeleted=0
 group by a.BillNo
) a
where isbfjf>0").Single();
        }

        /// <summary>
        /// 非付款
        /// </summary>
        /// <returns></returns>
        public long CountNonPayment()
        {
            // An order with no payments gets PaymentAmount 0 through ifnull, so it counts whenever
            // AggregateAmount is above 0. An order of 1000 with payments of 400 and 600 sums to
            // 1000, which is not less, so it is not counted.
            return this.GetList<long>(@"select count(*) from
(
  select p.AggregateAmount, ifnull(t.PaymentAmount,0) PaymentAmount from BILL_PURCHASE_ORDER p 
  left join 
   (select BillNo,FK_BILL_NO,total(Amount) PaymentAmount from BILL_PURCHASE_PAYMENT 
     where FK_BILL_NO is not null 
       and IsDeleted=0 
     group by FK_BILL_NO
   ) t  
  on t.[FK_BILL_NO]=p.[BillNo]
  where p.IsDeleted=0  
)
where PaymentAmount < AggregateAmount").Single();
        }



        /// <summary>
        /// 非发票
        /// </summary>
        /// <returns></returns>
        public long CountNonInvoice()
        {
            // Same shape as CountNonPayment, but over BILL_PURCHASE_INVOICE; the PaymentAmount
            // alias holds invoice sums here.
            return this.GetList<long>(@"select count(*) from
(
  select p.AggregateAmount, ifnull(t.PaymentAmount,0) PaymentAmount from BILL_PURCHASE_ORDER p 
  left join 
   (select BillNo,FK_BILL_NO,total(Amount) PaymentAmount from BILL_PURCHASE_INVOICE 
     where FK_BILL_NO is not null 
       and IsDeleted=0 
     group by FK_BILL_NO
   ) t  
  on t.[FK_BILL_NO]=p.[BillNo]
  where p.IsDeleted=0  
)
where PaymentAmount < AggregateAmount").Single();
        }

        /// <summary>
        /// 获取采购订单总金额
        /// </summary>
        /// <returns></returns>
        public decimal GetOrderAmount()
        {
            // total returns 0.0 rather than NULL when no rows match, so the result is 0 with no
            // orders.
            return GetList<decimal>(@"SELECT cast(total(AggregateAmount) as real)  FROM BILL_PURCHASE_ORDER where IsDeleted=0").SingleOrDefault();
        }
        /// <summary>
        /// 获取采购订单关联的付款总金额
        /// </summary>
        /// <param name="orderBillNo">采购订单单号</param>
        /// <returns></returns>
        public decimal GetPayAmount(string orderBillNo)
        {
            // total gives 0.0 when no payments match, so an order with no payments yields 0.
            return GetList<decimal>("select total(t.Amount) from BILL_PURCHASE_PAYMENT t where t.IsDeleted=0 and t.[FK_BILL_NO]=@orderBillNo", new
            {
                orderBillNo = orderBillNo
            }).FirstOrDefault();
        }

        /// <summary>
        /// 获取采购订单关联的发票总金额
        /// </summary>
        /// <param name="orderBillNo">采购订单单号</param>
        /// <returns></returns>
        public decimal GetInvoiceAmount(string orderBillNo)
        {
            return GetList<decimal>("select total(t.Amount) from BILL_PURCHASE_INVOICE t where t.IsDeleted=0 and t.[FK_BILL_NO]=@orderBillNo", new
            {
                orderBillNo = orderBillNo
            }).FirstOrDefault();
        }

        /// <summary>
        /// 获取采购订单付款状态
        /// </summary>
        /// <param name="info">采购订单</param>
        /// <returns></returns>
        public string GetPayStatus(PurchaseOrderBillInfo info)
        {
            // Counts non-deleted payments linked to this bill; with none, the method returns
            // unpaid without summing amounts.
            var count = GetList<long>(@"select count(*) from BILL_PURCHASE_ORDER o
inner join BILL_PURCHASE_PAYMENT b on o.BillNo=b.[FK_BILL_NO] and o.IsDeleted=0 and b.IsDeleted=0 " +
        " and o.BillNo=@BillNo", new { info.BillNo }).Single();
            if (count <= 0)
                return "未完成付款";
            decimal PayAmount = GetPayAmount(info.BillNo);
            // Compares against the AggregateAmount on the passed object, not a fresh read; 1000
            // paid against an order of 1000, or any overpayment, counts as paid.
            if (PayAmount >= info.AggregateAmount)
                return "已完成付款";
            return "未完成付款";
        }

        /// <summary>
        /// 获取采购订单发票状态
        /// </summary>
        /// <param name="info">采购订单</param>
        /// <returns></returns>
        public string GetInvoiceStatus(PurchaseOrderBillInfo info)
        {
            // Counts non-deleted invoices linked to this bill; with none, the status is returned
            // at once.
            var count = GetList<long>(@"select count(*) from BILL_PURCHASE_ORDER o
inner join BILL_PURCHASE_INVOICE b on o.BillNo=b.FK_BILL_NO and o.IsDeleted=0 and b.IsDeleted=0 " +
        "and o.BillNo=@BillNo", new { info.BillNo }).Single();
            if (count <= 0)
                return "未全部到票";
            decimal InvoiceAmount = GetInvoiceAmount(info.BillNo);
            // An invoice total equal to or above the passed AggregateAmount counts as fully
            // invoiced.
            if (InvoiceAmount >= info.AggregateAmount)
                return "已全部到票";
            return "未全部到票";
        }

        /// <summary>
        /// 取指定商品最近一次的进货价和最低进货价价和最高进货价
        /// </summary>
        /// <param name="prodNo">商品编号</param>
        /// <returns></returns>
       
        public Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo)
        {
            decimal? latestPrice = this.GetProdLatestPrice(prodNo);
            // Min and max are joined into one "min,max" string so a single scalar read returns
            // both. With no matching lines both aggregates are NULL, the concatenation is NULL,
            // and price comes back null.
            string price = GetList<string>(@"select cast(min(UnitPrice) as VARCHAR)||','|| cast(max(UnitPrice) as VARCHAR)  
from BILL_PROD_INFO_OF_PURCHASE_ORDER a,BILL_PURCHASE_ORDER b 
where a.IsDeleted=0 and b.IsDeleted=0  and a.FK_PROD_NO=@prodNo and a.FK_BILL_NO=b.BillNo
",
new
{
    prodNo = prodNo
}).FirstOrDefault();

            decimal? minprice = null;
            decimal? maxprice = null;
            if (price != null)
            {
                // The two halves of the string become the minimum and maximum, in that order.
                minprice = decimal.Parse(price.Split(',')[0]);
                maxprice = decimal.Parse(price.Split(',')[1]);
            }
            // Item1 is the minimum price, Item2 the maximum and Item3 the latest price.
            return new Tuple<decimal?, decimal?, decimal?>(minprice, maxprice, latestPrice);
        }

        /// <summary>
        /// 读取将商品最近一次进价记录
        /// </summary>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public decimal? GetProdLatestPrice(string prodNo)
        {
            // Finds the newest non-deleted order, by PurchaseOrderDate then Id, that has a
            // non-deleted line for this product, then takes that order's highest-Id line for the
            // product. The result is null when the product was never bought.
            return this.GetList<decimal?>(@"select q.UnitPrice
from BILL_PROD_INFO_OF_PURCHASE_ORDER q
where q.IsDeleted = 0
  and q.FK_BILL_NO in (
  		select p.BillNo
  		from BILL_PURCHASE_ORDER p
  		where p.IsDeleted = 0
        and p.BillNo in (select t.FK_BILL_NO from BILL_PROD_INFO_OF_PURCHASE_ORDER t where t.IsDeleted = 0 and t.fk_prod_no = :prodNo)
  		order by p.PurchaseOrderDate desc, p.Id desc limit 0,1)
	and q.fk_prod_no = :prodNo
order by q.Id desc limit 0,1", new { prodNo }).FirstOrDefault();
        }

        /// <summary>
        /// 插入采购订单
        /// </summary>
        /// <param name="billInfo">采购订单信息</param>
        public object InsertPurchaseOrder(PurchaseOrderBillInfo billInfo)
        {
            // Check runs before Add, so the insert happens only if Check returns normally.
            PrimaryNumChecker.Check(SystemModule.PurchaseOrderBill, billInfo.BillNo);   //验证：是否可以使用前台给定这个序列号
            
            return this.Add(billInfo);
        }

        /// <summary>
        /// 更新采购订单（收货情况及审核状态）
        /// </summary>
        /// <param name="currentInfo">采购订单信息</param>
        public void UpdatePurchaseOrder(PurchaseOrderBillInfo currentInfo)
        {
            this.Modify(currentInfo);
        }

        /// <summary>
        /// 删除采购订单
        /// </summary>
        /// <param name="currentInfo"></param>
        public void DeletePurchaseOrder(PurchaseOrderBillInfo currentInfo)
        {
            // Only the order row is flagged; its product lines, payments and invoices are not
            // touched here.
            currentInfo.IsDeleted = true;
            this.Modify(currentInfo);
        }
    }
}
