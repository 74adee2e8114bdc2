/*
 * Manages supplier records and answers how suppliers are tied to bills and products. The list and
 * page queries join each supplier with its live contact rows, and the full list also derives the
 * time of the supplier's last bill. The Check methods count rows in the bill tables to decide
 * whether a supplier, or a product-and-supplier pair, is still referenced;
 * CheckBillCoreNoReferenced does the same for a batch in one query. Product links are read from
 * the comma-separated SupplierNos column of PROD_INFO. Deleting sets IsDeleted and saves the
 * record rather than removing the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;
namespace Quabevo.Data.Repository
{
    public class SupplierInfoRepository : Respository<SupplierInfo>,ISupplierInfoRepository
    {
        public SupplierInfoRepository()
        {
        }

        public IEnumerable<SupplierInfo> GetSupplierInfosList()
        {

            // LastBillTime is the latest updatedtime among live purchase orders, inbound bills and
            // outbound bills naming the supplier, formatted by SQLite datetime(). A supplier with
            // no such bill gets null. A supplier with several live contacts appears once per
            // contact.
            var result = GetList(@"select  b.ID,b.IsDeleted,b.AddedTime,b.SupplierNo,b.SupplierName,b.SupplyProds,b.Remarks,b.UpdatedTime,b.PropValue1,b.PropValue2,b.PropValue3,b.PropValue4,
b.PropValue5,d.ContacterName,d.TelNo as ContacterTelNo ,datetime(e.updatedtime) as LastBillTime 
from SUPPLIER_INFO  b 
left join  
(
	select a.FK_SUPPLIER_NO,max(a.updatedtime) updatedtime from 
	(
		select a.FK_SUPPLIER_NO ,a.updatedtime from BILL_PURCHASE_ORDER a
        where a.FK_SUPPLIER_NO is not null and a.isdeleted=0
        union all 
        select a.FK_SUPPLIER_NO ,a.updatedtime from BILL_ENTERWAREHOUSE a 
        where a.FK_SUPPLIER_NO is not null and a.isdeleted=0
        union all
        select a.FK_SUPPLIER_NO ,a.updatedtime from BILL_OUTWAREHOUSE a 
        where a.FK_SUPPLIER_NO is not null and a.isdeleted=0
	) a
	group by a.FK_SUPPLIER_NO
)e on b.SupplierNo=e.FK_SUPPLIER_NO
left join SUPPLIER_CONTRACTER_INFO d on d.FK_SUPPLIER_NO=b.SupplierNo  and  d.IsDeleted=0 where b.IsDeleted=0");
            // Sorting happens in memory, descending by SupplierNo.
            return result.OrderByDescending(tr => tr.SupplierNo);


        }


        /// <summary>
        /// 返回分页后的结果
        /// </summary>
        /// <param name="page"></param>
        /// <param name="resultsPerPage"></param>
        /// <returns></returns>
        public IEnumerable<SupplierInfo> GetSupplierInfosByPage(int page, int resultsPerPage)
        {
            // page is zero-based: page 2 with 20 per page skips 2 * 20 = 40 rows.
            int startValue = page * resultsPerPage;
            // The window is taken over the joined rows in ascending SupplierNo order, so a
            // supplier with two contacts fills two places in it.
            var sql = @"select  b.*,d.[ContacterName] as ContacterName,d.[TelNo] as ContacterTelNo from
  SUPPLIER_INFO b  left join SUPPLIER_CONTRACTER_INFO d on d.FK_SUPPLIER_NO=b.SupplierNo
and d.IsDeleted=0 where b.IsDeleted=0 order by b.SupplierNo LIMIT @startValue,@resultsPerPage";

            var result = GetList(sql, new { startValue = startValue, resultsPerPage = resultsPerPage });
            // Each page is then reversed in memory, so within a page the highest SupplierNo comes
            // first, while successive pages still advance in ascending order.
            return result.OrderByDescending(tr => tr.SupplierNo);
        }

        public void UpdateSupplyProdsNotNullList()
        {
            // This select only decides whether the update runs; an empty string also passes the
            // is-not-null test.
            var resul = GetList("select * from SUPPLIER_INFO where SupplyProds is not null ");
            if (resul.Count() > 0)
            {
                // The update has no WHERE clause, so it touches every supplier. Remarks gets a
                // line break when both Remarks and SupplyProds are non-empty, then the label and
                // the SupplyProds text, and SupplyProds is then cleared. For example, Remarks 'A'
                // with SupplyProds 'bolts' becomes 'A', a line break, then '供应物品：bolts'. A null
                // Remarks becomes an empty string.
                Execute(string.Format("Update SUPPLIER_INFO set  Remarks= ifnull(Remarks,'')||case when ifnull(Remarks,'')>''  and  ifnull(SupplyProds,'')>'' then '{0}' else '' end||case when ifnull(SupplyProds,'')>''  then '供应物品：'||SupplyProds else '' end,SupplyProds=''",Environment.NewLine));
            }
        }

        /// <summary>
        /// 检查单据是否已经引用产品和供应商
        /// </summary>
        /// <returns></returns>
        public bool CheckIsBillReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            // Short-circuits: the outbound check runs only when no purchase order matches.
            return CheckIsPurchaseOrderReferencedProdAndSupplier(prodNo, supplierNo)||CheckIsOutWarehouseReferencedProdAndSupplier(prodNo,supplierNo);
        }

        /// <summary>
        /// 检查单据是否已经引用产品和供应商
        /// </summary>
        /// <returns></returns>
        public bool CheckIsPurchaseOrderReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            // Counts product lines of type ProdInfoOfPurchaseOrder for prodNo on live purchase
            // orders of the supplier; == is SQLite equality.
            string sql = @"select count(*) from BILL_PROD_INFO p,BILL_PURCHASE_ORDER o where p.FK_BILL_NO==o.BillNo and p.PROD_TYPE='ProdInfoOfPurchaseOrder' and p.ProdNo=@prodNo and o.FK_SUPPLIER_NO=@supplierNo and o.IsDeleted=0";
            if (0 < GetList<long>(sql, new { prodNo = prodNo, supplierNo = supplierNo }).Single())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查单据是否已经引用产品和供应商
        /// </summary>
        /// <returns></returns>
        public bool CheckIsOutWarehouseReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            // Same count over outbound bills, matching lines whose PROD_TYPE is
            // ProdInfoOfContract.
            string sql = @"select count(*) from BILL_PROD_INFO p,BILL_OUTWAREHOUSE o where p.FK_BILL_NO==o.BillNo and p.PROD_TYPE='ProdInfoOfContract' and p.ProdNo=@prodNo and o.FK_SUPPLIER_NO=@supplierNo and o.IsDeleted=0";

            if (0 < GetList<long>(sql, new { prodNo = prodNo, supplierNo = supplierNo }).Single())
            {
                return true;
            }
            return false;
        }



     
        /// <summary>
        /// 检查是否同编号已经存在
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool CheckIsSameCustomNoInNormal(SupplierInfo info)
        {
            // Excluding the record's own Id lets an edited supplier keep its current number
            // without counting as a duplicate of itself.
            var sql = "select count(*) from SUPPLIER_INFO where IsDeleted=0 ";
            sql += " and Id<>@Id and SupplierNo=@SupplierNo";
            return GetList<long>(sql, new { Id =info.Id, SupplierNo = info.SupplierNo }).Single() > 0;
        }

        /// <summary>
        /// 检查是否同名称已经存在
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool CheckIsSameInNormal(SupplierInfo info)
        {
            // Same rule as CheckIsSameCustomNoInNormal, applied to SupplierName.
            var sql = "select count(*) from SUPPLIER_INFO where IsDeleted=0 ";
            sql += "and Id<>@Id and SupplierName=@SupplierName";
            return GetList<long>(sql, new { Id = info.Id, SupplierName = info.SupplierName }).Single() > 0;
        }

        public bool CheckBillCoreReferenced(SupplierInfo info)
        {
            // A null supplier is reported as unreferenced.
            if (info == null)
            {
                return false;
            }
            string sql;

            // Tables are checked in order: purchase orders, inbound bills, outbound bills. The
            // method stops at the first table with a live bill for the supplier.
            sql = @"select count(*) from BILL_PURCHASE_ORDER b where b.FK_SUPPLIER_NO=@supplierNo and b.IsDeleted=0";
            if (0 < GetList<long>(sql, new { supplierNo = info.SupplierNo }).Single())
            {
                return true;
            }
            sql = @"select count(*) from BILL_ENTERWAREHOUSE b where b.FK_SUPPLIER_NO=@supplierNo and b.IsDeleted=0";
            if (0 < GetList<long>(sql, new { supplierNo = info.SupplierNo }).Single())
            {
                return true;
            }
            sql = @"select count(*) from BILL_OUTWAREHOUSE b where b.FK_SUPPLIER_NO=@supplierNo and b.IsDeleted=0";
            if (0 < GetList<long>(sql, new { supplierNo = info.SupplierNo }).Single()) 
            {
                return true;
            }
            return false;
        }

        public List<SupplierInfo> CheckBillCoreNoReferenced(List<SupplierInfo> infos)
        {
            var primaryKeys = infos.Select(r => r.SupplierNo).ToList();
            string sql;
            // Dapper expands the list bound to @primaryKeys into separate parameters. Per-table
            // counts are added up per supplier, and only numbers with at least one live bill are
            // returned.
            sql = @"
select FK_SUPPLIER_NO from 
(
	select FK_SUPPLIER_NO, sum(cnt) as cnt from 
	(
		select b.FK_SUPPLIER_NO, count(*) as cnt from BILL_PURCHASE_ORDER b where b.FK_SUPPLIER_NO in @primaryKeys and b.IsDeleted=0 group by b.FK_SUPPLIER_NO
		union all
		select b.FK_SUPPLIER_NO, count(*) as cnt from BILL_ENTERWAREHOUSE b where b.FK_SUPPLIER_NO in @primaryKeys and b.IsDeleted=0 group by b.FK_SUPPLIER_NO
		union all
		select b.FK_SUPPLIER_NO, count(*) as cnt from BILL_OUTWAREHOUSE b where b.FK_SUPPLIER_NO in @primaryKeys and b.IsDeleted=0 group by b.FK_SUPPLIER_NO
	) group by FK_SUPPLIER_NO
) where cnt > 0";

            var primaryKeysRefed = GetList<string>(sql, new { primaryKeys = primaryKeys });

            // Keeps the input suppliers that the query did not return. For example, from S1, S2
            // and S3, where only S2 has purchase orders, S1 and S3 remain.
            return infos.Where(r => !primaryKeysRefed.Contains(r.SupplierNo)).ToList();
        }


        /// <summary>
        /// 更新供应
        /// </summary>
        /// <param name="_currentInfo"></param>
        public void UpdateSupply(SupplierInfo _currentInfo)
        {
            Modify(_currentInfo);
        }

        public long? GetMaxCount()
        {
            var sql = "select count(*) from SUPPLIER_INFO where IsDeleted=0 ";
            // Counts live suppliers. Single() on count(*) always yields a value, so the nullable
            // return is never null here.
            return GetList<long>(sql).Single();
        }
        /// <summary>
        /// 新建供应商
        /// </summary>
        /// <param name="_currentInfo"></param>
        public object AddSupplierInfo(SupplierInfo _currentInfo)
        {
            // Add runs only after the number check returns normally.
            PrimaryNumChecker.Check(SystemModule.SupplierInfo, _currentInfo.SupplierNo);
            return Add(_currentInfo);
        }

        /// <summary>
        /// 更新供应商
        /// </summary>
        /// <param name="_currentInfo"></param>
        public void UpdateSupplierInfo(SupplierInfo _currentInfo)
        {
            Modify(_currentInfo);
        }

        /// <summary>
        /// 获取可用的产品
        /// </summary>
        /// <param name="strSupplierNo"></param>
        /// <returns></returns>
        public List<ProdInfo> GetAvalibleProds(string strSupplierNo)
        {
            // Returns live products whose SupplierNos list holds strSupplierNo as a whole entry.
            // For example, ',S1,S10,' contains ',S1,' and ',S10,'.
            var sql = "select * from PROD_INFO ";
            // Only a whole entry of the comma-separated SupplierNos matches, so "S1" does not
            // match "S10" or "S11".
            sql += " where " +
                         " ','||SupplierNos||',' like '%,'||@strSupplierNo||',%' "+
                        " and IsDeleted=0 " +
                        " ";
            return GetList<ProdInfo>(sql, new { strSupplierNo = strSupplierNo }).ToList();
        }

        /// <summary>
        /// 检查产品与供应商的关系
        /// </summary>
        /// <param name="ProdNo"></param>
        /// <returns></returns>
        public bool IsRalationship(string ProdNo)
        {
            // A row counts when removing the SupplierNo leaves the length unchanged, which means
            // the supplier's number is no whole entry of the product's SupplierNos.
            var sql = "select count(*) from SUPPLIER_INFO a INNER JOIN PROD_INFO b on b.isdeleted =0 and  a.isdeleted=0 and length(','||b.SupplierNos||',')-length(replace(','||b.SupplierNos||',',','||a.SupplierNo||',',''))=0 and b.ProdNo=@ProdNo";
            // True when at least one live supplier is absent from the live product's list. An
            // unknown ProdNo joins nothing and gives false.
            return 0 < GetList<long>(sql, new { ProdNo = ProdNo }).Single();
        }

        /// <summary>
        /// 根据编号获取供应商
        /// </summary>
        /// <param name="SupplierNo"></param>
        /// <returns></returns>
        public SupplierInfo GetSupplierBySupplierNo(string SupplierNo)
        {
            var sql = "select * from SUPPLIER_INFO where IsDeleted=0 and SupplierNo=@SupplierNo limit 0,1";
            // Null when no live supplier has this number.
            return GetList(sql, new { SupplierNo = SupplierNo }).FirstOrDefault();
        }


  
        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="_currentInfo"></param>
        public void DeleteSuppliernfo(SupplierInfo _currentInfo)
        {
            // Soft delete: the flag is set on the caller's object before Modify saves it, so the
            // caller sees IsDeleted as true afterwards.
            _currentInfo.IsDeleted = true;
            Modify(_currentInfo);
        }



        /// <summary>
        /// 检查供应商名称是否存在
        /// </summary>
        /// <param name="SupplierName"></param>
        /// <returns></returns>
        public bool CheckSupplierExsit(string SupplierName)
        {
            // Exact name match among live suppliers, done through GetSupplierInfo.
            return GetSupplierInfo(SupplierName) != null;
        }

        /// <summary>
        /// 获取供应商信息
        /// </summary>
        /// <param name="supplierName"></param>
        /// <returns></returns>
        public SupplierInfo GetSupplierInfo(string supplierName)
        {
            var sql = "select * from SUPPLIER_INFO where SupplierName=@supplierName and IsDeleted=0  limit 0,1";
            var result = GetList(sql, new { supplierName = supplierName });
            // Returns the first match, or null when none exists.
            return result.FirstOrDefault();
        }
    }
}
