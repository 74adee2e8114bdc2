/*
 * Reads and maintains the PROD_CATEGORY_INFO category tree, where each child points to its parent
 * through ParentCatCode and the queries handle levels 1 to 3. Most lookups hide rows flagged
 * IsDeleted, and deletion only sets that flag, so a removed category stays in the table. Several
 * queries build a readable path such as "Home > Kitchen > Cups" by joining a row to its parent and
 * grandparent, with one union branch per level. Each method runs its own query through the base
 * repository's GetList, Add or Modify, and no state is shared between calls.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Quabevo.Data.Repository
{
    public class ProdCategoryInfoRepository : Respository<ProdCategoryInfo>, IProdCategoryInfoRepository
    {
        /// <summary>
        /// Counts live products per category, with one union branch per level. A product counts
        /// only toward the category its FK_CAT_CODE names exactly, so a level-1 total leaves out
        /// products filed under its children. The inner join drops categories that have no
        /// products: a category with three live products yields (CatCode, 3), and one with none
        /// yields no row.
        /// </summary>
        public IEnumerable<ProdCategoryInfo> GetCategoryCodeAndCount()
        {
            #region sql
            var sql = @"select a.CatCode,count(b.ProdNo) Num from  PROD_CATEGORY_INFO a
inner join PROD_INFO b on a.CatCode=b.FK_CAT_CODE
where a.Level=1 and b.IsDeleted=0 and  a.isdeleted=0 
group by a.CatCode
union all
select a.CatCode,count(b.ProdNo) Num from  PROD_CATEGORY_INFO a
inner join PROD_INFO b on a.CatCode=b.FK_CAT_CODE
where a.Level=2 and b.IsDeleted=0 and  a.isdeleted=0 
group by a.CatCode
union all
select a.CatCode,count(b.ProdNo) Num from  PROD_CATEGORY_INFO a
inner join PROD_INFO b on a.CatCode=b.FK_CAT_CODE
where a.Level=3 and b.IsDeleted=0 and  a.isdeleted=0 
group by a.CatCode";
            #endregion
            return GetList<ProdCategoryInfo>(sql, null);
        }
        /// <summary>
        /// Lists live categories with CategoryFullName set to their path; a level-2 "Kitchen" under
        /// "Home" reads "Home &gt; Kitchen". The 'other' root is included whenever its row exists,
        /// even when it is flagged deleted. A child whose parent or grandparent is deleted drops
        /// out, because the joins require live ancestors.
        /// </summary>
        public IEnumerable<ProdCategoryInfo> GetProdCategorys()
        {
            #region sql
            var sql = @"select a.[CategoryName] CategoryFullName,a.* from PROD_CATEGORY_INFO a
            	where a.[Level]=1 and a.[CatCode]='other'
            	union all
            	select a.[CategoryName] CategoryFullName,a.* from PROD_CATEGORY_INFO a
            	where a.[Level]=1 and a.isdeleted=0 and a.[CatCode]!='other'   
            	union all
            	select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryFullName,a.* from PROD_CATEGORY_INFO a
            	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
            	where a.[Level]=2   and a.isdeleted=0 
            	union all
            	select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryFullName,a.*  from PROD_CATEGORY_INFO a
            	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
            	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
            	where a.[Level]=3 and a.isdeleted=0 ";
            #endregion
            var RetList = GetList(sql).ToList<ProdCategoryInfo>();
            // UNION ALL gives no defined row order, so the rows are sorted by CatCode in memory
            // after the query.
            return RetList.OrderBy(tr => tr.CatCode);
        }
        /// <summary>
        /// Returns live level-1 and level-2 categories other than 'other', sorted in SQL. No path
        /// names are built here.
        /// </summary>
        public IEnumerable<ProdCategoryInfo> GetCategorys()
        {
            string strSql = @"select * from PROD_CATEGORY_INFO where IsDeleted=0 and Level<>3 and CatCode<>'other' order by CatCode";
            return GetList<ProdCategoryInfo>(strSql);
        }
        /// <summary>
        /// Fetches one live category by code, building CategoryFullName the same way as the list
        /// overload. It returns null when the code is absent, deleted or under a deleted ancestor,
        /// and SingleOrDefault throws if more than one row matches.
        /// </summary>
        public ProdCategoryInfo GetProdCategorys(string CatCode)
        {
            string strSql = @"select a.[CategoryName] CategoryFullName,a.* from PROD_CATEGORY_INFO a
	where a.[Level]=1 and a.isdeleted=0 and a.[CatCode]=@CatCode
	union all
	select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryFullName,a.* from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
	where a.[Level]=2   and a.isdeleted=0 and a.[CatCode]=@CatCode
	union all
	select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryFullName ,a.* from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
	where a.[Level]=3 and a.isdeleted=0 and a.[CatCode]=@CatCode";
            var result = GetList(strSql,
                                 new
                                     {
                                         CatCode=CatCode                                         
                                     }).SingleOrDefault<ProdCategoryInfo>();
            return result;
        }
        /// <summary>
        /// Returns true when at least one live row has the code. Deleted rows are ignored, so a
        /// code that was soft-deleted reads as absent.
        /// </summary>
        public bool GetProdCategorysExsit(string CatCode)
        {
            string strSql = @"select count(*) from PROD_CATEGORY_INFO where IsDeleted=0 and CatCode=@CatCode order by CatCode";
            if (GetList<long>(strSql, new
            {
                CatCode = CatCode
            }).Single() >= 1)
            {
                return true;
            }
            return false; //不存在
        }
        /// <summary>
        /// Lists the direct children of a category. Unlike the other lookups it does not filter on
        /// IsDeleted, so soft-deleted children are returned too.
        /// </summary>
        public IEnumerable<ProdCategoryInfo> GetParentCatCodeCategors(string pCatCode)
        {
            string strSql = @"select * from PROD_CATEGORY_INFO where ParentCatCode=@pCatCode order by CatCode";
            var list = GetList<ProdCategoryInfo>(strSql, new
                                                             {
                                                                 pCatCode = pCatCode
                                                             });
            return list;
        }
        /// <summary>
        /// Returns null when the ID is absent or its row is flagged deleted.
        /// </summary>
        public ProdCategoryInfo GetProdCategorys(long ID)
        {
            string strSql = @"select * from PROD_CATEGORY_INFO where IsDeleted=0 and ID=@ID order by CatCode";
            var result = GetList<ProdCategoryInfo>(strSql, new
            {
                ID = ID
            }).SingleOrDefault<ProdCategoryInfo>();
            return result;
        }

        /// <summary>
        /// Returns true when a live category with a different ID already uses the name, so saving a
        /// category under its own current name is not a clash.
        /// </summary>
        public bool CheckIsSameName(long ID, string CategoryName)
        {
            string strSql = @"select * from PROD_CATEGORY_INFO where IsDeleted=0 and ID<>@ID and CategoryName=@CategoryName order by CatCode";
            var result = GetList<ProdCategoryInfo>(strSql, new
            {
                ID = ID,
                CategoryName= CategoryName
            }).Count() > 0;
            return result;
        }

        /// <summary>
        /// Returns true once the live count reaches 99. With 98 children it returns false, so one
        /// more may be added; with 99 it returns true.
        /// </summary>
        public bool CatCodeCountOver(string parentCatCode)
        {
            //限制分类最多数量，parentCatCode为'AllManager'时统计顶级分类
            if (parentCatCode == "AllManager")
            {
                // Root categories are the rows whose ParentCatCode is null, so the sentinel value
                // itself is never compared with a stored code.
                string strRootSql = @"select count(*) from PROD_CATEGORY_INFO where IsDeleted=0 and ParentCatCode is null";
                return GetList<long>(strRootSql, new
                                             {
                                                 parentCatCode = parentCatCode
                                             }).Single() >= 99;
            }
            string strSql = @"select count(*) from PROD_CATEGORY_INFO where IsDeleted=0 and ParentCatCode=@parentCatCode";
            return GetList<long>(strSql, new
                                         {
                                             parentCatCode = parentCatCode
                                         }).Single() >= 99;
        }

        public IEnumerable<ProdCategoryInfo> GetProdCategorysByLevel(int Level) {
            string strSql = @"select * from PROD_CATEGORY_INFO where IsDeleted=0 and Level=@Level order by CatCode";
            var result = GetList<ProdCategoryInfo>(strSql, new {
                Level = Level
            });
            return result;
        }

        /// <summary>
        /// Insert and update pass straight to the base repository and run no code, name or count
        /// checks of their own.
        /// </summary>
        public void InsertProdCategory(ProdCategoryInfo CategoryInfo)
        {
            Add(CategoryInfo);
        }
        public void UpdateProdCategory(Quabevo.Data.Entity.ProdCategoryInfo CategoryInfo)
        {
            Modify(CategoryInfo);
        }

        /// <summary>
        /// Counts live categories across all levels together.
        /// </summary>
        public long CountProdCategory()
        {
            string strSql = @"select count(*) from PROD_CATEGORY_INFO where IsDeleted=0 ";
            return GetList<long>(strSql, null).Single();
        }

        public string GetCategoryFullName(string CatCode)
        {
            string strSql = @"select a.[CategoryName] CategoryName from PROD_CATEGORY_INFO a
	where a.[Level]=1 and a.isdeleted=0 and a.[CatCode]=@CategoryName
	union all
	select (b.[CategoryName]||' > '|| a.[CategoryName]) CategoryName from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0
	where a.[Level]=2   and a.isdeleted=0 and a.[CatCode]=@CategoryName
	union all
	select (c.[CategoryName]||' > '||b.[CategoryName]||' > '||a.[CategoryName]) CategoryName  from PROD_CATEGORY_INFO a
	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0
	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0
	where a.[Level]=3 and a.isdeleted=0 and a.[CatCode]=@CategoryName";
            var result = GetList<string>(strSql,
                                 new
                                 {
                                     CategoryName = CatCode
                                 }).SingleOrDefault<string>();
            return result;
        }

        /// <summary>
        /// 删除商品类别信息
        /// </summary>
        /// <param name="info"></param>
        public void DeleteProdCategory(ProdCategoryInfo info)
        {
            // Flags the row and saves it through Modify instead of removing it, leaving its
            // children and products unchanged. The IsDeleted=0 filters then hide the row, but
            // GetParentCatCodeCategors still returns it.
            info.IsDeleted = true;
            Modify(info);
        }

        /// <summary>
        ///根据产品类别名称获取商品类别信息
        /// </summary>
        /// <param name="CategoryName"></param>
        /// <returns></returns>
        public ProdCategoryInfo ProdCategoryInfo(string CategoryName)
        {
            // limit 0,1 keeps the result to one row, so SingleOrDefault returns the first match
            // when names repeat and null when none match.
            string strSql = @"select * from PROD_CATEGORY_INFO where IsDeleted=0 and CategoryName=@CategoryName  limit 0,1";
            var result = GetList<ProdCategoryInfo>(strSql, new
            {
                CategoryName = CategoryName
            }).SingleOrDefault<ProdCategoryInfo>();
            return result;
        }
    }
}
