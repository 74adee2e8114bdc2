using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// Product master data, with checks that guard against duplicates and against deleting products
    /// still in use.
    /// </summary>
    public interface IProdInfoRepository : IRespository
    {
        IEnumerable<ProdInfo> GetProdInfos();

        /// <summary>
        /// The page number and page size together pick one slice of the product list.
        /// </summary>
        IEnumerable<ProdInfo> GetProdInfosByPage(int page, int resultsPerPage);

        // If it has no bills reference, return true
        bool CheckBillCoreReferenced(ProdInfo info);

        // Returns the products that are referenced by bills
        List<ProdInfo> CheckBillCoreNoReferenced(List<ProdInfo> infos);

        // If it has no  contracts reference, return true
        bool CheckContractReferenced(ProdInfo info);

        // If the prodNO and the prodname is same with other product in non recycle, return true, else return false
        bool CheckIsSameInNormal(ProdInfo info);

        /// <summary>
        /// True when another non-recycled product already uses the same custom number.
        /// </summary>
        bool CheckIsSameCustomNoInNormal(ProdInfo info);

        /// <summary>
        /// True when another non-recycled product already uses the same barcode.
        /// </summary>
        bool CheckIsSameProBarcodeInNormal(ProdInfo info);

        ProdInfo GetProdInfo(long ID);

        // get max count in normal(non recycle)
        long? GetMaxCount();

        // get max count including recycle
        long? GetMaxCountIncludingRecycle();

        void UpdateProdInfo(ProdInfo _prodInfo);

        object AddProdInfo(ProdInfo _prodInfo);

        /// <summary>
        /// Should be checked before deleting a product that may appear on stock issue bills.
        /// </summary>
        bool CheckOutWarehouseReferenced(ProdInfo info);

        /// <summary>
        /// Writes the cached latest receipt price onto the product; a null price is accepted.
        /// </summary>
        void UpdateLatestEnterWarehousePrice(string prodNo, decimal? price);

        ProdInfo GetProdInfo(string ProdNo);

        /// <summary>
        /// Finds a product by name, description and unit together, not by its number.
        /// </summary>
        ProdInfo GetProdInfo(string prodName, string descItem, string unit);

        /* Deleting ProdInfo */
        void DeleteProdInfo(ProdInfo _prodInfo);

        /// <summary>
        /// Soft-deletes every product in the recycle bin.
        /// </summary>
        void ClearRecycle();

        /* Get warehouseInfo by prodInfo */
        ProdInfo GetWarehouseInfo(ProdInfo prodInfo);

        /// <summary>
        /// Null may come back when no count is available.
        /// </summary>
        long? CheckProdCustomNoNotEmptyCount();

        int GetMaxCountExcludeDemo();

        IEnumerable<ProdInfo> GetMessageCenterProdInfos();

        IEnumerable<string> GetAllProdCustomNos();

        /// <summary>
        /// Checks whether a product on a bill already exists in the master data.
        /// </summary>
        bool ExsitPro(ProdInfoOfBill prodtobeplaced);

        /// <summary>
        /// The same check, matched on product number and name.
        /// </summary>
        bool ExsitPronNoandName(ProdInfoOfBill prodtobeplaced);

        bool IsExsit(string prodCustomNo);

        bool IsExsit(string prodCustomNo, string prodName);

        bool IsInEnterOutCheckWarehouse(string prodCustomNo);
    }
}
