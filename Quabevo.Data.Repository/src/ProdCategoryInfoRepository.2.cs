/*
 * Queries and updates product categories in prod_category_info. Each read passes a parameterised
 * SQL string to the base GetList and maps the rows onto ProdCategoryInfo or a scalar. Categories
 * form a tree linked by ParentCatCode, with a Level number on each row, and the single-row lookups
 * return null when nothing matches. Deletion is soft: DeleteProdCategory flags the row and saves
 * it with Modify, and most reads filter on isdeleted = 0. GetCategoryFullName builds its text by
 * calling the CatCode lookup twice, once for the category and once for its parent.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Linq;

namespace Quabevo.Data.Repository
{

    public partial class ProdCategoryInfoRepository : Respository<ProdCategoryInfo>, IProdCategoryInfoRepository
    {
        /// <summary>
        /// 读取带商品数量的类别商品
        /// </summary>
        /// <returns>类别商品</returns>
        public IEnumerable<ProdCategoryInfo> GetCategoryCodeAndCount()
        {
            // Live categories with the count of their live products; ProdCount is null for
            // categories with no products.
            return GetList<ProdCategoryInfo>(@"SELECT p.*,c.[ProdCount]
                FROM prod_category_info p
                        LEFT JOIN (
SELECT   t1.fk_cat_code AS fk_cat_code, COUNT(1) AS ProdCount
FROM     prod_info t1
WHERE    t1.IsDeleted = 0
GROUP BY t1.fk_cat_code
                            ) c
                            ON c.fk_cat_code = p.CatCode
                WHERE     p.isdeleted = 0 ", new { });
        }

        /// <summary>
        /// 读取类商品名字
        /// </summary>
        /// <returns>商品列表</returns>
        public IEnumerable<ProdCategoryInfo> GetProdCategorys()
        {
            // Only live rows come back, ordered by catcode as text, so for example code '10' sorts
            // before '9'. OrderCount is selected here, unlike in GetCategorys.
            return GetList<ProdCategoryInfo>(@"SELECT   p.[ID], p.[IsDeleted], p.[AddedTime], p.[UpdatedTime], p.[CatCode], p.[CategoryName], p.[Level], p.[ParentCatCode], p.[OrderCount]
FROM     prod_category_info p
WHERE    p.isdeleted = 0
ORDER BY p.catcode ASC ", new { });
        }

        /// <summary>
        /// 读取类商品名字
        /// </summary>
        /// <returns>商品列表</returns>
        public IEnumerable<ProdCategoryInfo> GetCategorys()
        {
            // Matches GetProdCategorys() except that OrderCount is not selected, so it keeps its
            // default value on every returned object.
            return GetList<ProdCategoryInfo>(@"SELECT   p.[ID], p.[IsDeleted], p.[AddedTime], p.[UpdatedTime], p.[CatCode], p.[CategoryName], p.[Level], p.[ParentCatCode]
FROM     prod_category_info p
WHERE    p.isdeleted = 0
ORDER BY p.catcode ASC ", new { });
        }

        public ProdCategoryInfo GetProdCategorys(long ID)
        {
            // Returns the first live row with this ID, or null when the row is missing or
            // soft-deleted.
            return GetList<ProdCategoryInfo>(@"SELECT   p.[ID], p.[IsDeleted], p.[AddedTime], p.[UpdatedTime], p.[CatCode], p.[CategoryName], p.[Level], p.[ParentCatCode], p.[OrderCount]
FROM     prod_category_info p
WHERE    p.[ID] = @ID
         AND p.isdeleted = 0  ",
                new { ID = ID }).FirstOrDefault();
        }
        /// <summary>
        /// True when another live category already has this name. Renaming a category to its own
        /// current name does not count as a clash.
        /// </summary>
        public bool CheckIsSameName(long ID, string CategoryName)
        {
            // Any row found means a clash. The ORDER BY only decides which row FirstOrDefault
            // takes, and only null versus non-null is used.
            var cat = GetList<ProdCategoryInfo>(
                @"SELECT   p.[ID], p.[IsDeleted], p.[AddedTime], p.[UpdatedTime], p.[CatCode], p.[CategoryName], p.[Level], p.[ParentCatCode], p.[OrderCount]
                FROM     prod_category_info p
                WHERE    P.CategoryName=@CategoryName AND NOT EXISTS (SELECT 1 FROM prod_category_info S WHERE S.[ID] = @ID AND S.CategoryName = P.CategoryName) AND IsDeleted =0
                ORDER BY p.[OrderCount] ASC ",
                new
                {
                    ID = ID,
                    CategoryName = CategoryName,
                }).FirstOrDefault();

            return cat != null;
        }

        /// <summary>
        /// True if any child row exists, including deleted ones.
        /// </summary>
        public bool CatCodeCountOver(string parentCatCode)
        {
            // The first row is enough to answer the has-children question, so null means no row
            // has ever named this code as its parent.
            var cat = GetList<ProdCategoryInfo>(
                @" SELECT p.*
                FROM   prod_category_info P
                WHERE  P.parentcatcode = @parentcatcode
                "
                , new { parentcatcode = parentCatCode }).FirstOrDefault()
                ;
            return cat != null;
        }

        public IEnumerable<ProdCategoryInfo> GetProdCategorysByLevel(int Level)
        {
            // Rows come back in OrderCount order within one level; rows with equal OrderCount have
            // no fixed order among themselves.
            return GetList<ProdCategoryInfo>(@"SELECT  p.*
FROM    prod_category_info p
WHERE    p.IsDeleted = 0
         AND p.[LEVEL] = @Level
ORDER BY p.[OrderCount] ASC  ",
                new
                {
                    Level = Level,
                });
        }

        public IEnumerable<ProdCategoryInfo> GetParentCatCodeCategors(string pCatCode)
        {
            // The cast sorts codes as numbers, so '9' comes before '10', whereas text order would
            // put '10' first.
            return GetList<ProdCategoryInfo>(@"SELECT  p.*
                FROM    prod_category_info p
                WHERE    p.IsDeleted = 0
         AND p.ParentCatCode = @pCatCode
         ORDER BY CAST(p.[CatCode] AS UNSIGNED) ASC ", new { pCatCode = pCatCode });
        }

        public ProdCategoryInfo GetProdCategorys(string CatCode)
        {
            // Returns the live row with this exact code, or null. GetCategoryFullName calls this
            // for the category and again for its parent.
            return GetList<ProdCategoryInfo>(
@"SELECT p.* 
FROM   prod_category_info p
WHERE  p.catcode = @CatCode
       AND p.isdeleted = 0 ",
                new { CatCode = CatCode })
        .FirstOrDefault();
        }

        /// <summary>
        /// Resolves at most one parent level, for example "Parent &gt; Child". A deeper category
        /// gets only its parent's name, and the name alone comes back when the parent is missing.
        /// </summary>
        public string GetCategoryFullName(string CatCode)
        {
            // Example: a level 2 'Shoes' whose parent is 'Apparel' yields 'Apparel > Shoes'. A
            // level 3 row also yields only its direct parent's name before its own.
            var cat = GetProdCategorys(CatCode);
            if (cat == null)
            {
                // An unknown or soft-deleted code gives an empty string rather than null.
                return "";
            }
            else
            {
                // A Level that cannot be read is treated as 1, meaning top level.
                if (cat.Level.SafeToInt32(1) > 1)
                {
                    // The parent goes through the same live-only lookup, so a soft-deleted parent
                    // counts as missing and the bare name is returned.
                    var pCat = GetProdCategorys(cat.ParentCatCode);
                    if (pCat == null)
                    {
                        return cat.CategoryName;
                    }
                    else
                    {
                        return $"{ pCat.CategoryName } > {cat.CategoryName}";
                    }
                }
                else
                {
                    return cat.CategoryName;
                }
            }
        }

        public bool GetProdCategorysExsit(string CatCode)
        {
            // Selects a constant instead of columns, so the mapped object carries no data; only
            // whether FirstOrDefault finds a row matters.
            var cat = GetList<ProdCategoryInfo>(@"SELECT 'true' AS falg
FROM   prod_category_info p
WHERE  p.catcode = @CatCode
       AND p.isdeleted = 0 ",
                new
                {
                    CatCode = CatCode
                }).FirstOrDefault();
            return cat != null;
        }

        /// <summary>
        /// Counts live categories with a non-null catcode.
        /// </summary>
        public long CountProdCategory()
        {
            // COUNT always yields one row, so FirstOrDefault returns the count, which is 0 when no
            // live category exists.
            return GetList<long>(
@"SELECT COUNT(p.catcode) AS Total
        FROM   prod_category_info p
        WHERE  p.isdeleted = 0 ",
                new { }).FirstOrDefault();
        }


        public void InsertProdCategory(ProdCategoryInfo CategoryInfo)
        {
            // The object goes to Add as given. The name and child-count checks live in
            // CheckIsSameName and CatCodeCountOver and are not called here.
            Add(CategoryInfo);
        }

        public void UpdateProdCategory(ProdCategoryInfo CategoryInfo)
        {
            Modify(CategoryInfo);
        }

        public void DeleteProdCategory(ProdCategoryInfo info)
        {
            // The flag is set on the caller's own object before saving, so the row stays in the
            // table. The isdeleted = 0 queries here stop returning it, but CatCodeCountOver still
            // sees it.
            info.IsDeleted = true;
            Modify(info);
        }

        /// <summary>
        /// Only a leaf category matches, one with no live children; the lowest OrderCount wins.
        /// </summary>
        public ProdCategoryInfo ProdCategoryInfo(string CategoryName)
        {
            // ParentCatCode and OrderCount are not selected, so they keep their default values on
            // the returned object.
            return GetList<ProdCategoryInfo>(@"SELECT   p.[ID], p.[IsDeleted], p.[AddedTime], p.[UpdatedTime], p.[CatCode], p.[CategoryName], p.[Level]
FROM     prod_category_info p
WHERE    p.[CategoryName] = @CategoryName
         AND p.isdeleted = 0  AND NOT EXISTS (SELECT 1  FROM prod_category_info M  WHERE  M.parentcatcode = p.[CatCode]  AND M.isdeleted = 0) 
ORDER BY p.[OrderCount] ASC ",
                new
                {
                    CategoryName = CategoryName,
                }).FirstOrDefault();
        }
    }
}
