/*
 * Reads and writes warehouse-entry bills in bill_enterwarehouse with their product lines and
 * supplier. GetViewList joins live bills to supplier_info and to their live product lines, then
 * regroups the flat rows into one bill per Id holding ProdInfos. The remaining queries return the
 * newest bill since a given time, the summed bill amount, a product's latest entry price and the
 * day's maximum count via SQLBuilder. InsertEnterWarehouseInfo passes the bill number to
 * PrimaryNumChecker.Check before calling Add.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository.Base;
using Dapper;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class EnterWarehouseBillInfoRepository : Respository<EnterWarehouseBillInfo>,
        IEnterWarehouseBillInfoRepository
    {
        public IEnumerable<EnterWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<EnterWarehouseBillInfo> listBillInfo = null;

            if (ispage)
            {
                // This is the offset for LIMIT offset,count inside the subquery; for example, page
                // 1 at 1000 per page covers bills 1001 to 2000 in descending BillNo. Paging
                // happens before the joins, so a page never splits a bill's lines.
                var startValue = page * resultsPerPage;

                listBillInfo = GetList(
                @"SELECT t1.*,
	s.[supplierno],
    p.[FK_PROD_NO],
	p.[prodcustomno],
	p.[prodname],
    p.[UnitPrice],  
    p.[Quantity]
FROM (
	select *
	from bill_enterwarehouse
	where isdeleted = 0
	ORDER BY BillNo desc LIMIT @startValue ,@resultsPerPage
	) t1
LEFT JOIN supplier_info s ON s.[supplierno] = t1.[fk_supplier_no]
	AND s.[isdeleted] = 0
LEFT JOIN BILL_PROD_INFO_OF_ENTERWAREHOUSE p ON p.[fk_bill_no] = t1.[billno]
	AND p.[isdeleted] = 0",
                    new
                    {
                        startValue = startValue,
                        resultsPerPage = resultsPerPage,
                    }).ToList();
            }
            else
            {

                listBillInfo = GetList(
@"SELECT t1.*,
	s.[supplierno],
    p.[FK_PROD_NO],
	p.[prodcustomno],
	p.[prodname],
    p.[UnitPrice],  
    p.[Quantity]
FROM bill_enterwarehouse t1
LEFT JOIN supplier_info s ON s.[supplierno] = t1.[fk_supplier_no]
	AND s.[isdeleted] = 0
LEFT JOIN BILL_PROD_INFO_OF_ENTERWAREHOUSE p ON p.[fk_bill_no] = t1.[billno]
	AND p.[isdeleted] = 0
WHERE t1.[isdeleted] = 0").ToList();
            }

            // Folds the joined rows: the first row per Id becomes the bill, and each row
            // contributes one line with its product number, name, custom number, price and
            // quantity. A bill with no live lines still gets one entry holding null or default
            // values.
            Dictionary<long, EnterWarehouseBillInfo> dirBillInfo = new Dictionary<long, EnterWarehouseBillInfo>();

            foreach (var item in listBillInfo)
            {
                var p = item;
                if (p != null && p.Id > 0)
                {
                    if (!dirBillInfo.ContainsKey(p.Id))
                    {
                        dirBillInfo.Add(p.Id, p);
                    }

                    // A ProdInfos list that already exists on the bill is kept and appended to; a
                    // new list is created only when it is null.
                    if (dirBillInfo[p.Id].ProdInfos == null)
                    {
                        dirBillInfo[p.Id].ProdInfos = new List<ProdInfoOfEnterWarehouse>();
                    }

                    dirBillInfo[p.Id].ProdInfos.Add(new ProdInfoOfEnterWarehouse
                    {
                        FK_PROD_NO = p.FK_PROD_NO,
                        ProdName = p.ProdName,
                        ProdCustomNo = p.ProdCustomNo,
                        UnitPrice = p.UnitPrice,
                        Quantity = p.Quantity
                    });
                }
            }

            // Results come back ascending by BillNo, regardless of the descending order used to
            // choose the page.
            listBillInfo = dirBillInfo.Values.OrderBy(bill=>bill.BillNo).ToList();
            return listBillInfo;
        }

        public object InsertEnterWarehouseInfo(EnterWarehouseBillInfo billInfo)
        {
            PrimaryNumChecker.Check(SystemModule.EnterWarehouse, billInfo.BillNo);

            return Add(billInfo);
        }

        public void UpdateEnterWarehouseInfo(EnterWarehouseBillInfo billInfo)
        {
            Modify(billInfo);
        }

        public void DeleteEnterWarehouseInfo(EnterWarehouseBillInfo billInfo)
        {
            Remove(billInfo);
        }

        public long? GetMaxCount()
        {
            // Today's local date, formatted yyyyMMdd, is bound as curDate to the SQL that
            // SQLBuilder.GetMaxCountSQL builds for BILL_ENTERWAREHOUSE.BILLNO. The result is null
            // when the scalar returns nothing.
            string date = DateTime.Now.ToString("yyyyMMdd");

            return GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("BILL_ENTERWAREHOUSE", "BILLNO"),
                new
                {
                    curDate = date,
                });
        }



        public EnterWarehouseBillInfo GetLatestBillInfo(DateTime fromDateTime)
        {
            // Only live bills entered at or after fromDateTime count. The latest EnterDate wins, a
            // higher Id breaks ties, and null is returned when nothing qualifies.
            var query = GetList(@"select *
from BILL_ENTERWAREHOUSE p
where p.IsDeleted = 0
	and p.EnterDate >= @fromDateTime
order by p.EnterDate desc, p.Id desc 
limit 0,1"
            ,new 
            {
                fromDateTime = fromDateTime,
            });

            return query.FirstOrDefault();
        }

        public decimal GetAllBillAmount()
        {
            // SQLite total() yields 0.0 instead of NULL over no rows, so an empty table gives 0.
            return GetList<decimal>(@"select total(AggregateAmount) from BILL_ENTERWAREHOUSE where  isdeleted=0").FirstOrDefault();
        }

        public Nullable<decimal> GetProdLatestPrice(string prodNo)
        {
            // The inner query picks the most recent live bill (by EnterDate, then Id) that has a
            // live line for the product. The outer query then takes that bill's highest-Id live
            // line for the product. It binds the :prodNo form twice and returns null when the
            // product was never entered.
            return GetList<Nullable<decimal>>(@"select q.UnitPrice
from BILL_PROD_INFO_OF_ENTERWAREHOUSE q
where q.IsDeleted = 0
  and q.FK_BILL_NO in (
  		select p.BillNo
  		from BILL_ENTERWAREHOUSE p
  		where p.IsDeleted = 0
        and p.BillNo in (select t.FK_BILL_NO from BILL_PROD_INFO_OF_ENTERWAREHOUSE t where t.IsDeleted = 0 and t.fk_prod_no = :prodNo)
  		order by p.EnterDate desc, p.Id desc limit 0,1)
	and q.fk_prod_no = :prodNo
order by q.Id desc limit 0,1",
           new
           {
               prodNo = prodNo
           }).FirstOrDefault();
        }
    }
}
