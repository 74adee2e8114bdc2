/*
 * Reads and writes sale-order bills in BILL_SALE_ORDER, together with their product lines and some
 * summary figures. The listing queries left-join product lines, which gives one row per order and
 * product pair. Tidy folds those rows back into one SaleOrderBillInfo per Id, each carrying a
 * ProdInfos list. The count methods report orders with undelivered quantities, unpaid amounts or
 * uninvoiced amounts. The price methods return the minimum, maximum and latest unit price of a
 * product. The SQL relies on SQLite functions such as LIMIT, ifnull and total.
 */
namespace Quabevo.Data.Repository.SaleOrderBill
{
    using System.Collections.Generic;
    using System.Linq;
    using Quabevo.Core.DapperWrapper;
    using Quabevo.Data.Entity;

    public class SaleOrderRepository : Respository<SaleOrderBillInfo>, ISaleOrderRepository
    {
        public List<SaleOrderBillInfo> GetSaleOrderBillInfosByPage(int page, int resultsPerPage)
        {
            // The page number starts at zero: page 2 with 20 per page gives startValue 40, which
            // skips the first 40 orders.
            var startValue = page * resultsPerPage;
            // LIMIT sits inside the subquery, so it counts orders before the product join. A page
            // therefore holds resultsPerPage orders however many product lines each one has.
            var saleOrderInfos = GetList(@"
select t1.*, p.ProdCustomNo, p.ProdName, p.Amount, p.ReceiverQuantity, p.Quantity
from (select * from BILL_SALE_ORDER where isdeleted = 0 order by BillNo desc, Id desc LIMIT @startValue, @resultsPerPage) t1
left join CUSTOMER_INFO s on s.[CustomerNo] = t1.[FK_CUSTOMER_NO] and s.[isdeleted] = 0
left join BILL_PROD_INFO_OF_SALE_ORDER p on p.[fk_bill_no] = t1.[billno] and p.[isdeleted] = 0
order by t1.BillNo desc", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();

            return Tidy(saleOrderInfos);

        }
        public List<SaleOrderBillInfo> GetSaleOrderBillInfos()
        {
            var saleOrderInfos = GetList(@"
select t1.* ,p.ProdCustomNo,p.ProdName,p.Amount,p.ReceiverQuantity,p.Quantity
from BILL_SALE_ORDER t1 
left join CUSTOMER_INFO s on s.CustomerNo=t1.FK_CUSTOMER_NO and s.IsDeleted=0
left join BILL_PROD_INFO_OF_SALE_ORDER p on p.FK_BILL_NO=t1.BillNo and p.IsDeleted=0
where t1.[IsDeleted]=0 
order by t1.BillNo desc", null).ToList();

            return Tidy(saleOrderInfos);
        }
        public SaleOrderBillInfo GetSaleOrderBillInfo(string strBillNo)
        {
            var saleOrderInfos = GetList(@"
select t1.* ,p.ProdCustomNo,p.ProdName,p.Amount,p.ReceiverQuantity,p.Quantity
from BILL_SALE_ORDER t1 
left join CUSTOMER_INFO s on s.CustomerNo=t1.FK_CUSTOMER_NO and s.IsDeleted=0
left join BILL_PROD_INFO_OF_SALE_ORDER p on  p.FK_BILL_NO=t1.BillNo and p.IsDeleted=0
where t1.[IsDeleted]=0 and t1.[BillNo]=@strBillNo", new
            {
                strBillNo = strBillNo
            }).ToList();

            // Tidy leaves at most one order for a single bill number, and FirstOrDefault returns
            // null when none matches.
            return Tidy(saleOrderInfos).FirstOrDefault();
        }

        public List<SaleOrderBillInfo> GetSaleOrderBillInfosbyCustomBillNo(string customBillNo)
        {
            // The custom number is matched against BillNo. When nothing matches, the list holds
            // one null entry instead of being empty.
            return new List<SaleOrderBillInfo>() { GetSaleOrderBillInfo(customBillNo) };
        }
        public SaleOrderBillInfo GetLatestBillInfo()
	{
		// Picks the order with the latest SaleOrderDate and breaks ties by the higher Id. Product
		// lines are not loaded.
		return GetList("select * from BILL_SALE_ORDER p where p.IsDeleted = 0 order by p.SaleOrderDate desc, p.Id desc  limit 0,1", null).FirstOrDefault();
	}
        /// <summary>
        /// The first row seen for each Id becomes the kept order, and every row, including that
        /// first one, adds a product entry built from its joined columns. For example, order 7 with
        /// two lines arrives as two rows and leaves one order with two ProdInfos. An order with no
        /// lines gets one entry made from the null join columns.
        /// </summary>
        private List<SaleOrderBillInfo> Tidy(List<SaleOrderBillInfo> orderBills)
        {
            var colSaleOrders = new Dictionary<long, SaleOrderBillInfo>();

            foreach (var item in orderBills)
            {
                if (!colSaleOrders.ContainsKey(item.Id)) colSaleOrders.Add(item.Id, item);
                if (colSaleOrders[item.Id].ProdInfos == null) colSaleOrders[item.Id].ProdInfos = new List<ProdInfoOfSaleOrder>();
                colSaleOrders[item.Id].ProdInfos.Add(
                    new ProdInfoOfSaleOrder()
                    {
                        ProdName = item.ProdName,
                        ProdCustomNo = item.ProdCustomNo,
                        Quantity = item.Quantity,
                        ReceiverQuantity=item.ReceiverQuantity,
                        Amount = item.Amount
                    });
            }

            // Enumerating a Dictionary gives no defined order, so the result is sorted by BillNo
            // again here.
            return colSaleOrders.Values.OrderByDescending(tr => tr.BillNo).ToList();
        }
        public long CountNonDelivery()
        {
            // For each bill, total() counts the lines whose Quantity exceeds ReceiverQuantity,
            // with a missing ReceiverQuantity counted as 0. Lines of 10/10 and 5/3 give isbfjf 1,
            // so that bill is counted. The inner join means bills with no lines are never counted.
            var sql = @"select count(*) num
from 
(
 select a.BillNo,total(case when b.Quantity>ifnull(b.ReceiverQuantity,0)  then 1 else 0 end) isbfjf from BILL_SALE_ORDER a 
 inner join BILL_PROD_INFO_OF_SALE_ORDER b on a.BillNo =b.FK_BILL_NO and b.isdeleted=0 
 where a.isdeleted=0
 group by a.BillNo
) a
where isbfjf>0";
            return GetList<long>(sql, null).Single();
        }
        public long CountNonPayment()
        {
            // Adds up each bill's non-deleted payments, counting a bill with none as 0, and counts
            // the bills whose paid total is below AggregateAmount. An aggregate of 100 with
            // payments of 30 and 50 gives 80, so that bill is counted.
            var sql = @"select count(*) from
(
  select p.AggregateAmount, ifnull(t.PaymentAmount,0) PaymentAmount from BILL_SALE_ORDER p 
  left join 
   (select BillNo,FK_BILL_NO,total(Amount) PaymentAmount from BILL_SALE_PAYMENT 
     where FK_BILL_NO is not null 
       and IsDeleted=0 
     group by FK_BILL_NO
   ) t  
  on t.[FK_BILL_NO]=p.[BillNo]
  where p.IsDeleted=0  
)
where PaymentAmount < AggregateAmount";

            return GetList<long>(sql, null).Single();
        }
        public long CountNonInvoice()
        {
            // Same shape as the payment count but over BILL_SALE_INVOICE, where the PaymentAmount
            // alias holds the invoiced total.
            var sql = @"select count(*) from
(
  select p.AggregateAmount, ifnull(t.PaymentAmount,0) PaymentAmount from BILL_SALE_ORDER p 
  left join 
   (select BillNo,FK_BILL_NO,total(Amount) PaymentAmount from BILL_SALE_INVOICE 
     where FK_BILL_NO is not null 
       and IsDeleted=0 
     group by FK_BILL_NO
   ) t  
  on t.[FK_BILL_NO]=p.[BillNo]
  where p.IsDeleted=0  
)
where PaymentAmount < AggregateAmount";

            return GetList<long>(sql, null).Single();
        }
        public decimal GetOrderAmount()
        {
            // total() returns 0.0 when no rows match, so this gives 0 rather than null when there
            // are no orders.
            var sql = @"SELECT cast(total(AggregateAmount) as real)  FROM BILL_SALE_ORDER where IsDeleted=0";
            return GetList<decimal>(sql, null).SingleOrDefault();
        }

        public System.Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo)
        {
            // The latest price is looked up separately and becomes the third element of the tuple.
            var latestPrice = GetProdLatestPrice(prodNo);

            // Min and max come back as one comma-joined string. If the product has no lines, the
            // concatenation is null, so str is null and both values stay null.
            var str = GetList<string>(@"select cast(min(UnitPrice) as VARCHAR)||','|| cast(max(UnitPrice) as VARCHAR)  
from BILL_PROD_INFO_OF_SALE_ORDER a,BILL_SALE_ORDER b 
where a.IsDeleted=0 and b.IsDeleted=0  and a.FK_PROD_NO=@prodNo and a.FK_BILL_NO=b.BillNo
", new
            {
                prodNo = prodNo
            })
            .FirstOrDefault();

            decimal? min = null, max = null;

            if (str != null)
            {
                // For example, "1.5,9" gives min 1.5 and max 9.
                min = decimal.Parse(str.Split(',')[0]);
                max = decimal.Parse(str.Split(',')[1]);
            }

            return new System.Tuple<decimal?, decimal?, decimal?>(min, max, latestPrice);
        }

        public decimal? GetProdLatestPrice(string prodNo)
        {
            // First finds the product's bill with the latest SaleOrderDate, breaking ties by Id.
            // It then takes that product's highest-Id line in that bill. The result is null when
            // the product was never sold.
            return GetList<decimal?>(@"select q.UnitPrice
from BILL_PROD_INFO_OF_SALE_ORDER q
where q.IsDeleted = 0
  and q.FK_BILL_NO in (
  		select p.BillNo
  		from BILL_SALE_ORDER p
  		where p.IsDeleted = 0
        and p.BillNo in (select t.FK_BILL_NO from BILL_PROD_INFO_OF_SALE_ORDER t where t.IsDeleted = 0 and t.fk_prod_no = :prodNo)
  		order by p.SaleOrderDate desc, p.Id desc limit 0,1)
	and q.fk_prod_no = :prodNo
order by q.Id desc limit 0,1", new
            {
                prodNo = prodNo
            }).FirstOrDefault();
        }
        public object InsertSaleOrder(SaleOrderBillInfo billInfo)
            {
            	PrimaryNumChecker.Check(SystemModule.SaleOrder,billInfo.BillNo);
            	return base.Add(billInfo);
            }
        public void UpdateSaleOrder(SaleOrderBillInfo currentInfo)
        {
            base.Modify(currentInfo);
        }
        public void DeleteSaleOrder(SaleOrderBillInfo currentInfo)
        {
            // A soft delete: the row stays in the table, and every read query here skips it
            // because of IsDeleted=0.
            currentInfo.IsDeleted = true;
            base.Modify(currentInfo);
        }
    }

}
