using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{

    public interface IProdCategoryInfoRepository
    {
        /// <summary>
        /// 读取带商品数量的类别商品
        /// </summary>
        /// <returns>类别商品</returns>
        IEnumerable<ProdCategoryInfo> GetCategoryCodeAndCount();

        /// <summary>
        /// 读取类商品名字
        /// </summary>
        /// <returns>商品列表</returns>
        IEnumerable<ProdCategoryInfo> GetProdCategorys();

        /// <summary>
        /// 读取类商品名字
        /// </summary>
        /// <returns>商品列表</returns>
        IEnumerable<ProdCategoryInfo> GetCategorys();

        ProdCategoryInfo GetProdCategorys(long ID);
        /// <summary>
        /// True when a different live category already uses this name.
        /// </summary>
        bool CheckIsSameName(long ID, string CategoryName);

        /// <param name="parentCatCode">父类别</param>
        bool CatCodeCountOver(string parentCatCode);

        /// <summary>
        /// 读取指定等级的数据
        /// </summary>
        /// <param name="Level">等级</param>
        /// <returns>读取指定等级的数据</returns>
        IEnumerable<ProdCategoryInfo> GetProdCategorysByLevel(int Level);

        /// <summary>
        /// 读取父类别列表
        /// </summary>
        /// <param name="pCatCode">父类别</param>
        /// <returns>父类别列表</returns>
        IEnumerable<ProdCategoryInfo> GetParentCatCodeCategors(string pCatCode);

        /// <summary>
        /// 读取指定类别
        /// </summary>
        /// <param name="CatCode">类别编码</param>
        /// <returns>类别</returns>
        ProdCategoryInfo GetProdCategorys(string CatCode);

        /// <summary>
        /// 插入类别
        /// </summary>
        /// <param name="CategoryInfo">类别商品</param>
        void InsertProdCategory(ProdCategoryInfo CategoryInfo);

        /// <summary>
        /// 更新类别
        /// </summary>
        /// <param name="CategoryInfo">类别</param>
        void UpdateProdCategory(ProdCategoryInfo CategoryInfo);

        /// <summary>
        /// 统计商品数据数量
        /// </summary>
        /// <returns>商品类别数量</returns>
        long CountProdCategory();

        /// <summary>
        /// 计算商品类别全名
        /// </summary>
        /// <param name="CatCode">类别编码</param>
        /// <returns>商品类别全名</returns>
        string GetCategoryFullName(string CatCode);

        /// <summary>
        /// 读取商品类别是否存在
        /// </summary>
        /// <param name="CatCode">类别编码</param>
        /// <returns>是否存在</returns>
        bool GetProdCategorysExsit(string CatCode);

        /// <summary>
        /// 删除商品类别
        /// </summary>
        /// <param name="info">类别商品</param>
        void DeleteProdCategory(ProdCategoryInfo info);

        /// <summary>
        /// 商品类别byname
        /// </summary>
        /// <param name="CategoryName">类别名称</param>
        /// <returns>类别商品</returns>
        ProdCategoryInfo ProdCategoryInfo(string CategoryName);
    }
}
