/*
 * Serves stock records from bill_warehouse_info joined with product data from prod_info. Besides
 * plain listings and lookups, it can recompute each record's current quantity from entry and out
 * bill lines and build a product's category path of up to three levels. Inserts and updates are
 * forwarded to Add and Modify.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class WarehouseBillInfoRepository : Respository<WarehouseInfo>, IWarehouseInfoRepository
    {

        public IEnumerable<WarehouseInfo> GetList()
        {
            // The comma join acts as an inner join, so a stock record appears only when its
            // product exists and both rows are live.
            return GetList<WarehouseInfo>(@"SELECT   t1.*,p.[ProdCustomNo],p.[ProdName],p.[DescItem],p.[Unit],p.[FK_CAT_CODE] 
                      FROM bill_warehouse_info t1,prod_info p 
                      where p.[ProdNo] = t1.[FK_PROD_NO]  AND p.[isdeleted] = 0  AND t1.[IsDeleted]=0 ");
        }

        public IEnumerable<WarehouseInfo> GetWarehouseInfos(IEnumerable<string> prodNos)
        {
            // Works like GetList restricted to the given product numbers; Dapper expands the
            // enumerable bound to in @prodNos into one parameter per element.
            return GetList<WarehouseInfo>(@"SELECT   t1.*,p.[ProdCustomNo],p.[ProdName],p.[DescItem],p.[Unit],p.[FK_CAT_CODE] 
                      FROM bill_warehouse_info t1,prod_info p 
                      where p.[ProdNo] = t1.[FK_PROD_NO]  AND p.[isdeleted] = 0  AND t1.[IsDeleted]=0
                      and p.[ProdNo] in @prodNos", new { prodNos = prodNos });
        }
        public List<WarehouseInfo> GetRecalcedList()
        {
            // NowQuantity is recomputed as the sum of live entry-line quantities minus live
            // out-line quantities, counting only lines whose bill is also live, and rounded to
            // three places. For example, entries of 10 and 2.5 and an out of 4 give 8.5. Records
            // with no movements get 0 through ifnull, and product name columns are not selected
            // here.
            var result=GetList<WarehouseInfo>(@"select a.[ID],a.[IsDeleted],a.[AddedTime],a.[UpdatedTime],a.[FK_PROD_NO],a.[UpperQuantity],a.[LowerQuantity],round(ifnull(b.Quantity,0),3) NowQuantity  
from BILL_WAREHOUSE_INFO a
left join 
(
	select a.FK_PROD_NO,total(a.Quantity)  Quantity from 
	(
		SELECT a.FK_PROD_NO,a.Quantity 
    FROM BILL_PROD_INFO_OF_ENTERWAREHOUSE a
		inner join BILL_ENTERWAREHOUSE b on  a.FK_BILL_NO=b.BillNo
		where a.IsDeleted=0 and b.IsDeleted=0 
		union all 
		SELECT a.FK_PROD_NO,-a.Quantity 
    FROM BILL_PROD_INFO_OF_OUTWAREHOUSE a
		inner join BILL_OUTWAREHOUSE b on  a.FK_BILL_NO=b.BillNo
		where a.IsDeleted=0 and b.IsDeleted=0
	) a 
group by a.FK_PROD_NO
) b on a.FK_PROD_NO=b.FK_PROD_NO
where a.IsDeleted=0");
            return result.ToList();
        }

        public WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo)
        {
            // Builds the category path: a level 1 category is its own name, level 2 is parent >
            // name, and level 3 is grandparent > parent > name, for example A > B > C. A category
            // with a deleted ancestor yields no path. The WHERE on p.[isdeleted] drops records
            // without a live product despite the LEFT JOIN, and the result is the first match or
            // null.
            return GetList<WarehouseInfo>(@"SELECT  c.CategoryFullName, t1.*,
                     p.[ProdNo],p.[ProdCustomNo],p.[ProdName],p.[DescItem],p.[Unit]
                    FROM bill_warehouse_info t1
                            LEFT JOIN prod_info p
                            ON p.[ProdNo] = t1.[FK_PROD_NO]                       
                                AND p.[isdeleted] = 0  And t1.[IsDeleted]=0                             
                        left join (select a.[CategoryName] CategoryFullName,a.* from PROD_CATEGORY_INFO a
	                        where a.[Level]=1 and a.isdeleted=0 
	                        union all
	                        select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryFullName,a.* from PROD_CATEGORY_INFO a
	                        inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
	                        where a.[Level]=2   and a.isdeleted=0 
	                        union all
	                        select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryFullName ,a.* from PROD_CATEGORY_INFO a
	                        inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
	                        inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
	                        where a.[Level]=3 and a.isdeleted=0) c on c.CatCode=p.[FK_CAT_CODE] 
                    WHERE    p.[isdeleted] = 0 and t1.[FK_PROD_NO]=@strProdNo", new { strProdNo = strProdNo }).FirstOrDefault();
        }

        public object InsertWarehouseInfo(WarehouseInfo info)
        {
            return Add(info);
        }

        public void UpdateWarehouseInfo(WarehouseInfo info)
        {
            Modify(info);
        }
    }
}
