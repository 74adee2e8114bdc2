using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// 产品信息服务
    /// </summary>
    public interface IProdInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Entity.ProdInfo>, Interface.ICacheService<Entity.ProdInfo>
    {
        /// <summary>
        /// 获取产品类别码和数量
        /// </summary>
        /// <returns></returns>
        IEnumerable<ProdCategoryInfo> GetCategoryCodeAndCount();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        IEnumerable<ProdInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);

        #region 产品类别
        /// <summary>
        /// 获取产品类别信息
        /// </summary>
        /// <returns></returns>
        IEnumerable<ProdCategoryInfo> GetProdCategorys();

        /// <summary>
        /// 根据id获取产品类别信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        ProdCategoryInfo GetProdCategorys(long ID);

        /// <summary>
        /// 检查类别条码是否存在
        /// </summary>
        /// <param name="CategoryName"></param>
        /// <returns></returns>
        bool CheckIsSameName(long ID, string CategoryName);

        /// <summary>
        /// 父级编码超出三级时，不允许插入子级目录
        /// </summary>
        /// <param name="parentCatCode"></param>
        /// <returns></returns>
        bool CatCodeCountOver(string parentCatCode);

        /// <summary>
        /// 根据类别等级搜索产品类别
        /// </summary>
        /// <param name="Level"></param>
        /// <returns></returns>
        IEnumerable<ProdCategoryInfo> GetProdCategorysByLevel(int Level);

        /// <summary>
        /// 根据父节点编码搜索下属类别
        /// </summary>
        /// <param name="pCatCode"></param>
        /// <returns></returns>
        IEnumerable<ProdCategoryInfo> GetParentCatCodeCategors(string pCatCode);

        /// <summary>
        /// 根据类别编码获取产品类别
        /// </summary>
        /// <param name="CatCode"></param>
        /// <returns></returns>
        ProdCategoryInfo GetProdCategorys(string CatCode);

        /// <summary>
        /// 根据产品类别名称，获取产品类别
        /// </summary>
        /// <param name="CategoryName"></param>
        /// <returns></returns>
        ProdCategoryInfo GetProdCategoryName(string CategoryName);

        /// <summary>
        /// 生成类别编码
        /// </summary>
        /// <param name="parentCatInfo"></param>
        /// <returns></returns>
        string GenerateCatCode(ProdCategoryInfo info, ProdCategoryInfo parentInfo);

        /// <summary>
        /// 插入新的产品类别
        /// </summary>
        /// <param name="CategoryInfo"></param>
        void InsertProdCategory(ProdCategoryInfo CategoryInfo);

        /// <summary>
        /// 修改产品类别
        /// </summary>
        /// <param name="CategoryInfo"></param>
        void UpdateProdCategory(ProdCategoryInfo CategoryInfo);

        #endregion

        #region 根据条件检查是否可以删除 单据相关

        /// <summary>
        /// Tells whether any bill references the product, which blocks deletion.
        /// </summary>
        bool CheckBillCoreReferenced(ProdInfo info);
        /// <summary>
        /// Returns, out of the given products, those that no bill references.
        /// </summary>
        List<ProdInfo> CheckBillCoreNoReferenced(List<ProdInfo> infos);

        /// <summary>
        /// Tells whether any contract references the product.
        /// </summary>
        bool CheckContractReferenced(ProdInfo info);

        /// <summary>
        /// Duplicate checks among products in normal state: by name, by custom number and by
        /// barcode.
        /// </summary>
        bool CheckIsSameInNormal(ProdInfo info);

        bool CheckIsSameCustomNoInNormal(ProdInfo info);

        bool CheckIsSameProBarcodeInNormal(ProdInfo info);

        /// <summary>
        /// Tells whether any out bill references the product.
        /// </summary>
        bool CheckOutWarehouseReferenced(ProdInfo info);

        #endregion

        /// <summary>
        /// 查询产品总数
        /// </summary>
        /// <returns></returns>
        long CountProdCategory();

        /// <summary>
        /// 根据编码获取类别名称
        /// </summary>
        /// <param name="CatCode"></param>
        /// <returns></returns>
        string GetCategoryFullName(string CatCode);

        /// <summary>
        /// 根据产品编炉，获取产品信息
        /// </summary>
        /// <param name="ProdNo"></param>
        /// <returns></returns>
        ProdInfo GetProdInfo(string ProdNo);

        /// <summary>
        /// 判断产品类别表里面是否已经存在该类型
        /// </summary>
        /// <param name="CatCode"></param>
        /// <returns></returns>
        bool GetProdCategorysExsit(string CatCode);

        /// <summary>
        /// 导入产品信息
        /// </summary>
        /// <param name="prodInfos">需要导入的产品信息</param>
        /// <param name="warehouseInfos">需要导入的产品对应的仓库名称(如果为null，那么产品开启仓管)</param>
        void ImportProdInfo(List<ProdInfo> prodInfos, System.Collections.Generic.IList<Quabevo.Data.Entity.Warehouse.WarehouseInfo> warehouseInfos = null);

        /// <summary>
        /// 导入产品类别
        /// </summary>
        /// <param name="prodCategorys">需要导入的产品类别</param>
        void ImportProdCategory(List<ProdCategoryInfo> CategoryInfo);

        /// <summary>
        /// Removes a product category.
        /// </summary>
        void DeleteProdCategory(ProdCategoryInfo info);

        /// <summary>
        /// 新增产品的新供应商关系，供应商的新产品的关系
        /// </summary>
        /// <param name="supplier"></param>
        /// <param name="prodInfos"></param>
        void AddRelation(Quabevo.Data.Entity.SupplierInfo supplier, IEnumerable<Quabevo.Data.Entity.ProdInfo> prodInfos);
        /// <summary>
        /// Links one product to several suppliers.
        /// </summary>
        void AddRelation(Quabevo.Data.Entity.ProdInfo _prodInfo,IList<SupplierInfo> _supplierInfo);
        /// <summary>
        /// Links the supplier to the products with these numbers (numbers of no product are passed over).
        /// </summary>
        void AddRelation(SupplierInfo supplier, IList<string> prodNos);
        /// <summary>
        /// The photos of a product.
        /// </summary>
        IList<PhotoInfoOfProd> GetPhotoInfoOfProd(string prodNo);
        /// <summary>
        /// Stores the photos a saved product carries (Photos) in place of those stored before.
        /// </summary>
        void SavePhotoInfoOfProd(ProdInfo prodInfo);
        /// <summary>
        /// Removes the link between one product and one supplier.
        /// </summary>
        void RemoveRelation(ProdInfo _prodInfo, SupplierInfo _supplierInfo);
        /// <summary>
        /// Sets the default supplier of a single product.
        /// </summary>
        void SetDefaultSupplier(ProdInfo prodInfo, SupplierInfo supplier);
        /// <summary>
        /// Sets the default supplier of several products by number. With bOverride false, products
        /// that already have a default may keep it.
        /// </summary>
        void SetDefaultSuppliers(IList<string> prodnos, SupplierInfo supplier, bool bOverride = false);

        /// <summary>
        /// Saves the price from a purchase order line back to the product.
        /// </summary>
        void SavePurchaseOrderPrice(ProdInfoOfPurchaseOrder prodInfoOfPurchaseOrder);

        void SaveWithCache(ProdInfo item);

        /// <summary>
        /// Saves on the database only: insert, update, or delete when IsDeleted is set.
        /// </summary>
        void Save(ProdInfo item);

        IEnumerable<ProdInfo> GetProdInfosFromRecycle();

        /// <summary>
        /// Deletes every product of the recycle bin.
        /// </summary>
        void ClearRecycle();

        /// <summary>
        /// True when a bill holds the product.
        /// </summary>
        bool CheckBillReferenced(ProdInfo info);

        /// <summary>
        /// Returns the product filled in with its warehouse data.
        /// </summary>
        ProdInfo GetWarehouseInfo(ProdInfo prodInfo);
        
        /// <summary>
        /// Count of products with a non-empty custom number. It may be null.
        /// </summary>
        long? CheckProdCustomNoNotEmptyCount();

        /// <summary>
        /// Maximum count, leaving demo data out.
        /// </summary>
        int GetMaxCountExcludeDemo();

        IEnumerable<ProdInfo> GetMessageCenterProdInfos();

        /// <summary>
        /// All custom numbers, used when checking and generating numbers.
        /// </summary>
        IEnumerable<string> GetAllProdCustomNos();

        /// <summary>
        /// Next index under the rule prefix. Pass prodCustomNos to use a ready list of numbers, and
        /// chkIndex to set where checking starts.
        /// </summary>
        int GetProdCustomNoIndex(string rulePrefix,List<int> prodCustomNos = null,int chkIndex = 0);

        /// <summary>
        /// Suppliers that can still be linked to the product.
        /// </summary>
        IEnumerable<SupplierInfo> GetAvailableSupplierInfos(ProdInfo prodInfo);

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="prodtobeplaced"></param>
        /// <returns></returns>
        bool ExsitPro(ProdInfoOfBill prodtobeplaced);

        /// <summary>
        /// 名称编号
        /// </summary>
        /// <param name="prodtobeplaced"></param>
        /// <returns></returns>
        bool ExsitPronNoandName(ProdInfoOfBill prodtobeplaced);
        
        /// <summary>
        /// 生成自编号
        /// </summary>
        /// <returns></returns>
        string GenerateProdCustomNo();

        /// <summary>
        /// 产品是否存在
        /// </summary>
        /// <param name="prodCustomNo">产品自编号</param>
        /// <returns></returns>
        bool IsExsit(string prodCustomNo);
        /// <summary>
        /// 产品是否存在
        /// </summary>
        /// <param name="prodCustomNo">产品自编号</param>
        /// <param name="prodName">名称</param>
        /// <returns></returns>
        bool IsExsit(string prodCustomNo, string prodName);


        /// <summary>
        /// 已封盘的产品不可删除
        /// </summary>
        /// <param name="prodCustomNo">产品自编号</param>
        /// <returns></returns>
        bool IsReferencedByEnterOutCheckWarehouse(string prodCustomNo);

        /// <summary>
        /// Returns the unit cost at queryTime, or null. calcQuantity and hasNegWarehouse are always
        /// set through out parameters.
        /// </summary>
        decimal? CalcWarehouseUnitCost(string strProdNo, DateTime queryTime, out decimal calcQuantity, out bool hasNegWarehouse);

        /// <summary>
        /// Searches suppliers online by keyword.
        /// </summary>
        Quabevo.Data.Entity.QuabevoInfo.QuabevoSupplierResult GetSuppliersOnMic(string keyWord);
    }
}
