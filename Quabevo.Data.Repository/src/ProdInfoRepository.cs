/*
 * Reads, checks and updates product rows in PROD_INFO through the generic base repository's
 * GetList, GetDataByScalar, Execute, Add and Modify calls. The list queries build a category path
 * for each product from up to three levels of PROD_CATEGORY_INFO and left-join stock figures from
 * BILL_WAREHOUSE_INFO. The reference checks count lines of non-deleted bills so a caller can
 * decide whether a product may be removed. The duplicate checks compare a product with other
 * non-deleted rows, leaving out its own Id. Deleting is soft: rows get IsDeleted set and stay in
 * the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// Holds no state of its own; every method issues its own SQL through the base class.
    /// </summary>
    public class ProdInfoRepository : Respository<ProdInfo>, IProdInfoRepository
    {
        public ProdInfoRepository() : base()
        {
        }

        #region 全量取得、分页取得

        public IEnumerable<ProdInfo> GetProdInfos()
        {
            // The inner union gives each non-deleted category a display path: level 1 alone, level
            // 2 as "Parent > Child", level 3 as "Grand > Parent > Child", with CategorysingleName
            // keeping only the leaf. Because of the inner joins, a product drops out when its
            // category or any ancestor is deleted. The left join keeps products that have no
            // warehouse row, with null quantities. The rows are sorted again in memory by
            // CategoryName, then ProdName.
            return GetList(@"select c.*,d.[NowQuantity] as NowQuantity,d.[LowerQuantity] as LowerQuantity,d.[UpperQuantity] as UpperQuantity from
(
select c.CategoryName,c.CategorysingleName, b.*  from PROD_INFO b 
inner join 
(
	select a.[CategoryName] CategoryName,a.[CategoryName] CategorysingleName,a.[CatCode]  from PROD_CATEGORY_INFO a
	where a.[Level]=1 and a.isdeleted=0
	union all
	select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryName,a.[CategoryName] CategorysingleName ,a.[CatCode] from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
	where a.[Level]=2   and a.isdeleted=0
	union all
	select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryName ,a.[CategoryName] CategorysingleName ,a.[CatCode] from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
	where a.[Level]=3 and a.isdeleted=0 
) c on b.[FK_CAT_CODE]=c.CatCode
where b.IsDeleted=0 
) c left join BILL_WAREHOUSE_INFO d on d.[FK_PROD_NO]=c.ProdNo and d.[IsDeleted]=0
ORDER BY c.CategoryName ,c.ProdName").OrderBy(tr=>tr.CategoryName).ThenBy(tr => tr.ProdName);
            
        }

        public IEnumerable<ProdInfo> GetProdInfosByPage(int page, int resultsPerPage)
        {
            // Page is zero-based: page 2 with 20 per page gives offset 40, so LIMIT 40, 20 returns
            // rows 41 to 60.
            var startValue = page * resultsPerPage;
            // Same query as GetProdInfos plus LIMIT offset, count; the in-memory sort only
            // reorders rows inside the fetched page.
            return GetList(@"select c.*,d.[NowQuantity] as NowQuantity,d.[LowerQuantity] as LowerQuantity,d.[UpperQuantity] as UpperQuantity from
(select c.CategoryName,c.CategorysingleName, b.*  from PROD_INFO b 
inner join 
(
	select a.[CategoryName] CategoryName,a.[CategoryName] CategorysingleName,a.[CatCode]  from PROD_CATEGORY_INFO a
	where a.[Level]=1 and a.isdeleted=0
	union all
	select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryName,a.[CategoryName] CategorysingleName ,a.[CatCode] from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
	where a.[Level]=2   and a.isdeleted=0
	union all
	select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryName ,a.[CategoryName] CategorysingleName ,a.[CatCode] from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
	where a.[Level]=3 and a.isdeleted=0 
) c on b.[FK_CAT_CODE]=c.CatCode
where b.IsDeleted=0 
) c left join BILL_WAREHOUSE_INFO d on d.[FK_PROD_NO]=c. ProdNo and d.[IsDeleted]=0
ORDER BY c.CategoryName ,c.ProdName LIMIT @startValue, @resultsPerPage", new { startValue, resultsPerPage }).OrderBy(tr=>tr.CategoryName).ThenBy(tr => tr.ProdName);
        }
        #endregion

        #region 是否被单据引用
        /// <summary>
        /// Queries the five bill-line tables one after another and returns true at the first count
        /// above zero, so later queries are skipped. A line counts only when its bill header is not
        /// deleted and the line's IsDeleted equals the header's. A null product gives false.
        /// </summary>
        public bool CheckBillCoreReferenced(ProdInfo info)
        {
            if (info == null) return false;
            var count1 = GetList<long>("select count(*) from BILL_PROD_INFO_OF_PURCHASE_ORDER p inner join BILL_PURCHASE_ORDER d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO]=@prodNo", new { prodNo = info.ProdNo }).Single();
            if (0 < count1)
                return true;

            var count2 = GetList<long>("select count(*) from BILL_PROD_INFO_OF_ENTERWAREHOUSE p inner join BILL_ENTERWAREHOUSE d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO]=@prodNo", new { prodNo = info.ProdNo }).Single();
            if (0 < count2)
                return true;

            var count3 = GetList<long>("select count(*) from BILL_PROD_INFO_OF_OUTWAREHOUSE p inner join BILL_OUTWAREHOUSE d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO]=@prodNo", new { prodNo = info.ProdNo }).Single();
            if (0 < count3)
                return true;

            var count4 = GetList<long>("select count(*) from BILL_PROD_INFO_CHECK p inner join BILL_CHECK_INFO d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO]=@prodNo", new { prodNo = info.ProdNo }).Single();
            if (0 < count4)
                return true;

            var count5 = GetList<long>("select count(*) from BILL_PROD_INFO_OF_SALE_ORDER p inner join BILL_SALE_ORDER d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO]=@prodNo", new { prodNo = info.ProdNo }).Single();
            if (0 < count5)
                return true;

            return false;
        }

        /// <summary>
        /// Batch form of CheckBillCoreReferenced that runs one query instead of five per product.
        /// </summary>
        public List<ProdInfo> CheckBillCoreNoReferenced(List<ProdInfo> infos)
        {
            var prodNos = infos.Select(r => r.ProdNo).ToList();
            // Each branch counts live lines per product for one bill type. The outer query sums
            // these counts across the five types and keeps only product numbers with a total above
            // zero.
            var sql = @"
select FK_PROD_NO from 
(
	select FK_PROD_NO, sum(cnt) as cnt from 
	(
		select p.[FK_PROD_NO], count(*) as cnt from BILL_PROD_INFO_OF_PURCHASE_ORDER p inner join BILL_PURCHASE_ORDER d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO] in @prodNos group by p.[FK_PROD_NO]
		union all
		select p.[FK_PROD_NO], count(*) as cnt from BILL_PROD_INFO_OF_ENTERWAREHOUSE p inner join BILL_ENTERWAREHOUSE d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO] in @prodNos group by p.[FK_PROD_NO]
		union all
		select p.[FK_PROD_NO], count(*) as cnt from BILL_PROD_INFO_OF_OUTWAREHOUSE p inner join BILL_OUTWAREHOUSE d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO] in @prodNos group by p.[FK_PROD_NO]
		union all
		select p.[FK_PROD_NO], count(*) as cnt from BILL_PROD_INFO_CHECK p inner join BILL_CHECK_INFO d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO] in @prodNos group by p.[FK_PROD_NO]
		union all
		select p.[FK_PROD_NO], count(*) as cnt from BILL_PROD_INFO_OF_SALE_ORDER p inner join BILL_SALE_ORDER d on p.FK_BILL_NO = d.[BillNo] and d.[IsDeleted]=p.[IsDeleted] where d.[IsDeleted]=0 and p.[FK_PROD_NO] in @prodNos group by p.[FK_PROD_NO]
	) group by FK_PROD_NO
) where cnt > 0";
            // The list is passed as @prodNos for the IN clauses.
            var primaryKeysRefed = GetList<string>(sql, new { prodNos });

            // Returns the input items whose ProdNo is not referenced, in their original order;
            // Contains scans the list once for each item.
            var result = infos.Where(r => !primaryKeysRefed.Contains(r.ProdNo)).ToList();
            return result;
        }

        /// <summary>
        /// A contract counts when its ProdNos text contains the product number anywhere, matched as
        /// a substring with LIKE; a null product gives false.
        /// </summary>
        public bool CheckContractReferenced(ProdInfo info)
        {
            if (info == null) return false;
            var count1 = GetList<long>("select count(*) from BILL_CONTRACT where ProdNos like '%'||@prodNo||'%' and IsDeleted=0", new { prodNo = info.ProdNo }).Single();
            if (0 < count1)
                return true;

            return false;
        }
        #endregion

        #region 两项确认，检查介于

        /// <summary>
        /// Null DescItem, ProdName and Unit are set to "" on the passed object itself, because an
        /// SQL equality with null never matches. Rows with the same Id are left out, so a product
        /// is not compared with itself.
        /// </summary>
        public bool CheckIsSameInNormal(ProdInfo info)
        {
            if (info.DescItem == null) info.DescItem = "";
            if (info.ProdName == null) info.ProdName = "";
            if (info.Unit == null) info.Unit = "";

            return GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 and Id<>@Id and ProdName=@ProdName and DescItem=@DescItem and Unit=@Unit", new { info.Id, info.ProdName, info.DescItem, info.Unit }).Single() > 0;
        }

        /// <summary>
        /// Checks only rows in the recycle state (Status -2) that are not deleted. A null or empty
        /// ProdCustomNo short-circuits to false without a query.
        /// </summary>
        public bool CheckIsSameCustomNoInRecycle(ProdInfo info)
        {
            return (!String.IsNullOrEmpty(info.ProdCustomNo))
                && (GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 and Status=-2 and Id<>@Id and ProdCustomNo=@ProdCustomNo ", new { info.Id, info.ProdCustomNo }).Single() > 0);
        }

        /// <summary>
        /// Like the recycle check but with no Status filter, so recycle-state rows count as well.
        /// </summary>
        public bool CheckIsSameCustomNoInNormal(ProdInfo info)
        {
            return (!String.IsNullOrEmpty(info.ProdCustomNo))
                && (GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 and Id<>@Id and ProdCustomNo=@ProdCustomNo ", new { info.Id, info.ProdCustomNo }).Single() > 0);
        }
        /// <summary>
        /// Same rule as the custom number check, applied to ProBarcode.
        /// </summary>
        public bool CheckIsSameProBarcodeInNormal(ProdInfo info)
        {
            return (!String.IsNullOrEmpty(info.ProBarcode))
                && (GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 and Id<>@Id and ProBarcode=@ProBarcode ", new { info.Id, info.ProBarcode }).Single() > 0);
        }
        #endregion

        #region  单件获取商品

        public ProdInfo GetProdInfo(long ID)
        {
            // SingleOrDefault returns null when no row matches and throws when more than one does.
            return GetList("select * from PROD_INFO where IsDeleted=0 and Id=@Id order by ProdName", new { Id = ID }).SingleOrDefault();
        }

        
        #endregion

        #region 专用

        /// <summary>
        /// Counts live, non-demo products whose custom number is neither null nor empty.
        /// </summary>
        public long? CheckProdCustomNoNotEmptyCount()
        {
            return GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 and IsDemo=0 and (ProdCustomNo is not null and ProdCustomNo<>'')").Single();
        }

        public long? GetMaxCount()
        {
            return GetList<long>("select count(*) from PROD_INFO where IsDeleted=0 ").Single();
        }

        /// <summary>
        /// Counts every row, deleted ones included.
        /// </summary>
        public long? GetMaxCountIncludingRecycle()
        {
            return GetList<long>("select count(*) from PROD_INFO ").Single();
        }
        #endregion

        #region 增删改
        /// <summary>
        /// The whole entity is written back through the base Modify.
        /// </summary>
        public void UpdateProdInfo(ProdInfo _prodInfo)
        {
           
            this.Modify(_prodInfo);
        }

        public object AddProdInfo(ProdInfo _prodInfo)
        {
            // The number check runs before the insert, so an exception from it stops Add from
            // being reached.
            PrimaryNumChecker.Check(SystemModule.ProdInfo, _prodInfo.ProdNo);

            return this.Add(_prodInfo);
        }

        public bool CheckOutWarehouseReferenced(ProdInfo info)
        {
            if (info == null) return false;
            // Substring match on the outbound bill header's ProdNos text, the same as
            // CheckContractReferenced.
            var count1 = GetList<long>("select count(*) from BILL_OUTWAREHOUSE where ProdNos like '%'||@prodNo||'%' and IsDeleted=0", new { prodNo = info.ProdNo }).Single();
            if (0 < count1)
                return true;

            return false;
        }

        public void UpdateLatestEnterWarehousePrice(string prodNo, decimal? price)
        {
            // Matches on ProdNo with no IsDeleted filter and stamps UpdatedTime with the local
            // time; a null price is stored as null.
            this.Execute("update prod_info set LatestEnterWarehousePrice = :price, UpdatedTime = datetime('now','localtime') where ProdNo = :prodNo", new { price = price, prodNo = prodNo });
        }

        /// <summary>
        /// 按照ProdNo获取数据，过滤删除数据
        /// </summary>
        /// <param name="ProdNo"></param>
        /// <returns></returns>
        public ProdInfo GetProdInfo(string ProdNo)
        {
            // FirstOrDefault returns the first row by ProdName instead of throwing when several
            // live rows share the ProdNo.
            return GetList("select * from PROD_INFO where IsDeleted=0 and ProdNo=@ProdNo order by ProdName", new { prodNo = ProdNo }).FirstOrDefault();
        }
        /// <summary>
        /// 根据品名 型号 单位 获取商品数据
        /// </summary>
        /// <param name="prodName"></param>
        /// <param name="descItem"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public ProdInfo GetProdInfo(string prodName, string descItem, string unit)
        {
            // Only descItem is turned from null into "" so it can match stored empty values; a
            // null prodName or unit matches no row.
            var desc = descItem ?? "";
            return GetList("select * from PROD_INFO where IsDeleted=0 and ProdName=@prodName and DescItem=@d and Unit=@unit order by ProdName", new { prodName = prodName, d = desc, unit = unit }).FirstOrDefault();
        }

        /// <summary>
        /// 根据商品NO获取库存信息
        /// </summary>
        /// <param name="prodInfo"></param>
        /// <returns></returns>
        public ProdInfo GetWarehouseInfo(ProdInfo prodInfo)
        {
            // Fills stock fields into the caller's object and returns that same instance. It
            // returns null for a null input or an empty ProdNo.
            if (prodInfo == null)
            { return null; }
            var strProdNo = prodInfo.ProdNo;
            if (strProdNo.IsNotNullOrEmpty())
            {
                var objWarehouseInfo = this.GetList(@"select c.*,d.[NowQuantity] as NowQuantity,d.[LowerQuantity] as LowerQuantity,d.[UpperQuantity] as UpperQuantity from
(
select  b.*  from PROD_INFO b 
where b.IsDeleted=0 and b.ProdNo=@strProdNo
) c left join BILL_WAREHOUSE_INFO d on d.[FK_PROD_NO]=c.ProdNo and d.[IsDeleted]=0
ORDER BY  c.ProdName ", new { strProdNo = strProdNo }).FirstOrDefault();
                // When no live product row is found, the input is returned unchanged.
                if (objWarehouseInfo != null)
                {
                    prodInfo.NowQuantity = objWarehouseInfo.NowQuantity;
                    prodInfo.LowerQuantity = objWarehouseInfo.LowerQuantity;
                    prodInfo.UpperQuantity = objWarehouseInfo.UpperQuantity;
                    prodInfo.WarehouseRemarks = objWarehouseInfo.WarehouseRemarks;
                }
                return prodInfo;
            }
            else
            {
                return null;
            }

        }

        #endregion 增删改

        #region 获取停留在库存上下限的商品一览
        public IEnumerable<ProdInfo> GetMessageCenterProdInfos()
        {
            // Lists live products in Status -1 whose stock is negative or outside the inclusive
            // range from LowerQuantity to UpperQuantity. With lower 10 and upper 50, a stock of 10
            // is not listed and 9 is. The inner join leaves out products with no warehouse row.
            // IsIgnoreRemind falls back to 0 when no matching to-do row exists.
            return this.GetList(@"select a.ProdNo,a.ProdCustomNo,a.ProdName,a.Unit,a.DescItem,d.[NowQuantity] ,d.[LowerQuantity] ,d.[UpperQuantity],ifnull(b.IsIgnoreRemind,0) IsIgnoreRemind from
                        PROD_INFO a inner join BILL_WAREHOUSE_INFO d 
                        on d.[ProdNo]=a.ProdNo and d.[IsDeleted]=0 and (d.NowQuantity<0 or d.NowQuantity not between d.[LowerQuantity] and d.[UpperQuantity])                         
                        left join TODOLIST_INFO b on b.[IsDeleted]=0 and b.[BillKey]=a.ProdNo and BillType in('overUpperQuantity','underLowerQuantity')
                        where a.IsDeleted=0 and a.Status=-1");
        }
        #endregion

        #region 与数据库操作相关

        public void DeleteProdInfo(Data.Entity.ProdInfo _prodInfo)
        {
            // Soft delete: the flag is set on the caller's object, which is then saved with
            // Modify.
            _prodInfo.IsDeleted = true;
            this.Modify(_prodInfo);
        }

        public void ClearRecycle()
        {
            // Marks every row in recycle status as deleted; the rows themselves remain in the
            // table.
            this.Execute("update prod_info set IsDeleted = 1 where Status == -2");
        }

        public Int32 GetMaxCountExcludeDemo()
        {
            // Has no IsDeleted filter. A null ProdCustomNo or a null IsDemo makes its comparison
            // unknown, so such rows are not counted.
            return GetList<Int32>("select count(*) from PROD_INFO where IsDemo!=1 and ProdCustomNo!='' ").Single();
        }

        public IEnumerable<string> GetAllProdCustomNos()
        {
            // Includes deleted rows; null and empty numbers are filtered out in memory after the
            // sort.
            return GetList<string>("select ProdCustomNo from Prod_Info order by ProdCustomNo").Where(x => !String.IsNullOrEmpty(x));
        }

        public bool ExsitPro(ProdInfoOfBill prodtobeplaced)
        {
            // All four fields must match exactly among live rows; a null field in the bill line
            // matches nothing.
            long count = GetList<long>("select count(*) from PROD_INFO where ProdCustomNo=@ProdCustomNo and ProdName=@ProdName and Unit=@Unit and DescItem=@DescItem and IsDeleted=0",
                    new { ProdCustomNo = prodtobeplaced.ProdCustomNo, ProdName = prodtobeplaced.ProdName, Unit = prodtobeplaced.Unit, DescItem = prodtobeplaced.DescItem })
                    .Single();
            return (count > 0);
        }

        public bool ExsitPronNoandName(ProdInfoOfBill prodtobeplaced)
        {
            long count = 0;
            // Compares by name when CellType is Name and by custom number for any other value.
            if (prodtobeplaced.CellType == ChangeCellType.Name)
            {
                count = GetList<long>("select count(*) from PROD_INFO where ProdName=@ProdName and IsDeleted=0",
                new { ProdName = prodtobeplaced.ProdName })
                .Single();
            }
            else
            {
                count = GetList<long>("select count(*) from PROD_INFO where ProdCustomNo=@ProdCustomNo and IsDeleted=0",
                new { ProdCustomNo = prodtobeplaced.ProdCustomNo })
                .Single();
            }
            // True only when more than one live row matches; a single match gives false.
            return (count > 1);
        }
        public bool IsExsit(string prodCustomNo)
        {
            // ifnull treats a null custom number as "", so passing "" counts products whose number
            // is null or empty.
            var result = GetDataByScalar<long>(@"select count(*) from PROD_INFO t 
where t.[IsDeleted]=0 
and ifnull(t.[ProdCustomNo],'')=@prodCustomNo", new { prodCustomNo = prodCustomNo });

            return result > 0 && result != null;
        }

        public bool IsExsit(string prodCustomNo, string prodName)
        {
            var result = GetDataByScalar<long>(@"select count(*) from PROD_INFO t 
where t.[IsDeleted]=0 
and ifnull(t.[ProdCustomNo],'')=@prodCustomNo and ifnull(t.[ProdName],'')=@prodName", new { prodCustomNo, prodName });

            return result > 0 && result != null;
        }

        /// <summary>
        /// 現状在庫調整モードへの切替が発生したタイミングで、商品にかかわる任意のモジュールの未削除帳票が存在するか調べます。
        /// </summary>
        /// <param name="prodCustomNo"></param>
        /// <returns></returns>
        public bool IsInEnterOutCheckWarehouse(string prodCustomNo)
        {
            // Looks only at inbound, outbound and stock-check lines, matched by ProdCustomNo. Only
            // each line's own IsDeleted flag is checked, not its bill header.
            var result = GetDataByScalar<long>(@"
select count(*) from 
(
  select FK_BILL_NO, FK_PROD_NO, ProdCustomNo, IsDeleted from BILL_PROD_INFO_OF_ENTERWAREHOUSE t where [IsDeleted] = 0 and ProdCustomNo = @prodCustomNo
  union all 
  select FK_BILL_NO, FK_PROD_NO, ProdCustomNo, IsDeleted from BILL_PROD_INFO_OF_OUTWAREHOUSE where [IsDeleted] = 0 and ProdCustomNo = @prodCustomNo
  union all 
  select FK_BILL_NO, FK_PROD_NO, ProdCustomNo, IsDeleted from BILL_PROD_INFO_CHECK where [IsDeleted] = 0 and ProdCustomNo = @prodCustomNo
)", new { prodCustomNo = prodCustomNo });

            return result > 0 && result != null;
        }
        #endregion 与数据库操作相关
    }
}
