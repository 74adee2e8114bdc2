    using Quabevo.Data.Entity;
    
    namespace Quabevo.Data.Service
    {
        using System.Collections.Generic;

        /// <summary>
        /// Supplier service with cache access.
        /// </summary>
        public interface ISupplierInfoService : Interface.ICommonHandler<SupplierInfo>, Interface.ICacheService<SupplierInfo>
        {
            /// <summary>
            /// 获取供应商联系人列表
            /// </summary>
            /// <returns></returns>
            IEnumerable<SupplierInfo> GetSupplierInfosList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
            /// <summary>
            /// 判断产品和供应商是否存在引用关系 单据项
            /// </summary>
            /// <param name="prodNo">产品编炉</param>
            /// <param name="supplierNo">供应商编号</param>
            /// <returns></returns>
            bool CheckIsBillReferencedProdAndSupplier(string prodNo, string supplierNo);

            /// <summary>
            /// Checks a product and supplier pair against purchase orders and against out bills.
            /// </summary>
            bool CheckIsPurchaseOrderReferencedProdAndSupplier(string prodNo, string supplierNo);

            bool CheckIsOutWarehouseReferencedProdAndSupplier(string prodNo, string supplierNo);
            /// <summary>
            /// Duplicate checks among suppliers in normal state.
            /// </summary>
            bool CheckIsSameCustomNoInNormal(SupplierInfo info);
            bool CheckIsSameInNormal(SupplierInfo info);
            /// <summary>
            /// Tells whether any bill references the supplier, which blocks deletion.
            /// </summary>
            bool CheckBillCoreReferenced(SupplierInfo info);
            /// <summary>
            /// Returns, out of the given suppliers, those that no bill references.
            /// </summary>
            List<SupplierInfo> CheckBillCoreNoReferenced(List<SupplierInfo> infos);

            void SaveWithCache(Entity.SupplierInfo item);

            #region 功能移动
            /// <summary>
            /// With includeNone true, the list also contains the [None] entry.
            /// </summary>
            IEnumerable<ContacterInfo> GetMainContacterInfos(string strSupplierNo, bool includeNone = false);
            /// <summary>
            /// 情查询此供应商的所有可用产品（启用的未删除的）
            /// </summary>
            /// <param name="strSupplierNo"></param>
            /// <returns></returns>
            List<ProdInfo> GetAvalibleProds(string strSupplierNo);
            /// <summary>
            /// Tells whether the product is linked to any supplier.
            /// </summary>
            bool IsRalationship(string ProdNo);
            #endregion

            #region --供应商
            /// <summary>
            /// 供应商编码查询供应商信息
            /// </summary>
            /// <param name="SupplierNo"></param>
            /// <returns></returns>
            SupplierInfo GetSupplierBySupplierNo(string SupplierNo);
            #endregion

            /// <summary>
            /// Bulk import of suppliers.
            /// </summary>
            void ImportSupplierInfos(List<Quabevo.Data.Entity.SupplierInfo> SupplierInfos);

            void InsertcontacterInfo(ContacterInfo contacter);

            /// <summary>
            /// Fills the bill with default values taken from the supplier.
            /// </summary>
            void SetSuppliersDefaultValue(Entity.SupplierInfo supplierInfo, BillInfo CurrentInfo);

            /// <summary>
            /// With includeNone true, the list also contains the [None] entry.
            /// </summary>
            IEnumerable<ContacterInfo> GetContacterInfos(string supplierNo, bool includeNone = false);
            bool CheckSupplierExsit(string SupplierName);

            void Save(SupplierInfo item);
            long GetMaxCount();
            /// <summary>
            /// Marks the supplier and its contacts deleted (gone from the recycle bin too) and clears
            /// its attachment folder.
            /// </summary>
            void DeleteSuppliernfo(SupplierInfo _currentInfo);
            IEnumerable<SupplierInfo> GetSupplierInfosFromRecycle();
            void ClearRecycle();

            IEnumerable<SupplierGroupInfo> GetSupplierGroupInfos();
            SupplierGroupInfo GetSupplierGroupInfoByCode(string GroupCode);
            SupplierGroupInfo GetSupplierGroupInfosByName(string GroupName);
            /// <summary>
            /// Builds the next group code in the given format, e.g. "D6".
            /// </summary>
            string GenerateGroupCode(string format);
            object AddSupplierGroupInfos(SupplierGroupInfo SupplierGroup);
            void UpdateSupplierGroupInfos(SupplierGroupInfo SupplierGroup);

            /// <summary>
            /// The main contacts of the supplier with this Id; includeNone adds the [None] entry.
            /// </summary>
            IEnumerable<ContacterInfo> getMainContacterInfos(long supplierId, bool includeNone = false);
            IList<KeyValuePair<int, SupplierInfo>> GetLastSupplierInfosList();
        }
    }
