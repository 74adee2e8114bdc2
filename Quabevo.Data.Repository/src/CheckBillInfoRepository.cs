/*
 * Reads and writes stock-check bills in bill_check_info together with their product lines from
 * bill_prod_info_check. GetViewList joins each live bill to its live product lines, then folds the
 * flat joined rows back into one bill per Id carrying a ProdInfos list. The other queries count
 * unfinished checks, fetch the newest check and look up a product's stock record. Inserts first
 * hand the bill number to PrimaryNumChecker.Check and only then call Add.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository.Base;
using Dapper;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class CheckBillInfoRepository : Respository<CheckWarehouseBillInfo>,
        ICheckWarehouseBillInfoRepository
    {
        public IEnumerable<CheckWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<CheckWarehouseBillInfo> listBillInfo = null;
            // The column list is prefixed with alias t1 so it refers to the bill table and not to
            // the joined product table, which also has an isdeleted column.
            var columnNames = base.GetMappedColumnNames<CheckWarehouseBillInfo>("t1");
            if (ispage)
            {
                // This is the offset for LIMIT offset,count; for example, page 2 with 1000 per
                // page skips the first 2000 bills. Paging is applied to bills inside the subquery
                // before the join, so every live product row of a bill on the page is returned.
                var startValue = page * resultsPerPage;

                listBillInfo = GetList(
                        $@"
                        SELECT   {columnNames}, p.[ProdCustomNo], p.[ProdName]
                        FROM     (select * from bill_check_info where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage ) t1
                                 LEFT JOIN bill_prod_info_check p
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
                listBillInfo = GetList(
                        $@"
                        SELECT   {columnNames}, p.[ProdCustomNo], p.[ProdName]
                        FROM     bill_check_info t1
                                 LEFT JOIN bill_prod_info_check p
                                   ON p.[FK_BILL_NO] = t1.[BillNo]
                                      AND p.[isdeleted] = 0
                        WHERE    t1.[isdeleted] = 0 ").ToList();
            }

            // Each joined row is one bill/product pair. Keyed by Id, the first row of a bill
            // becomes the result object, and every accepted row, including that first one, adds
            // one product entry. A bill with no live products still gets one entry whose name and
            // number are null, because of the left join.
            Dictionary<long, CheckWarehouseBillInfo> dirBillInfo = new Dictionary<long, CheckWarehouseBillInfo>();

            foreach (var item in listBillInfo)
            {
                // Rows with a null item or a non-positive Id are dropped.
                if (item != null && item.Id > 0)
                {
                    if (!dirBillInfo.ContainsKey(item.Id))
                    {
                        dirBillInfo.Add(item.Id, item);
                        // On first sight of a bill, any ProdInfos the mapper filled is replaced by
                        // a fresh list.
                        dirBillInfo[item.Id].ProdInfos = new List<ProdInfoOfCheckWarehouse>();
                    }

                    dirBillInfo[item.Id].ProdInfos.Add(new ProdInfoOfCheckWarehouse
                    {
                        ProdName = item.ProdName,
                        ProdCustomNo = item.ProdCustomNo,
                    });
                }
            }

            // Results come back in ascending BillNo order, even though paging picks bills in
            // descending order.
            listBillInfo = dirBillInfo.Values.OrderBy(bill=>bill.BillNo).ToList();
            return listBillInfo;
        }

        public List<LightBillInfo> GetLightBillInfo(string billNo)
        {
            return new List<LightBillInfo>();
        }

        public object InsertCheckInfo(CheckWarehouseBillInfo billInfo)
        {
            PrimaryNumChecker.Check(SystemModule.Check, billInfo.BillNo);

            return Add(billInfo);
        }

        public void UpdateCheckInfo(CheckWarehouseBillInfo billInfo)
        {
            Modify(billInfo);
        }

        public void DeleteCheckInfo(CheckWarehouseBillInfo billInfo)
        {
            Remove(billInfo);
        }

        public WarehouseInfo GetWareHouseInfobByProd(string prodNo)
        {
            // When no live stock row exists for the product, a new empty WarehouseInfo is returned
            // instead of null.
            WarehouseInfo info = GetList<WarehouseInfo>(@"select * from BILL_WAREHOUSE_INFO WHERE ProdNo=@ProdNo and IsDeleted=0 ", new
            {
                prodNo = prodNo
            }).FirstOrDefault() ?? new WarehouseInfo();

            return info;
        }

        public bool IsAllBillsFinished()
        {
            // Counts live check bills whose CheckStatus is 0.
            var result = GetDataByScalar<long>(@"select count(*) from BILL_CHECK_INFO WHERE CheckStatus=0 and IsDeleted=0 ");
            // Returns true only when the scalar came back with a value of zero; a null result
            // gives false.
            return result == 0 && result.HasValue;
        }


        public CheckWarehouseBillInfo GetLatestBillInfo()
        {
            // Picks the newest live check by CheckDate, with the higher Id breaking ties; returns
            // null when there is none.
            var query = GetList(
@"select *
from BILL_CHECK_INFO p
where p.IsDeleted = 0
order by p.CheckDate desc, p.Id desc 
limit 0,1");

            return query.FirstOrDefault();

        }
    }
}
