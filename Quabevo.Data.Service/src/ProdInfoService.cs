/*
 * Serves product and product-category data from repositories and keeps in-memory caches
 * (Cache<ProdInfo>, Cache<SupplierInfo> and the cached enter and out warehouse bills) in step with
 * writes to the database. Database writes run inside a UnitOfWork that is completed after the
 * repository calls return. Save and SaveWithCache pick insert, update or delete from Id and
 * IsDeleted. A product's suppliers are kept as a comma-joined SupplierNos string and are mirrored
 * in each supplier's AvailableProds list. Category codes are three two-digit segments. The stock
 * unit cost is a moving weighted average, replayed over the cached bills up to a query time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.AOP;
using System.Text.RegularExpressions;

namespace Quabevo.Data.Service
{
    [AOPClass]
    public class ProdInfoService : IProdInfoService, ICommonHandler<ProdInfo>, ICacheService<ProdInfo>
    {
        #region Construct

        /// <summary>
        /// The constructor fills these fields, and code that holds the instance can read or
        /// reassign them because they are public and not readonly.
        /// </summary>
        public IProdInfoRepository prodInfoRepository;
        public IProdCategoryInfoRepository prodCategoryInfoRepository;
        public IWarehouseInfoService warehouseInfoService;
        public IPhotoInfoOfProdRepository photoInfoOfProdRepository;


        /// <summary>
        /// Each dependency is stored as given, with no null check.
        /// </summary>
        public ProdInfoService(IProdInfoRepository _prodInfoRepository, IProdCategoryInfoRepository _prodCategoryInfoRepository, IWarehouseInfoService _warehouseInfoService, IPhotoInfoOfProdRepository _photoInfoOfProdRepository)
        {
            prodInfoRepository = _prodInfoRepository;
            prodCategoryInfoRepository = _prodCategoryInfoRepository;
            warehouseInfoService = _warehouseInfoService;
            photoInfoOfProdRepository = _photoInfoOfProdRepository;
        }

        #endregion

        #region ProdInfo

        /// <summary>
        /// With ispage false, every product comes from GetProdInfos and page and resultsPerPage
        /// play no part. With ispage true, only the page number is taken from the caller.
        /// </summary>
        public IEnumerable<ProdInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            if (ispage)
            {
                // The resultsPerPage argument is overwritten by ProductFirstLoadCount from the
                // loaded settings. For example, GetViewList(true, 2, 50) asks the repository for
                // page 2 at the configured size, not at 50.
                resultsPerPage = Core.ViewModelComponent.Special.AppSetting.LoadData().ProductFirstLoadCount;
                return prodInfoRepository.GetProdInfosByPage(page, resultsPerPage);
            }
            else
            {
                return prodInfoRepository.GetProdInfos();
            }
        }
        #endregion
        #region 类型
        /// <summary>
        /// The category members down to DeleteProdCategory pass their arguments straight to the
        /// category repository. GetProdCategorys is the only one that adds logic.
        /// </summary>
        public long CountProdCategory()
        {
            return this.prodCategoryInfoRepository.CountProdCategory();
        }
        public bool GetProdCategorysExsit(string CatCode)
        {
            return this.prodCategoryInfoRepository.GetProdCategorysExsit(CatCode);
        }
        public string GetCategoryFullName(string CatCode)
        {
            return prodCategoryInfoRepository.GetCategoryFullName(CatCode);
        }

        public IEnumerable<ProdCategoryInfo> GetCategoryCodeAndCount()
        {
            return this.prodCategoryInfoRepository.GetCategoryCodeAndCount();
        }

        /// <summary>
        /// Expects the category list to include the one coded "other". A soft-deleted "other" is
        /// restored before the list is returned, so callers always see that category.
        /// </summary>
        public IEnumerable<ProdCategoryInfo> GetProdCategorys()
        {
            var categoryInfos = this.prodCategoryInfoRepository.GetProdCategorys();
            var other = categoryInfos.FirstOrDefault(x => x.CatCode == "other");
            if (other.IsDeleted)
            {
                other.IsDeleted = false;
                this.UpdateProdCategory(other);
                // The list is read again after the update, so the result reflects the stored rows
                // rather than the objects from the first query.
                return this.prodCategoryInfoRepository.GetProdCategorys();
            }
            else
                return categoryInfos;
        }

        /// <summary>
        /// Finds the lowest free two-digit number for the segment that matches the level and builds
        /// a six-character code from it. Level 0 or 1 fills the first segment, level 2 the middle
        /// one under the parent's first two characters, and level 3 the last one under the parent's
        /// first four characters.
        /// </summary>
        public string GenerateCatCode(ProdCategoryInfo info, ProdCategoryInfo parentInfo)
        {
            IList<string> currCatCodes;
            Int32 tempIndex = 1;
            // Top-level numbering starts at 02, so this level never issues 01. The lower levels
            // start at 1 through tempIndex.
            int FtempIndex = 2;
            switch (info.Level)
            {
                case 0:
                case 1:
                    // Every level-1 category takes part here, whatever its parent, and only the
                    // first two characters of each code are compared. With codes 020000 and 030000
                    // in use, the loop tries 02 and 03, stops at 04 and returns "040000".
                    currCatCodes = prodCategoryInfoRepository.GetProdCategorysByLevel(1).ToList().Where(tr => tr.CatCode != null).Select(x => x.CatCode.Substring(0, 2)).ToList();
                    while (true)
                    {
                        // D2 pads to two digits. A candidate of 100 has three characters, matches
                        // no entry, and produces a seven-character code.
                        if (!currCatCodes.Any(x => x == FtempIndex.ToString("D2")))
                        {
                            break;
                        }

                        FtempIndex++;
                    }
                    return string.Format("{0}0000", (FtempIndex).ToString("D2"));
                case 2:
                    // The codes compared are the ones the repository returns for the parent's
                    // code, cut to the middle segment. For parent 030000 with children 030100 and
                    // 030200, the result is "030300".
                    currCatCodes = prodCategoryInfoRepository.GetParentCatCodeCategors(parentInfo.CatCode).ToList().
                        Where(tr => tr.CatCode != null).Select(x => x.CatCode.Substring(2, 2)).ToList();
                    while (true)
                    {
                        if (!currCatCodes.Any(x => x == tempIndex.ToString("D2")))
                        {
                            break;
                        }
                        tempIndex++;
                    }
                    // Only the parent's first segment is kept, and the third segment is set to
                    // "00".
                    return string.Format("{0}{1}00", parentInfo.CatCode.Substring(0, 2), tempIndex.ToString("D2"));
                case 3:
                    // Here the last segment is compared. For parent 030200 with child 030201,
                    // tempIndex skips 01 and the result is "030202".
                    currCatCodes = prodCategoryInfoRepository.GetParentCatCodeCategors(parentInfo.CatCode).ToList().
                        Where(tr => tr.CatCode != null).Select(x => x.CatCode.Substring(4, 2)).ToList();
                    while (true)
                    {
                        if (!currCatCodes.Any(x => x == tempIndex.ToString("D2")))
                        {
                            break;
                        }
                        tempIndex++;
                    }
                    return string.Format("{0}{1}", parentInfo.CatCode.Substring(0, 4), tempIndex.ToString("D2"));
                default:
                    // Any level other than 0 to 3 ends here.
                    throw new NullReferenceException("CatCode");
            }
        }

        public ProdCategoryInfo GetProdCategorys(Int64 ID)
        {
            return this.prodCategoryInfoRepository.GetProdCategorys(ID);
        }

        public bool CheckIsSameName(Int64 ID, String CategoryName)
        {
            return this.prodCategoryInfoRepository.CheckIsSameName(ID, CategoryName);
        }

        public bool CatCodeCountOver(String parentCatCode)
        {
            return this.prodCategoryInfoRepository.CatCodeCountOver(parentCatCode);
        }

        public IEnumerable<ProdCategoryInfo> GetProdCategorysByLevel(int Level)
        {
            return this.prodCategoryInfoRepository.GetProdCategorysByLevel(Level);
        }
        public IEnumerable<ProdCategoryInfo> GetParentCatCodeCategors(string pCatCode)
        {
            return prodCategoryInfoRepository.GetParentCatCodeCategors(pCatCode);
        }

        /// <summary>
        /// This overload finds a category by its code, while the one above finds it by its numeric
        /// ID.
        /// </summary>
        public ProdCategoryInfo GetProdCategorys(string CatCode)
        {
            return prodCategoryInfoRepository.GetProdCategorys(CatCode);
        }

        public void InsertProdCategory(ProdCategoryInfo CategoryInfo)
        {
            this.prodCategoryInfoRepository.InsertProdCategory(CategoryInfo);
        }

        public void UpdateProdCategory(ProdCategoryInfo CategoryInfo)
        {
            this.prodCategoryInfoRepository.UpdateProdCategory(CategoryInfo);
        }

        public void DeleteProdCategory(ProdCategoryInfo info)
        {
            this.prodCategoryInfoRepository.DeleteProdCategory(info);
        }
        #endregion

        #region 导入

        /// <summary>
        /// Every category in the list is inserted inside one unit of work.
        /// </summary>
        public void ImportProdCategory(List<ProdCategoryInfo> categoryInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var categoryInfo_o in categoryInfo)
                {
                    this.InsertProdCategory(categoryInfo_o);
                }
                // Completion is reached only after every insert has returned. An exception from
                // any insert skips it, and the using block disposes the unit.
                unitOfWork.Complete();
            }
        }
        #endregion
        #region ProdInfo

        public ProdInfo GetProdInfo(string ProdNo)
        {
            return this.prodInfoRepository.GetProdInfo(ProdNo);
        }

        public bool CheckIsSameInNormal(ProdInfo info)
        {
            return this.prodInfoRepository.CheckIsSameInNormal(info);
        }

        public bool CheckIsSameCustomNoInNormal(ProdInfo info)
        {
            return this.prodInfoRepository.CheckIsSameCustomNoInNormal(info);
        }

        public bool CheckIsSameProBarcodeInNormal(ProdInfo info)
        {
            return this.prodInfoRepository.CheckIsSameProBarcodeInNormal(info);
        }

        /// <summary>
        /// Fills the derived fields and adds the row without opening a unit of work of its own.
        /// InsertProdInfo and ImportProdInfo supply the surrounding unit.
        /// </summary>
        private void InsertProd(ProdInfo _prodInfo)
        {
            // AddedTime and UpdatedTime come from two separate reads of DateTime.Now, so they can
            // differ by a few ticks.
            _prodInfo.AddedTime = DateTime.Now;
            _prodInfo.UpdatedTime = DateTime.Now;
            _prodInfo.FK_CAT_CODE = _prodInfo.CatCode;
            if (_prodInfo.DescItem == null)
                _prodInfo.DescItem = "";
            this.prodInfoRepository.AddProdInfo(_prodInfo);
        }

        /// <summary>
        /// Works like InsertProd, but AddedTime keeps its stored value and only UpdatedTime is
        /// refreshed.
        /// </summary>
        private void UpdateProd(ProdInfo _prodInfo)
        {
            _prodInfo.UpdatedTime = DateTime.Now;
            _prodInfo.FK_CAT_CODE = _prodInfo.CatCode;
            if (_prodInfo.DescItem == null)
                _prodInfo.DescItem = "";
            this.prodInfoRepository.UpdateProdInfo(_prodInfo);
        }
        /// <summary>
        /// Used by the single-item save paths, each of which gets its own unit of work.
        /// ImportProdInfo calls InsertProd and UpdateProd directly so that a whole batch shares one
        /// unit.
        /// </summary>
        private void InsertProdInfo(ProdInfo _prodInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                InsertProd(_prodInfo);
                unitOfWork.Complete();
            }
        }

        private void UpdateProdInfo(ProdInfo _prodInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                UpdateProd(_prodInfo);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Deletes the row in its own unit of work and then unlinks the product from every cached
        /// supplier that lists it. The unlinking runs after the database delete is completed.
        /// </summary>
        private void DeleteProdInfo(ProdInfo _prodInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                this.prodInfoRepository.DeleteProdInfo(_prodInfo);
                unitOfWork.Complete();
            }
            // If the supplier cache returns null, no relation is cleaned up.
            var suppliers = Cache<SupplierInfo>.GetAll();
            if (suppliers != null)
            {
                // The matches are copied to a list before the loop, because the loop body edits
                // each supplier's AvailableProds, which the filter reads.
                var filterSuppliers = suppliers.Where(x => x.AvailableProds.Exists(y => y.ProdNo == _prodInfo.ProdNo)).ToList();

                foreach (var supplier in filterSuppliers)
                {
                    // RemoveRelation saves the product through SaveWithCache. While the product
                    // has IsDeleted set, that save routes back into this method.
                    RemoveRelation(_prodInfo, supplier);
                }
            }
        }

        /// <summary>
        /// The same dispatch as SaveWithCache, on the database only; callers keep their own lists
        /// in step. A null item is ignored.
        /// </summary>
        public void Save(ProdInfo item)
        {
            if (item == null)
            {
                return;
            }
            // An Id above zero marks a stored row. An Id of zero or below is inserted as new.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.DeleteProdInfo(item);
                }
                else
                {
                    this.UpdateProdInfo(item);
                }
            }
            else
            {
                this.InsertProdInfo(item);
            }
        }

        #region 回收站
        /// <summary>
        /// Products in the recycle bin carry Status.Recycle and are not deleted.
        /// </summary>
        public IEnumerable<ProdInfo> GetProdInfosFromRecycle()
        {
            return this.prodInfoRepository.GetListByCondition<ProdInfo>("Status", (int)Status.Recycle, true);
        }

        /// <summary>
        /// The repository clears the recycle bin inside a unit of work that is completed
        /// afterwards.
        /// </summary>
        public void ClearRecycle()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                this.prodInfoRepository.ClearRecycle();
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// True when a bill holds the product, as CheckBillCoreReferenced tells.
        /// </summary>
        public bool CheckBillReferenced(ProdInfo info)
        {
            return CheckBillCoreReferenced(info);
        }
        #endregion

        #region 用来做复用优化
        /// <summary>
        /// Writes to the database first and changes Cache&lt;ProdInfo&gt; only after that write
        /// returns. An exception from the database step therefore leaves the cache unchanged.
        /// </summary>
        public void SaveWithCache(ProdInfo item)
        {
            if (item == null)
            {
                return;
            }
            // A Unit of exactly "无" is stored and cached as an empty string. Any other value, null
            // included, is kept as it is.
            item.Unit = item.Unit == "无" ? "" : item.Unit;
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.DeleteProdInfo(item);
                    // The delete path runs first, including its supplier cleanup, and only then is
                    // the item taken out of the product cache.
                    Cache<ProdInfo>.Remove(item);
                }
                else
                {
                    this.UpdateProdInfo(item);
                    Cache<ProdInfo>.Update(item);
                }
            }
            else
            {
                this.InsertProdInfo(item);
                Cache<ProdInfo>.Add(item);
            }
        }
        #endregion

        #region 商品导入
        /// <summary>
        /// 商品导入至数据库
        /// </summary>
        /// <param name="prodInfos">商品类型</param>
        public void ImportProdInfo(List<ProdInfo> prodInfos, IList<WarehouseInfo> warehouseInfos = null)
        {
            // Products and warehouse records are written inside a single unit of work that is
            // completed once at the end. Nothing is written to Cache<ProdInfo> here.
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in prodInfos)
                {
                    // Only an Id of exactly 0 counts as new here, so a negative Id goes to update.
                    // Save, by contrast, inserts any Id below 1.
                    if (item.Id == 0)
                    {
                        this.InsertProd(item);
                    }
                    else
                    {
                        this.UpdateProd(item);
                    }

                }
                // Warehouse records are optional. When present, they are saved through the
                // warehouse service before the unit is completed.
                if (warehouseInfos != null)
                {
                    foreach (var warehouseInfo in warehouseInfos)
                    {
                        this.warehouseInfoService.Save(warehouseInfo);
                    }

                }
                unitOfWork.Complete();
            }
        }

        #endregion

        /// <summary>
        /// A null maximum count from the repository becomes 0 before the result is cast to Int32.
        /// </summary>
        public Int32 GetRowCount(Boolean IsincludeDeleted = false)
        {
            return (Int32)this.prodInfoRepository.GetMaxCount().GetValueOrDefault();
        }

        /// <summary>
        /// Loads the stored copy of an item, by Id when it has one and by ProdNo otherwise. The
        /// related data is attached unless IsRelatedDataInclude is false.
        /// </summary>
        public ProdInfo GetMirror(ProdInfo item, Boolean IsRelatedDataInclude = true)
        {
            ProdInfo returnEntity = new ProdInfo();
            if (item.Id > 0)
            {
                // When no row matches, FirstOrDefault yields null, and GetRelativeEntity then
                // returns null as well.
                returnEntity = this.GetListByCondition("Id", item.Id).FirstOrDefault();
            }
            else
            {
                returnEntity = this.GetListByCondition("ProdNo", item.ProdNo).FirstOrDefault();
            }
            if (!IsRelatedDataInclude)
                return returnEntity;
            return this.GetRelativeEntity(returnEntity);
        }

        /// <summary>
        /// Fills in the repository defaults of isEqual false and removeDelete true for this class's
        /// lookups.
        /// </summary>
        private IEnumerable<ProdInfo> GetListByCondition(string columnName, object value, bool isEqual = false, bool removeDelete = true)
        {
            return this.prodInfoRepository.GetListByCondition<ProdInfo>(columnName, value, isEqual, removeDelete);
        }

        /// <summary>
        /// Attaches the category object (found by FK_CAT_CODE), the full category name (found by
        /// CatCode), the photos (found by Id) and the warehouse data. A null entity is returned as
        /// null.
        /// </summary>
        public ProdInfo GetRelativeEntity(ProdInfo Entity)
        {
            if (Entity == null)
            {
                return null;
            }
            // The category object and the name are looked up by two different fields. InsertProd
            // and UpdateProd copy CatCode into FK_CAT_CODE, so both fields normally hold the same
            // code.
            Entity.CategoryInfo = this.GetProdCategorys(Entity.FK_CAT_CODE);
            Entity.CategoryName = this.GetCategoryFullName(Entity.CatCode);
            Entity.Photos = this.photoInfoOfProdRepository.GetAttachmentInfo((int)Entity.Id);
            // The object that GetWarehouseInfo returns becomes the result, so callers should use
            // the return value rather than the instance they passed in.
            Entity = GetWarehouseInfo(Entity);
            return Entity;
        }
        #endregion
        #region 仓库

        public ProdInfo GetWarehouseInfo(ProdInfo prodInfo)
        {
            return this.prodInfoRepository.GetWarehouseInfo(prodInfo);
        }

        #endregion

        #region 供应商

        /// <summary>
        /// Returns, as a new list, every cached supplier whose number is found in the product's
        /// Supplier_Nos.
        /// </summary>
        public IEnumerable<SupplierInfo> GetAvailableSupplierInfos(ProdInfo prodInfo)
        {
            var suppliers = Cache<SupplierInfo>.GetAll();
            return suppliers.Where(x => prodInfo.Supplier_Nos.Contains(x.SupplierNo)).ToList();
        }

        /// <summary>
        /// Links one supplier to many products. Each product gets the supplier number in
        /// SupplierNos and is saved through SaveWithCache. Its copy in the product cache receives
        /// the same string, and the supplier's AvailableProds gains the product. A null supplier,
        /// or one with an empty number, does nothing.
        /// </summary>
        public void AddRelation(SupplierInfo supplier, IEnumerable<ProdInfo> prodInfos)
        {
            if (supplier == null || supplier.SupplierNo.IsNullOrEmpty())
            {
                return;
            }
            var prodInfos_o = Cache<ProdInfo>.GetAll();
            foreach (var prodInfo in prodInfos)
            {
                if (prodInfo == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(prodInfo.SupplierNos))
                {
                    // The comma-joined list is split so only an exact supplier number counts as present.
                    if (!prodInfo.SupplierNos.Split(',').Contains(supplier.SupplierNo))
                    {
                        // For example, "S1,S2" with supplier S3 becomes "S1,S2,S3". If the number
                        // is already there, the string is left alone, but the product is still
                        // saved below.
                        prodInfo.SupplierNos = prodInfo.SupplierNos + "," + supplier.SupplierNo;
                    }
                }
                else
                {
                    prodInfo.SupplierNos = supplier.SupplierNo;
                }
                this.SaveWithCache(prodInfo);
                // The cache snapshot is taken once before the loop, and the cached copy is matched
                // by ProdNo and given the same SupplierNos string.
                var clientInfoOfcache = prodInfos_o.FirstOrDefault(tr => tr.ProdNo == prodInfo.ProdNo);
                if (clientInfoOfcache != null)
                {
                    clientInfoOfcache.SupplierNos = prodInfo.SupplierNos;
                }
                // The membership test compares Id, so an object for the same product is not added
                // a second time.
                if (supplier.AvailableProds.All(x => x.Id != prodInfo.Id))
                {
                    supplier.AvailableProds.Add(prodInfo);
                }
            }
        }

        /// <summary>
        /// Each number is resolved with GetProdInfo, and numbers with no stored product are dropped
        /// before linking.
        /// </summary>
        public void AddRelation(SupplierInfo supplier, IList<string> prodNos)
        {
            AddRelation(supplier, prodNos.Select(GetProdInfo).Where(x => x != null).ToList());
        }

        /// <summary>
        /// A photo row keeps its product's Id (FK_RELATION_ID is an integer), so the product is found by its number first.
        /// </summary>
        public IList<PhotoInfoOfProd> GetPhotoInfoOfProd(string prodNo)
        {
            var prodInfo = prodNo == null ? null : this.GetProdInfo(prodNo);
            if (prodInfo == null)
            {
                return new List<PhotoInfoOfProd>();
            }
            return this.photoInfoOfProdRepository.GetAttachmentInfo((int)prodInfo.Id);
        }

        /// <summary>
        /// Replaces the stored photos of a saved product by its Photos (the old rows are deleted softly).
        /// </summary>
        public void SavePhotoInfoOfProd(ProdInfo prodInfo)
        {
            // The old photo rows are removed before the new ones are added, and both steps share
            // one unit of work that is completed once.
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var old in this.photoInfoOfProdRepository.GetAttachmentInfo((int)prodInfo.Id))
                {
                    this.photoInfoOfProdRepository.DeleteAttachmentInfo(old);
                }
                // Photos must not be null. Each photo is tied to the product through its Id, cast
                // to int.
                foreach (var photo in prodInfo.Photos)
                {
                    photo.RELATIONID = (int)prodInfo.Id;
                    // An AddedTime that was already set is kept, so re-saved photos keep their
                    // first timestamp. An unset one gets the current time.
                    if (photo.AddedTime == default(DateTime))
                    {
                        photo.AddedTime = DateTime.Now;
                    }
                    photo.UpdatedTime = DateTime.Now;
                    this.photoInfoOfProdRepository.InsertAttachmentInfo(photo);
                }
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Links one product to many suppliers with the same steps as the overload above. Suppliers
        /// with IsOnMic set are passed over, and the product is saved once for every supplier it is
        /// linked to.
        /// </summary>
        public void AddRelation(ProdInfo prodInfo, IList<SupplierInfo> _supplierInfo)
        {
            if (prodInfo == null)
            {
                return;
            }
            var prodInfos_o = Cache<ProdInfo>.GetAll();
            foreach (var supplier in _supplierInfo)
            {
                // Only suppliers whose IsOnMic is false are linked.
                if (!supplier.IsOnMic)
                {
                    if (!string.IsNullOrEmpty(prodInfo.SupplierNos))
                    {
                        if (!prodInfo.SupplierNos.Split(',').Contains(supplier.SupplierNo))
                        {
                            prodInfo.SupplierNos = prodInfo.SupplierNos + "," + supplier.SupplierNo;
                        }
                    }
                    else
                    {
                        prodInfo.SupplierNos = supplier.SupplierNo;
                    }
                    this.SaveWithCache(prodInfo);
                    var clientInfoOfcache = prodInfos_o.FirstOrDefault(tr => tr.ProdNo == prodInfo.ProdNo);
                    if (clientInfoOfcache != null)
                    {
                        clientInfoOfcache.SupplierNos = prodInfo.SupplierNos;
                    }
                    if (supplier.AvailableProds.All(x => x.Id != prodInfo.Id))
                    {
                        supplier.AvailableProds.Add(prodInfo);
                    }
                }
            }

        }

        /// <summary>
        /// Expects a non-null SupplierNos. A supplier whose number is not in the list causes no
        /// change and no save.
        /// </summary>
        public void RemoveRelation(ProdInfo _prodInfo, SupplierInfo _supplierInfo)
        {
            if (_prodInfo.SupplierNos.Split(',').Contains(_supplierInfo.SupplierNo))
            {
                // Only whole entries equal to the supplier number are removed. The following steps
                // fold any doubled comma and trim a comma left at either end. Example: "S1,S2,S3"
                // with S2 removed becomes "S1,S3".
                _prodInfo.SupplierNos = string.Join(",", _prodInfo.SupplierNos.Split(',').Where(x => x != _supplierInfo.SupplierNo));
                _prodInfo.SupplierNos = _prodInfo.SupplierNos.Replace(",,", ",");
                _prodInfo.SupplierNos = _prodInfo.SupplierNos.TrimStart(',').TrimEnd(',');
                this.SaveWithCache(_prodInfo);
                // If the product cache returns null, the method stops here, and the supplier's
                // AvailableProds keeps the product.
                var prodInfos_o = Cache<ProdInfo>.GetAll();
                if (prodInfos_o == null)
                {

                    return;

                }
                var clientInfoOfcache = prodInfos_o.FirstOrDefault(x => x.ProdNo == _prodInfo.ProdNo);
                if (clientInfoOfcache != null)
                {
                    clientInfoOfcache.SupplierNos = _prodInfo.SupplierNos;
                }
                // The entry is matched by Id. If nothing matches, null is passed to Remove and the
                // list stays the same.
                _supplierInfo.AvailableProds.Remove(_supplierInfo.AvailableProds.FirstOrDefault(x => x.Id == _prodInfo.Id));

            }
        }

        #endregion
        #region 商品单价

        /// <summary>
        /// Writes the product directly through the repository, with no unit of work, no UpdatedTime
        /// stamp and no cache update of the kind SaveWithCache performs.
        /// </summary>
        public void SetDefaultSupplier(ProdInfo prodInfo, SupplierInfo supplier)
        {
            prodInfoRepository.UpdateProdInfo(prodInfo);
        }

        /// <summary>
        /// The default supplier of a product is the first number in its SupplierNos. A product
        /// without suppliers gets this one; with bOverride the supplier is moved or put first,
        /// otherwise it is only added at the end when missing, so an existing default stays.
        /// </summary>
        public void SetDefaultSuppliers(IList<string> prodnos, SupplierInfo supplier, bool bOverride = false)
        {
            // A null product list or supplier, or an empty supplier number, changes nothing.
            if (prodnos == null || supplier == null || string.IsNullOrEmpty(supplier.SupplierNo))
            {
                return;
            }
            // Duplicate numbers are processed once, and numbers with no stored product are
            // skipped.
            foreach (var prodInfo in prodnos.Distinct().Select(GetProdInfo).Where(x => x != null))
            {
                // A null SupplierNos counts as empty, and empty entries are dropped, so "S1,,S2"
                // is read as two suppliers.
                var supplierNos = (prodInfo.SupplierNos ?? "").Split(',').Where(x => x != "").ToList();
                if (supplierNos.FirstOrDefault() == supplier.SupplierNo || (!bOverride && supplierNos.Contains(supplier.SupplierNo)))
                {
                    continue;
                }
                supplierNos.Remove(supplier.SupplierNo);
                // With bOverride set, "S1,S2,S3" and supplier S3 become "S3,S1,S2". Without it,
                // "S1" and supplier S4 become "S1,S4". An empty list gives "S4" either way.
                supplierNos.Insert(bOverride ? 0 : supplierNos.Count, supplier.SupplierNo);
                prodInfo.SupplierNos = string.Join(",", supplierNos);
                SetDefaultSupplier(prodInfo, supplier);
            }
        }


        /// <summary>
        /// The unit price of the order line becomes the product's purchase price; a line without
        /// price or without a stored product changes nothing.
        /// </summary>
        public void SavePurchaseOrderPrice(ProdInfoOfPurchaseOrder prodInfoOfPurchaseOrder)
        {
            if (prodInfoOfPurchaseOrder == null || !prodInfoOfPurchaseOrder.UnitPrice.HasValue)
            {
                return;
            }
            var prodInfo = GetProdInfo(prodInfoOfPurchaseOrder.ProdNo);
            if (prodInfo == null)
            {
                return;
            }
            prodInfo.OrderPrice = prodInfoOfPurchaseOrder.UnitPrice;
            // Saved in its own unit of work through UpdateProd, so UpdatedTime is refreshed but
            // Cache<ProdInfo> is left as it was.
            UpdateProdInfo(prodInfo);
        }

        #endregion

        #region 仓库相关

        public void SaveLatestOutWareDate(ProdInfoOfOutWarehouse prodInfoOfOutWarehouse, DateTime? outDate)
        {

        }

        public void SaveLatestInWareDate(ProdInfoOfEnterWarehouse prodInfoOfEnterWarehouse, DateTime? enterDate)
        {

        }

        #endregion
        #region Others

        public ProdCategoryInfo GetProdCategoryName(string CategoryName)
        {
            return prodCategoryInfoRepository.ProdCategoryInfo(CategoryName);
        }

        public Int64? CheckProdCustomNoNotEmptyCount()
        {
            return prodInfoRepository.CheckProdCustomNoNotEmptyCount();
        }

        public Int32 GetMaxCountExcludeDemo()
        {

            return prodInfoRepository.GetMaxCountExcludeDemo();


        }
        public IEnumerable<ProdInfo> GetMessageCenterProdInfos()
        {
            return prodInfoRepository.GetMessageCenterProdInfos();
        }
        public IEnumerable<String> GetAllProdCustomNos()
        {
            return prodInfoRepository.GetAllProdCustomNos();
        }

        /// <summary>
        /// Returns the lowest positive number not yet used after the prefix and also inserts it
        /// into the list. A caller that passes the same list again therefore gets the next free
        /// number on each call. A list supplied by the caller must be sorted, distinct and positive
        /// for the gap test to hold.
        /// </summary>
        public int GetProdCustomNoIndex(string rulePrefix, List<int> prodCustomNos = null, int chkIndex = 0)
        {
            // A null or empty prefix falls back to "WP".
            if (string.IsNullOrEmpty(rulePrefix))
            {
                rulePrefix = "WP";
            }
            if (prodCustomNos == null)
            {
                // Only exact matches of prefix plus five digits are read. An all-zero suffix parses
                // as 0 and is left out, since only positive numbers are used.
                prodCustomNos = this.GetAllProdCustomNos().Where(x => Regex.IsMatch(x, string.Format("^{0}\\d{1}$", rulePrefix, "{5}"))).
                    Select(x => int.Parse(x.Replace(rulePrefix, ""))).Where(x => x > 0).Distinct().OrderBy(x => x).ToList();
            }
            var index = 0;
            // Starts at chkIndex, so entries before it are assumed to match their positions. The
            // first position i that does not hold i + 1 is the gap. For example, [1,2,4,5] stops
            // at i = 2 and gives 3.
            for (var i = chkIndex; i < prodCustomNos.Count; i++)
            {
                if (prodCustomNos[i] != i + 1)
                {
                    index = i + 1;
                    break;
                }
            }
            // If no gap is found, the number after the last one is used. [1,2,3] gives 4, and an
            // empty list gives 1.
            if (index == 0)
            {
                if (prodCustomNos.Count > 0)
                {
                    index = prodCustomNos.Count + 1;
                }
                else
                {
                    index = 1;
                }
            }
            // Inserting at index - 1 keeps the list sorted, so [1,2,4,5] becomes [1,2,3,4,5] and a
            // second call returns 6.
            prodCustomNos.Insert(index - 1, index);
            return index;
        }

        /// <summary>
        /// 检测是否存在该商品
        /// </summary>
        /// <param name="prodtobeplaced"></param>
        /// <returns></returns>
        public Boolean ExsitPro(ProdInfoOfBill prodtobeplaced)
        {
            return prodInfoRepository.ExsitPro(prodtobeplaced);
        }

        /// <summary>
        /// 检测是否存在该商品（货号+商品名称）
        /// </summary>
        /// <param name="prodtobeplaced"></param>
        /// <returns></returns>
        public Boolean ExsitPronNoandName(ProdInfoOfBill prodtobeplaced)
        {
            return prodInfoRepository.ExsitPronNoandName(prodtobeplaced);
        }

        /// <summary>
        /// Reads the stored custom numbers each time it is called and formats the first free one
        /// with five-digit zero padding. For example, index 3 gives "WP00003".
        /// </summary>
        public string GenerateProdCustomNo()
        {
            int index = GetProdCustomNoIndex("WP");
            return string.Format("WP{0}", index.ToString("D5"));
        }

        #endregion

        public bool IsExsit(string prodCustomNo)
        {
            return prodInfoRepository.IsExsit(prodCustomNo);
        }

        public bool IsExsit(string prodCustomNo, string prodName)
        {
            return prodInfoRepository.IsExsit(prodCustomNo, prodName);
        }

        /// <summary>
        /// The reference checks down to IsReferencedByEnterOutCheckWarehouse pass their arguments
        /// straight to the product repository.
        /// </summary>
        public bool CheckBillCoreReferenced(ProdInfo info)
        {
            return prodInfoRepository.CheckBillCoreReferenced(info);
        }
        public List<ProdInfo> CheckBillCoreNoReferenced(List<ProdInfo> infos)
        {
            return prodInfoRepository.CheckBillCoreNoReferenced(infos);
        }
        public bool CheckContractReferenced(ProdInfo info)
        {
            return prodInfoRepository.CheckContractReferenced(info);
        }
        public bool CheckOutWarehouseReferenced(ProdInfo info)
        {
            return prodInfoRepository.CheckOutWarehouseReferenced(info);
        }


        public bool IsReferencedByEnterOutCheckWarehouse(string prodCustomNo)
        {
            return prodInfoRepository.IsInEnterOutCheckWarehouse(prodCustomNo);
        }
        #region 暂时可能用不到

        /// <summary>
        /// isJustPart is passed on as ispage, so true returns only the first page at the configured
        /// size.
        /// </summary>
        public IEnumerable<ProdInfo> GetAll(bool isJustPart = false)
        {
            return GetViewList(isJustPart);
        }
        /// <summary>
        /// Uses GetRowCount with its default argument.
        /// </summary>
        public int GetCount()
        {
            return GetRowCount();
        }
        #endregion

        #region 计算出仓成本参数
        /// <summary>
        /// 计算成本
        /// </summary>
        /// <param name="strProdNo"></param>
        /// <param name="queryTime"></param>
        /// <param name="calcQuantity"></param>
        /// <param name="hasNegWarehouse"></param>
        /// <returns></returns>
        public decimal? CalcWarehouseUnitCost(string strProdNo, DateTime queryTime, out decimal calcQuantity, out bool hasNegWarehouse)
        {
            // Returns null when the product is unknown or no cached bill holds it. Otherwise the
            // bills are replayed in date order and the last unit cost is returned. calcQuantity
            // ends as the stock left after the last bill, and hasNegWarehouse reports whether the
            // quantity dropped below zero after any bill.
            hasNegWarehouse = false;
            var preUnitCost = new decimal(0);
            calcQuantity = new decimal(0);
            try
            {
                var prodToCalc = this.GetProdInfo(strProdNo);
                if (prodToCalc == null)
                {
                    return null;
                }
                var enterBillInfos = Cache<EnterWarehouseBillInfo>.GetAll();
                var outBillInfos = Cache<OutWarehouseBillInfo>.GetAll();
                var filterEnterBillInfos = enterBillInfos.Where(x =>
                                                   {
                                                       // A bill with no date passes this test, because a
                                                       // lifted comparison with null is false. Such bills
                                                       // are sorted first below.
                                                       if (x.EnterDate > queryTime)
                                                           return false;
                                                       var prodInfos = x.ProdInfos;
                                                       return prodInfos != null && prodInfos.Any(y => y.FK_PROD_NO == prodToCalc.ProdNo);
                                                   });
                var filterOutBillInfos = outBillInfos.Where(x =>
                                                   {
                                                       if (x.OutDate > queryTime)
                                                           return false;
                                                       var prodInfos = x.ProdInfos;
                                                       return prodInfos != null && prodInfos.Any(y => y.FK_PROD_NO == prodToCalc.ProdNo);
                                                   });
                // Each bill becomes one WarehouseUnitBill that holds only this product's lines.
                // Enter and out bills are then joined into one list.
                var unitBills = filterEnterBillInfos.Select(
                    enterWarehouseBillInfo => ConvertToUnitBill(enterWarehouseBillInfo, prodToCalc.ProdNo)).ToList();
                var unitBills1 = filterOutBillInfos.Select(
                                    outWarehouseBillInfo => ConvertToUnitBill(outWarehouseBillInfo, prodToCalc.ProdNo)).ToList();
                unitBills.AddRange(unitBills1);

                // Bills are ordered by date, and bills on the same date by AddedTime. The average
                // depends on this order.
                var filterBills =
                    unitBills.OrderBy(x => x.BillDate).ThenBy(x => x.BillAddedTime).ToList();
                if (filterBills.Count == 0)
                {
                    return null;
                }
                // Worked case: enter 10 at 5 gives quantity 10 and cost 5. Out 4 gives quantity 6,
                // cost still 5. Enter 6 at 8 gives (5 × 6 + 48) / 12 = 6.5.
                for (var i = 0; i < filterBills.Count; i++)
                {
                    // A first bill that takes stock out has no earlier cost to carry, so the cost
                    // starts at 0 and the quantity becomes negative.
                    if (i == 0 && filterBills[i].BillType == "出库")
                    {
                        preUnitCost = new decimal(0);
                        // A null quantity counts as 0. For example, a first out bill of 3 sets
                        // calcQuantity to -3 and hasNegWarehouse to true.
                        calcQuantity = -filterBills[i].ProdQuantity ?? new decimal(0);

                    }
                    else
                    {
                        // The quantity returned through the out parameter feeds the next bill.
                        preUnitCost = CalcWarehouseUnitCost(filterBills[i], preUnitCost, calcQuantity, out calcQuantity);
                    }
                    if (calcQuantity < new decimal(0))
                    {
                        hasNegWarehouse = true;
                    }
                }
            }
            catch (DivideByZeroException)
            {
                throw;
            }
            return preUnitCost;
        }
        /// <summary>
        /// Applies one bill to the running state. An enter bill blends its amount into the average,
        /// and an out bill lowers the quantity without changing the cost. Any other type changes
        /// nothing.
        /// </summary>
        private decimal CalcWarehouseUnitCost(WarehouseUnitBill billToCalc, decimal preUnitCost, decimal preQuantity, out decimal calcQuantity)
        {
            calcQuantity = new decimal(0);
            switch (billToCalc.BillType)
            {
                case "入库":
                    calcQuantity = preQuantity + (billToCalc.ProdQuantity ?? new decimal(0));
                    // When the new quantity is zero, the previous cost is kept, so there is no
                    // division by zero.
                    if (calcQuantity != new decimal(0))
                    {
                        // The old stock is valued at the old cost. Starting from -3 units at cost
                        // 0, an enter of 10 at 5 gives 7 units at 50 / 7.
                        var totalsum = preUnitCost * preQuantity + (billToCalc.GetAmount());
                        return totalsum / calcQuantity;
                    }
                    return preUnitCost;
                case "出库":
                    // Taking stock out never changes the unit cost.
                    calcQuantity = preQuantity - (billToCalc.ProdQuantity ?? new decimal(0));
                    return preUnitCost;
                default:
                    return preUnitCost;
            }
        }
        /// <summary>
        /// 入库单据转化单位成本对象
        /// </summary>
        /// <param name="billInfo"></param>
        /// <returns></returns>
        private WarehouseUnitBill ConvertToUnitBill(EnterWarehouseBillInfo billInfo, string strProdNo)
        {
            // Combines every line of the product in one enter bill into a total quantity and a
            // quantity-weighted unit price.
            var filterProdInfos = billInfo.ProdInfos.Where(x => x.FK_PROD_NO == strProdNo);
            // The filter is turned into a list once, so the two sums below do not each run it
            // again.
            var prodInfos = filterProdInfos as IList<ProdInfoOfEnterWarehouse> ?? filterProdInfos.ToList();
            var totalQuantity = prodInfos.Sum(x => x.Quantity ?? new decimal(0));
            var totalamount = prodInfos.Sum(x => (x.Quantity ?? new decimal(0)) * (x.UnitPrice ?? new decimal(0)));

            WarehouseUnitBill returnBill = new WarehouseUnitBill
            {
                BillDate = billInfo.EnterDate,
                BillAddedTime = billInfo.AddedTime,
                BillType = "入库",
                ProdQuantity = totalQuantity,
                UnitPrice = totalamount == new decimal(0) ? new decimal(0) : totalamount / totalQuantity
            };
            return returnBill;
        }
        /// <summary>
        /// 出库单据转化单位成本对象
        /// </summary>
        /// <param name="billInfo"></param>
        /// <returns></returns>
        private WarehouseUnitBill ConvertToUnitBill(OutWarehouseBillInfo billInfo, string strProdNo)
        {

            // Works the same way as the enter-bill version, with the out date and the out type
            // tag.
            var filterProdInfos = billInfo.ProdInfos.Where(x => x.FK_PROD_NO == strProdNo);
            var prodInfos = filterProdInfos as IList<ProdInfoOfOutWarehouse> ?? filterProdInfos.ToList();
            var totalQuantity = prodInfos.Sum(x => x.Quantity ?? new decimal(0));
            var totalamount = prodInfos.Sum(x => (x.Quantity ?? new decimal(0)) * (x.UnitPrice ?? new decimal(0)));
            WarehouseUnitBill returnBill = new WarehouseUnitBill
            {
                BillDate = billInfo.OutDate,
                BillAddedTime = billInfo.AddedTime,
                BillType = "出库",
                ProdQuantity = totalQuantity,
                UnitPrice = totalamount == new decimal(0) ? new decimal(0) : totalamount / totalQuantity
            };
            return returnBill;
        }

        #endregion

        #region 获取在线供应商资料

        /// <summary>
        /// Requests suppliers that match the keyword from the remote service. A null response is
        /// replaced by a result with ReturnCode "0" and a fixed error message, so callers always
        /// receive an object.
        /// </summary>
        public QuabevoSupplierResult GetSuppliersOnMic(String keyWord)
        {
            var request = QuabevoAvailableSupplierRequestInfo.New(keyWord);
            var response = request.Request<QuabevoSupplierResult>();
            if (response == null)
                return new QuabevoSupplierResult() { ReturnCode = "0", ErrMsg = "获取失败" };
            return response;
        }
        #endregion
        /// <summary>
        /// Holds one bill reduced to a single product. BillType carries the "入库" (enter) or "出库"
        /// (out) tag, which the cost helper switches on.
        /// </summary>
        private class WarehouseUnitBill
        {
            /// <summary>
            /// 单据的日期（入库日期或者出库日期）
            /// </summary>
            public DateTime? BillDate { get; set; }
            /// <summary>
            /// 单据的添加时间（为了精确排序）
            /// </summary>
            public DateTime BillAddedTime { get; set; }
            /// <summary>
            /// 单据类型
            /// </summary>
            public String BillType { get; set; }
            /// <summary>
            /// 获商品数量
            /// </summary>
            public decimal? ProdQuantity { get; set; }
            /// <summary>
            /// 商品的单价
            /// </summary>
            public decimal? UnitPrice { get; set; }
            /// <summary>
            /// 商品的金额
            /// </summary>
            /// <returns></returns>
            public decimal GetAmount()
            {
                // A null quantity or price counts as 0, so the amount is then 0.
                return (ProdQuantity ?? new decimal(0)) * (UnitPrice ?? new decimal(0));
            }
        }
    }
}
