/*
 * Repository for outbound warehouse bills built on the shared Respository base and Dapper. The
 * list query joins each bill with its live product lines and folds the flat rows back into one
 * bill per Id. Inserts, updates and deletes hand the entity to the base Add, Modify and Remove,
 * with a bill-number check before insert. The remaining methods run single-row or aggregate SQL
 * about one product, several of them bounded by today's date, formatted as yyyyMMdd on each call.
 * No state is kept between calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Dapper;
using Quabevo.Data.Repository.Base;


namespace Quabevo.Data.Repository
{
    public class OutWarehouseBillInfoRepository : Respository<OutWarehouseBillInfo>,
        IOutWarehouseBillInfoRepository
    {
        /// <summary>
        /// Same as the goods-received list: rows fold into one bill each by Id, a bill with no
        /// lines still gets one empty line, and the result is re-sorted by BillNo ascending.
        /// </summary>
        public IEnumerable<OutWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<OutWarehouseBillInfo> listBillInfo = null;
            // Bill columns are qualified by the t1 alias that both queries below use, so they stay
            // apart from the p. product columns on the same row.
            var columnNames = GetMappedColumnNames<OutWarehouseBillInfo>("t1");
            if (ispage)
            {
                // Page is zero-based: page 2 with 1000 per page skips 2000 bills and reads bills
                // 2001 to 3000 of the BillNo-descending order.
                var startValue = page * resultsPerPage;

                // LIMIT sits in the inner select, so paging counts bills, not joined rows, and a
                // page holds up to resultsPerPage bills with all their lines. The descending order
                // only chooses the page, since the final sort below returns it ascending.
                listBillInfo = GetList(
                        $@"SELECT   {columnNames}, p.[FK_PROD_NO], p.[ProdCustomNo], p.[ProdName], p.[UnitPrice], p.[Quantity]
                        FROM     (select * from bill_outwarehouse where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage ) t1
                                 LEFT JOIN bill_prod_info_of_outwarehouse p
                                   ON p.[FK_BILL_NO] = t1.[BillNo]
                                      AND p.[isdeleted] = 0 ",
                    new
                    {
                        startValue = startValue,
                        resultsPerPage = resultsPerPage,
                    }).ToList();
            }
            else
            {
                // Without paging, every live bill is read with its live lines in one query.
                listBillInfo = GetList(
                        $@"
                        SELECT   {columnNames}, p.[FK_PROD_NO], p.[ProdCustomNo], p.[ProdName], p.[UnitPrice], p.[Quantity]
                        FROM     bill_outwarehouse t1
                                 LEFT JOIN bill_prod_info_of_outwarehouse p
                                   ON p.[FK_BILL_NO] = t1.[BillNo]
                                      AND p.[isdeleted] = 0
                        WHERE    t1.[isdeleted] = 0 ").ToList();
            }

            Dictionary<long, OutWarehouseBillInfo> dirBillInfo = new Dictionary<long, OutWarehouseBillInfo>();

            foreach (var item in listBillInfo)
            {
                // Rows with no positive Id are skipped, so a null or unmapped row adds nothing.
                if (item != null && item.Id > 0)
                {
                    // The first row seen for an Id becomes the bill object; later rows for that Id
                    // only give their line columns.
                    if (!dirBillInfo.ContainsKey(item.Id))
                    {
                        dirBillInfo.Add(item.Id, item);
                    }

                    if (dirBillInfo[item.Id].ProdInfos == null)
                    {
                        dirBillInfo[item.Id].ProdInfos = new List<ProdInfoOfOutWarehouse>();
                    }

                    // Every row adds one line, the first row included: for bill 7 with lines A and
                    // B, the two joined rows yield one bill with ProdInfos [A, B].
                    dirBillInfo[item.Id].ProdInfos.Add(new ProdInfoOfOutWarehouse
                    {
                        FK_PROD_NO = item.FK_PROD_NO,
                        ProdName = item.ProdName,
                        ProdCustomNo = item.ProdCustomNo,
                        UnitPrice = item.UnitPrice,
                        Quantity = item.Quantity
                    });
                }
            }

            listBillInfo = dirBillInfo.Values.OrderBy(bill=>bill.BillNo).ToList();
            return listBillInfo;
        }

        public List<LightBillInfo> GetLightBillInfo(string billNo)
        {
            return new List<LightBillInfo>();
        }

        public object InsertOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            // The check runs before Add, so the row is only written once it returns.
            PrimaryNumChecker.Check(SystemModule.OutWarehouse, billInfo.BillNo);

            // Returns whatever the base Add returns, passed through unchanged as object.
            return Add(billInfo);
        }

        public void UpdateOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            Modify(billInfo);
        }

        public void DeleteOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            Remove(billInfo);
        }

        /// <summary>
        /// Looked up through the product table, so a deleted product gives an empty WarehouseInfo
        /// instead of null.
        /// </summary>
        public WarehouseInfo GetWareHouseInfobByProd(string prodNo)
        {
            // With several live warehouse rows for the product, only the first one returned is
            // used, and the query sets no order.
            WarehouseInfo info = GetList<WarehouseInfo>(@"SELECT   p.[ProdNo], p.[ProdCustomNo], p.[ProdName], p.[DescItem], p.[Unit], p.[FK_CAT_CODE], t1.* 
                                                        FROM bill_warehouse_info t1, prod_info p 
                                                        WHERE p.prodno = t1.[FK_PROD_NO] and p.isdeleted =0  and t1.isdeleted=0 
                                                                AND p.[ProdNo] = @ProdNo",
                new
                {
                    prodNo = prodNo
                }).FirstOrDefault() ?? new WarehouseInfo();

            return info;
        }

        /// <summary>
        /// Value received for the product up to today: sum of UnitPrice × Quantity. EnterDate is
        /// compared as text with a yyyyMMdd string, so the result depends on how EnterDate is
        /// stored. SUM returns null when there are no rows.
        /// </summary>
        public decimal? GetTotalEnterWarehouseAmount(string strProdNo)
        {
            string date = DateTime.Now.ToString("yyyyMMdd");

            // Counts only lines whose own row and parent bill are both live, joined by bill
            // number.
            return
                 GetList<decimal?>(@"SELECT SUM(p.[UnitPrice] * p.[Quantity]) AS TotalAmount
                                    FROM BILL_PROD_INFO_OF_ENTERWAREHOUSE p
                                            INNER JOIN BILL_ENTERWAREHOUSE t
                                            ON  t.[IsDeleted]<>1  And p.[fk_bill_no]=t.[BillNo]
                                                AND t.isdeleted = 0
                                    WHERE    p.[isdeleted] = 0
                                            AND p.[FK_PROD_NO] = @prodNo
                                            AND t.[enterdate] <= @date",
                   new
                   {
                       date = date,
                       prodNo = strProdNo
                   }).FirstOrDefault();
        }

        /// <summary>
        /// Same filter as the amount query. TOTAL returns 0 instead of null when there are no rows.
        /// </summary>
        public decimal? GetTotalEnterWarehouseQuantity(string strProdNo)
        {
            string date = DateTime.Now.ToString("yyyyMMdd");

            return
                GetList<decimal?>(@"SELECT TOTAL(p.Quantity) AS TotalAmount
                                    FROM BILL_PROD_INFO_OF_ENTERWAREHOUSE p
                                            INNER JOIN BILL_ENTERWAREHOUSE t
                                            ON  t.[IsDeleted]<>1  And p.[fk_bill_no]=t.[BillNo]
                                                AND t.isdeleted = 0
                                    WHERE    p.[isdeleted] = 0
                                            AND p.[FK_PROD_NO] = @prodNo
                                            AND t.[enterdate] <= @date",
                    new
                    {
                        date = date,
                        prodNo = strProdNo
                    }).FirstOrDefault();
        }

        /// <summary>
        /// First branch: price from the latest purchase order in state 3, 4 or 5 for the product.
        /// Second branch: cost price of the default supplier. Only the first row of the union is
        /// used.
        /// </summary>
        public Tuple<decimal?, decimal?> GetUnitPriceInfoByProd(string prodNo)
        {
            // Each union branch returns at most one row and the outer LIMIT keeps the first, so
            // the supplier branch is used only when the first branch has none. In the first branch
            // UnitPrice is the price on the line of the most recently added live outbound bill for
            // the product up to today, and the row exists only when a purchase-order response in
            // state 3, 4 or 5 names the product. In the second branch it is the default supplier's
            // CostUnitPrice. FixedPrice in both comes from bill_outwarehouse_info.
            var totalInfo = GetList<dynamic>(@"select *
from (select t.prodno,
             ifnull(t3.UnitPrice, 0) UnitPrice,
             ifnull(t4.UnitPrice, 0) FixedPrice
      from (select prodno from prod_info prod where prod.isdeleted = 0 and prod.ifoutprice = 1 and prod.prodno = @prodNo) t
             left join bill_supplier_prod_response t1
               on t1.fk_prod_no = t.prodno
             left join bill_purchaseorder t2 on t1.billno = t2.billno
             left join bill_outwarehouse_info t4 on t.prodno = t4.fk_prod_no and t4.isdeleted = 0
             left join (select *
                        from bill_prod_info_of_outwarehouse t2
                               inner join bill_outwarehouse t1 on t2.[FK_BILL_NO] = t1.[BillNo]
                          and t1.[isdeleted] = 0
                        where t2.[isdeleted] = 0
                          and t2.[FK_PROD_NO] = @prodNo
                          and t1.[enterdate] <= @date
                        order by t1.AddedTime desc
                        limit 0,1) t3 on t.prodno=t3.fk_prod_no
      where t2.state in (3, 4, 5)
        and t1.fk_prod_no = @prodNo
      order by t2.purchasedate desc
      limit 0,1)
union all
select *
from (select t.prodno,
       ifnull(t2.CostUnitPrice, 0) UnitPrice,
       ifnull(t3.UnitPrice, 0) FixedPrice
from (select prodno from prod_info prod where prod.isdeleted = 0 and prod.ifoutprice = 1 and prod.prodno = @prodNo) t
       left join prod_supplier t1 on t1.fk_prod_no = t.prodno
       left join supplier_info t2 on t1.fk_supplier_no = t2.supplierno
       left join bill_outwarehouse_info t3 on t.prodno = t3.fk_prod_no and t3.isdeleted = 0
where t2.IfDefaultSupplier = 1
order by t2.[Id] desc
limit 0,1)
limit 0,1",
                new
                {
                    prodNo = prodNo,
                    date = DateTime.Now.ToString("yyyyMMdd")
                }).FirstOrDefault();

            // Returns (FixedPrice, UnitPrice) in that order. totalInfo is null when both branches
            // are empty, or when the product is deleted or has ifoutprice not 1.
            if (totalInfo == null)
            {
                return new Tuple<decimal?, decimal?>(null, null);
            }
            // When a row exists, ifnull has already turned missing prices into 0, so both values
            // are set and 0 means no price was found.
            return new Tuple<decimal?, decimal?>(totalInfo.FixedPrice, totalInfo.UnitPrice);
        }


        /// <summary>
        /// Totals over live bills only; deleted bills do not count toward the amount.
        /// </summary>
        public decimal GetAllBillAmount()
        {
            // A null scalar becomes 0.
            return GetDataByScalar<decimal>("select total(AggregateAmount) from BILL_OUTWAREHOUSE where  isdeleted=0").GetValueOrDefault();
        }

        public OutWarehouseBillInfo GetLatestBillInfo()
        {
            // Newest by OutDate, with the higher Id winning among bills on the same date; null
            // when there is no live bill.
            var query = GetList(
@"select *
from BILL_OUTWAREHOUSE p
where p.IsDeleted = 0
order by p.OutDate desc, p.Id desc 
limit 0,1").FirstOrDefault();

            return query;
        }

        /// <summary>
        /// Latest issued line for the product, picked by AddedTime. GetDataByScalar&lt;decimal&gt;
        /// is expected to give null when there is no row.
        /// </summary>
        public decimal? GetProdLatestPrice(string prodNo)
        {
            // Works in two steps. The inner select finds the most recently added live bill that
            // has a live line for the product, and the outer select takes that bill's most
            // recently added line for the same product. Older bills are never consulted.
            return GetDataByScalar<decimal>(@"select q.UnitPrice
from BILL_PROD_INFO_OF_OUTWAREHOUSE q
where q.IsDeleted = 0
  and q.FK_BILL_NO in (
  		select p.BillNo
  		from BILL_OUTWAREHOUSE p
  		where p.IsDeleted = 0
        and p.BillNo in (select t.FK_BILL_NO from BILL_PROD_INFO_OF_OUTWAREHOUSE t where t.IsDeleted = 0 and t.fk_prod_no = @prodNo)
  		order by p.AddedTime desc limit 0,1)
	and q.fk_prod_no = @prodNo
order by q.AddedTime desc limit 0,1",
           new
           {
               prodNo = prodNo
           });
        }
    }
}
