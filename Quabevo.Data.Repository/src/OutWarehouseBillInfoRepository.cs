/*
 * Reads and writes outbound warehouse bills and their product lines through the inherited
 * repository helpers. GetViewList reads a join that holds one row per product line, then regroups
 * those rows into bills, each carrying its ProdInfos list. Every read query skips soft-deleted
 * rows (IsDeleted = 0). Each method turns an empty result into null, zero or an empty object, as
 * its own comment states. GetUnitPriceInfoByProd relies on GetProdLatestPrice, which finds the
 * newest bill holding a product and reads that product's price from it.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.DapperWrapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class OutWarehouseBillInfoRepository : Respository<OutWarehouseBillInfo>, IOutWarehouseBillInfoRepository
    {
        /// <summary>
        /// Returns bills with their product lines attached. When ispage is true, page is zero-based
        /// and selects a window of bills, not of lines, because the LIMIT runs on bill_outwarehouse
        /// before the join. For example, page 2 with 1000 per page skips 2000 bills, counted in
        /// descending BillNo order.
        /// </summary>
        public IEnumerable<OutWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<OutWarehouseBillInfo> temp = null;

            if (ispage)
            {
                int startValue = page * resultsPerPage;
                temp = GetList(@"SELECT t1.*,
    p.[FK_PROD_NO],
	p.[prodcustomno],
	p.[prodname],
    p.[UnitPrice],  
    p.[Quantity],  
    p.[Amount]
FROM (
	select *
	from bill_outwarehouse
	where isdeleted = 0
	ORDER BY BillNo desc LIMIT @startValue
		,@resultsPerPage
	) t1
LEFT JOIN BILL_PROD_INFO_OF_OUTWAREHOUSE p ON p.[fk_bill_no] = t1.[billno]
	AND p.[isdeleted] = 0", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();
            }
            else
            {
                // Without paging, every non-deleted bill is read, repeated once per non-deleted
                // product line.
                temp = GetList(@"SELECT t1.*,
    p.[FK_PROD_NO],
	p.[prodcustomno],
	p.[prodname],
    p.[UnitPrice],  
    p.[Quantity],  
    p.[Amount]
FROM bill_outwarehouse t1
LEFT JOIN BILL_PROD_INFO_OF_OUTWAREHOUSE p ON p.[fk_bill_no] = t1.[billno]
	AND p.[isdeleted] = 0
WHERE t1.[isdeleted] = 0").ToList();

            }
            // All rows of one bill share its Id. The first row seen becomes the bill object kept
            // in the dictionary, and every row, that one included, adds one line to it.
            Dictionary<long, OutWarehouseBillInfo> dic = new Dictionary<long, OutWarehouseBillInfo>();
            foreach (var item in temp)
            {
                var fbill = item;
                // Rows without a positive Id are dropped.
                if (fbill != null && fbill.Id > 0)
                {
                    if (!dic.ContainsKey(fbill.Id))
                    {
                        dic.Add(fbill.Id, fbill);
                    }

                    if (dic[fbill.Id].ProdInfos == null)
                    {
                        dic[fbill.Id].ProdInfos = (
                            new List<ProdInfoOfOutWarehouse>() as IList<ProdInfoOfOutWarehouse>);
                    }
                    IList<ProdInfoOfOutWarehouse> prodinformaterial = dic[fbill.Id].ProdInfos;

                    // The product columns were mapped onto the bill row itself, so they are copied
                    // into a separate line object. A null Amount is stored as 0.
                    prodinformaterial.Add(
                      new ProdInfoOfOutWarehouse()
                      {
                          FK_PROD_NO = fbill.FK_PROD_NO,
                          ProdName = fbill.ProdName,
                          ProdCustomNo = fbill.ProdCustomNo,
                          UnitPrice = fbill.UnitPrice,
                          Quantity = fbill.Quantity,
                          Amount = fbill.Amount ?? 0,
                      });
                }
            }
            // The result is sorted by BillNo ascending, so a page picked in descending order comes
            // back reversed.
            temp = dic.Values.OrderBy(bill => bill.BillNo).ToList();
            return temp;
        }

        public object InsertOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            // Add runs only after the number check returns normally.
            PrimaryNumChecker.Check(SystemModule.OutWarehouseBillInfo, billInfo.BillNo);
            return Add(billInfo);
        }



        public void UpdateOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            Modify(billInfo);
        }

        /// <summary>
        /// 删除出库单
        /// </summary>
        /// <param name="billInfo"></param>
        public void DeleteOutWarehouseInfo(OutWarehouseBillInfo billInfo)
        {
            Remove(billInfo);
        }

        /// <summary>
        /// 库存台账
        /// </summary>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public WarehouseInfo GetWareHouseInfobByProd(string prodNo)
        {
            string sql = @"select * from BILL_WAREHOUSE_INFO WHERE FK_PROD_NO=@ProdNo and IsDeleted=0 ";
            // Never returns null. With no matching stock row, an empty WarehouseInfo comes back;
            // with several rows, the first one the query yields is used.
            var Item = GetList<WarehouseInfo>(sql, new { ProdNo = prodNo }).FirstOrDefault() ?? new WarehouseInfo();
            return Item;
        }

        public decimal? GetTotalEnterWarehouseAmount(string strProdNo)
        {
            // SQLite total() returns 0.0 rather than NULL when no line matches, so this sum of
            // outbound line amounts is 0 for a product with no lines.
            string strSql = "select  total(a.Amount) from BILL_PROD_INFO_OF_OUTWAREHOUSE a WHERE a.FK_PROD_NO=@strProdNo and a.IsDeleted=0";
            return GetList<decimal?>(strSql, new { strProdNo= strProdNo }).FirstOrDefault();
        }
        public decimal? GetTotalEnterWarehouseQuantity(string strProdNo)
        {
            // Same as the amount sum, over Quantity; 0 when nothing matches.
            string strSql = "select  total(a.Quantity) from BILL_PROD_INFO_OF_OUTWAREHOUSE a WHERE a.FK_PROD_NO=@strProdNo and a.IsDeleted=0";
            return GetList<decimal?>(strSql, new { strProdNo = strProdNo }).FirstOrDefault();
        }

        /// <summary>
        /// 获取产品最近的单价
        /// </summary>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public Tuple<decimal?, decimal?> GetUnitPriceInfoByProd(string prodNo)
        {

            decimal? temp = GetProdLatestPrice(prodNo);


            // Item1 is the latest outbound price; Item2 is always null.
            return new Tuple<decimal?, decimal?>(temp, null);
        }

        public decimal GetAllBillAmount()
        {
            // total() makes a table with no live bills give 0.
            return GetList<decimal>("select total(AggregateAmount) from BILL_OUTWAREHOUSE where  isdeleted=0").FirstOrDefault();
        }




        /// <summary>
        /// 查询一个做多最近订单信息
        /// </summary>
        /// <returns></returns>
        public OutWarehouseBillInfo GetLatestBillInfo()
        {
            // Returns the newest bill by OutDate, with the higher Id breaking ties, or null when
            // no live bill exists.
            var result = GetList<OutWarehouseBillInfo>(@"select *
from BILL_OUTWAREHOUSE p
where p.IsDeleted = 0
order by p.OutDate desc, p.Id desc 
limit 0,1");
            var bill = result.FirstOrDefault();
            return bill;
        }


        /// <summary>
        /// 查询一个产品最近订单的价格
        /// </summary>
        /// <param name="prodNo"></param>
        /// <returns></returns>
        public decimal? GetProdLatestPrice(string prodNo)
        {

            // The inner query picks the most recent live bill (by OutDate, then Id) that has a
            // live line for prodNo. The outer query returns that product's UnitPrice from that
            // bill, taking the line with the highest Id. For example, if the later bill holds the
            // product twice, at 6 (Id 10) and 7 (Id 11), the result is 7.
            string sql = @"select q.UnitPrice
from BILL_PROD_INFO_OF_OUTWAREHOUSE q
where q.IsDeleted = 0
  and q.FK_BILL_NO in (
  		select p.BillNo
  		from BILL_OUTWAREHOUSE p
  		where p.IsDeleted = 0
        and p.BillNo in (select t.FK_BILL_NO from BILL_PROD_INFO_OF_OUTWAREHOUSE t where t.IsDeleted = 0 and t.fk_prod_no = :prodNo)
  		order by p.OutDate desc, p.Id desc limit 0,1)
	and q.fk_prod_no = :prodNo
order by q.Id desc limit 0,1";

            // Null when the product is on no live bill.
            return GetList<decimal?>(sql, new { prodNo = prodNo }).FirstOrDefault();

        }
    }
}
