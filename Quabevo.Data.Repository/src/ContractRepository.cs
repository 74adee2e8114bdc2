/*
 * Reads and writes contracts in BILL_CONTRACT, where deletion means setting IsDeleted. The two
 * list methods join supplier and product rows, which gives one row per contract product. They then
 * fold those rows by Id into one ContractInfo each, with a SupplierInfo and a ProdInfos list, and
 * sort by CustomNo descending. Other methods find the latest contract per supplier, check
 * duplicate CustomNo values, count rows, read today's bill number sequence, and count contracts
 * whose date range covers the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Data;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class ContractRepository : Respository<ContractInfo>, IContractRepository
    {
        /// <summary>
        /// 获取该供应商最近的一条合同
        /// </summary>
        /// <param name="SupplierName"></param>
        /// <returns></returns>
        public ContractInfo GetLatestContract(string SupplierName)
        {
            // Ordering by UpdatedTime descending with limit 0,1 picks the most recently updated
            // contract. Returns null when the supplier has none.
            return base.GetList("select * from BILL_CONTRACT where IsDeleted=0 and  SupplierName=@SupplierName order by UpdatedTime desc limit 0,1",
                new {
                    SupplierName=SupplierName
                }).FirstOrDefault();
        }

        public bool CheckIsSameCustomNoInNormal(ContractInfo _currentInfo)
        {
            // Excluding the contract's own Id keeps an edited record from matching itself. Returns
            // true when any other non-deleted contract has the same CustomNo.
            return GetList<Int64>("select count(*) from BILL_CONTRACT where IsDeleted=0 and Id<>@Id and CustomNo=@CustomNo",
                new
                {
                    Id=_currentInfo.Id,
                    CustomNo=_currentInfo.CustomNo
                }).Single() > 0;
        }

        public Int64 GetRowCount()
        {
            return GetList<Int64>("select count(*) from BILL_CONTRACT where IsDeleted=0").Single();
        }

        public List<ContractInfo> GetContractsByPage(int page, int resultsPerPage)
        {
            // page is zero-based: page 2 with 20 per page skips 40 contracts. LIMIT is applied
            // inside the subquery, before the joins, so it counts contracts rather than product
            // rows. The inner join then drops contracts whose supplier is missing, deleted or not
            // Status -1, so a page can hold fewer than resultsPerPage.
            int startValue = page * resultsPerPage;
            //注意：这条语句在分页的时候必须加括号，否则会出错

            List<ContractInfo> collection = GetList("select t1.*,s.SupplierNo, s.SupplierCustomNo,p.ProdCustomNo,p.ProdName\r\n FROM     (select * from BILL_CONTRACT  WHERE isdeleted = 0 order by CustomNo desc LIMIT @startValue, @resultsPerPage) t1\r\n" +
            "inner join SUPPLIER_INFO s on s.SupplierNo=t1.FK_SUPPLIER_NO and s.IsDeleted=0 and s.Status=-1 \r\n" +
            "left join BILL_PROD_INFO p on p.PROD_TYPE='ProdInfoOfContract' and p.FK_BILL_NO=t1.BillNo and  p.IsDeleted=0  ", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();

            // Keyed by contract Id, the first row of each contract becomes the kept object, and
            // later rows only add a product. Example: contract 5 with two products arrives as two
            // rows and leaves as one ContractInfo with two ProdInfos.
            Dictionary<long, ContractInfo> dicCollection = new Dictionary<long, ContractInfo>();
            foreach (ContractInfo item in collection)
            {
                if (!dicCollection.ContainsKey(item.Id))
                {
                    // SupplierName comes from the contract's own column, because the query selects
                    // only SupplierNo and SupplierCustomNo from SUPPLIER_INFO.
                    item.SupplierInfo = new SupplierInfo()
                    {
                        SupplierCustomNo = item.SupplierCustomNo,
                        SupplierName = item.SupplierName,
                        SupplierNo = item.SupplierNo
                    };
                    dicCollection.Add(item.Id, item);
                }
                if (dicCollection[item.Id].ProdInfos == null)
                {
                    dicCollection[item.Id].ProdInfos = new List<ProdInfoOfContract>();
                }
                // Because of the left join, a contract with no products still yields one row with
                // null ProdName and ProdCustomNo. Its list therefore holds one entry with null
                // fields.
                dicCollection[item.Id].ProdInfos.Add(new ProdInfoOfContract()
                {
                    ProdName = item.ProdName,
                    ProdCustomNo = item.ProdCustomNo
                });
            }
            // Dictionary values carry no guaranteed order, so the CustomNo descending order is
            // applied again here.
            collection = dicCollection.Values.ToList().OrderByDescending(tr => tr.CustomNo).ToList();
            return collection;
        }

        public List<ContractInfo> GetContracts()
        {
            // This is the same join and fold as the paged query, without LIMIT, so the inner join
            // on supplier drops the same contracts.
            List<ContractInfo> collection = GetList("select t1.*,s.SupplierNo, s.SupplierCustomNo,p.ProdCustomNo,p.ProdName from BILL_CONTRACT t1 \r\n" +
            "inner join SUPPLIER_INFO s on s.SupplierNo=t1.FK_SUPPLIER_NO and s.IsDeleted=0 and s.Status=-1 \r\n" +
            "left join BILL_PROD_INFO p on p.PROD_TYPE='ProdInfoOfContract' and p.FK_BILL_NO=t1.BillNo and  p.IsDeleted=0 \r\n" +
            "where t1.IsDeleted=0 order by t1.CustomNo desc").ToList();

            Dictionary<long, ContractInfo> dicCollection = new Dictionary<long, ContractInfo>();
            foreach (ContractInfo item in collection)
            {
                if (!dicCollection.ContainsKey(item.Id))
                {
                    item.SupplierInfo = new SupplierInfo()
                    {
                        SupplierCustomNo = item.SupplierCustomNo,
                        SupplierName = item.SupplierName,
                        SupplierNo = item.SupplierNo
                    };
                    dicCollection.Add(item.Id, item);
                }
                if (dicCollection[item.Id].ProdInfos == null)
                {
                    dicCollection[item.Id].ProdInfos = new List<ProdInfoOfContract>();
                }
                dicCollection[item.Id].ProdInfos.Add(new ProdInfoOfContract()
                {
                    ProdName = item.ProdName,
                    ProdCustomNo = item.ProdCustomNo
                });
            }
            collection = dicCollection.Values.ToList().OrderByDescending(tr => tr.CustomNo).ToList();

            return collection;
        }

        public Object InsertContract(ContractInfo item)
        {
            return this.Add(item);
        }

        public void DeleteContract(ContractInfo item)
        {
            // This is a soft delete. It mutates the caller's object and then saves it through
            // Modify.
            item.IsDeleted = true;
            this.Modify(item);
        }

        public void UpdateContract(ContractInfo item)
        {
            this.Modify(item);
        }

        public Int64 GetMaxCount()
        {
            // The current local date in yyyyMMdd form is bound as @curDate in the SQL that
            // SQLBuilder builds for BILLNO.
            string YearMonthDay = DateTime.Now.ToString("yyyyMMdd");
            var sqlString = SQLBuilder.GetMaxCountSQL("BILL_CONTRACT", "BILLNO");

            // A null scalar becomes 0.
            return this.GetDataByScalar<Int64>(sqlString, new { curDate = YearMonthDay }).GetValueOrDefault();
        }

        public ContractInfo GetContractByBillNo(string BillNo)
        {
            // Returns the first non-deleted contract with this bill number, or null.
            return base.GetList("select * from BILL_CONTRACT where   IsDeleted=0 and  BillNo=@BillNo limit 0,1", new { BillNo = BillNo }).FirstOrDefault();
        }

        public Int64 GetValidContractsCount()
        {
            // julianday differences are in days. A contract is counted when its end lies after the
            // current local time, at minute precision, and its start lies at or before it. An end
            // exactly at now gives 0, which is not greater than 0, so that contract is excluded.
            return base.GetList<Int64>("select count(*) from BILL_CONTRACT where  IsDeleted=0 and ((julianday( datetime(ContractEndDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))>0 and ((julianday( datetime(ContractStartDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<=0 ").FirstOrDefault();
        }
    }
}
