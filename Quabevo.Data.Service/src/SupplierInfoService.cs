/*
 * Reads, saves and deletes suppliers with their contacts and supplier groups, using the three
 * repositories passed to the constructor. List reads come back from the repository, and
 * WithStatusAndGroup then overwrites each supplier's status and group with the stored ones and
 * drops recycled suppliers. Writes dispatch on Id and IsDeleted. The public entry points open a
 * UnitOfWork and call the private InsertSupplier or UpdateSupplier, which write the supplier row
 * and then its contacts, and SaveWithCache also keeps Cache<SupplierInfo> in step. Deleting also
 * clears the supplier's attachment folder and removes its number from cached products' SupplierNos
 * through IProdInfoService.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;
using System.IO;
using System;
using Quabevo.Core.AOP;


namespace Quabevo.Data.Service
{
    /// <summary>
    /// Serves as the supplier service, the common save handler and the cache service for
    /// SupplierInfo, with all three roles sharing the same repositories.
    /// </summary>
    [AOPClass]
    public class SupplierInfoService : ISupplierInfoService, ICommonHandler<SupplierInfo>, ICacheService<SupplierInfo>
    {
        /// <summary>
        /// Set once by the constructor; every read and write of this class goes through these three
        /// repositories.
        /// </summary>
        public ISupplierInfoRepository supplierInfoRepository;
        public IContacterInfoRepository contacterInfoRepository;
        public ISupplierGroupInfoRepository supplierGroupInfoRepository;

        public SupplierInfoService(ISupplierInfoRepository _supplierInfoRepository, IContacterInfoRepository _contacterInfoRepository, ISupplierGroupInfoRepository _supplierGroupInfoRepository)
        {
            supplierInfoRepository = _supplierInfoRepository;
            contacterInfoRepository = _contacterInfoRepository;
            supplierGroupInfoRepository = _supplierGroupInfoRepository;
        }



        /// <summary>
        /// Both branches go through WithStatusAndGroup, so the result never holds a recycled
        /// supplier and carries the stored Status and GROUP_CODE.
        /// </summary>
        public IEnumerable<SupplierInfo> GetSupplierInfosList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            IEnumerable<SupplierInfo> list;
            if (ispage)
            {
                // With paging on, the resultsPerPage argument is replaced by the configured
                // first-load count, so only page is taken from the caller.
                resultsPerPage = AppSetting.LoadData().SupplierFirstLoadCount;
                list = supplierInfoRepository.GetSupplierInfosByPage(page, resultsPerPage);
            }
            else
            {
                list = supplierInfoRepository.GetSupplierInfosList();
            }
            return WithStatusAndGroup(list.ToList());
        }

        /// <summary>
        /// The list queries read neither the status nor the group: both are taken from the stored rows, and the
        /// suppliers in the recycle bin (Status.Recycle) are left out.
        /// </summary>
        private IEnumerable<SupplierInfo> WithStatusAndGroup(List<SupplierInfo> list)
        {
            // Builds a lookup of the non-deleted stored rows keyed by SupplierNo. Rows without a
            // number are dropped, because a dictionary key cannot be null, and where two rows
            // share a number the first one wins; for example, two rows numbered S01 give one
            // entry.
            var stored = supplierInfoRepository.GetListByCondition<SupplierInfo>("IsDeleted", 0, true).Where(x => x.SupplierNo != null)
                .GroupBy(x => x.SupplierNo).ToDictionary(g => g.Key, g => g.First());
            foreach (var item in list)
            {
                SupplierInfo row;
                // A supplier with no number, or one not in the lookup, keeps the Status and
                // GROUP_CODE it was read with.
                if (item.SupplierNo != null && stored.TryGetValue(item.SupplierNo, out row))
                {
                    item.Status = row.Status;
                    item.GROUP_CODE = row.GROUP_CODE;
                }
            }
            // The filter is lazy but runs over the materialised list, so every enumeration yields
            // the same objects and changes made to them, as GetAll does, are kept.
            return list.Where(x => x.Status != Status.Recycle);
        }

        public void UpdateSupplyProdsNotNullList()
        {
            supplierInfoRepository.UpdateSupplyProdsNotNullList();
        }

        public bool CheckIsBillReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            return supplierInfoRepository.CheckIsBillReferencedProdAndSupplier(prodNo, supplierNo);
        }
        public bool CheckIsPurchaseOrderReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            return supplierInfoRepository.CheckIsPurchaseOrderReferencedProdAndSupplier(prodNo, supplierNo);
        }

        public bool CheckIsOutWarehouseReferencedProdAndSupplier(string prodNo, string supplierNo)
        {
            return supplierInfoRepository.CheckIsOutWarehouseReferencedProdAndSupplier(prodNo, supplierNo);
        }
        public bool CheckIsSameCustomNoInNormal(SupplierInfo info)
        {
            return supplierInfoRepository.CheckIsSameCustomNoInNormal(info);
        }
        public bool CheckIsSameInNormal(SupplierInfo info)
        {
            return supplierInfoRepository.CheckIsSameInNormal(info);
        }

        #region method


        public bool CheckBillCoreReferenced(SupplierInfo info)
        {
            return supplierInfoRepository.CheckBillCoreReferenced(info);
        }

        public List<SupplierInfo> CheckBillCoreNoReferenced(List<SupplierInfo> infos)
        {
            return supplierInfoRepository.CheckBillCoreNoReferenced(infos);
        }


        #endregion

        /// <summary>
        /// The database write runs first and the cache is touched only after it returns, so a write
        /// that throws leaves the cache as it was. A positive Id with IsDeleted deletes, a positive
        /// Id without it updates, and an Id of zero or less inserts.
        /// </summary>
        public void SaveWithCache(SupplierInfo item)
        {
            if (item == null)
            {
                return;
            }

            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.DeleteSuppliernfo(item);
                    Cache<SupplierInfo>.Remove(item);
                }
                else
                {
                    this.UpdateSuppliernfo(item);
                    Cache<SupplierInfo>.Update(item);
                }
            }
            else
            {
                this.InsertSupplierInfo(item);
                Cache<SupplierInfo>.Add(item);
            }

        }

        /// <summary>
        /// All items are written in one UnitOfWork through the unwrapped InsertSupplier and
        /// UpdateSupplier, so Complete is reached only after every item has succeeded. Import never
        /// deletes: an item with a positive Id is updated whatever its IsDeleted says, and the
        /// cache is not touched.
        /// </summary>
        public void ImportSupplierInfos(List<SupplierInfo> SupplierInfos)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                foreach (var item in SupplierInfos)
                {
                    if (item.Id > 0)
                    {
                        this.UpdateSupplier(item);
                    }
                    else
                    {
                        this.InsertSupplier(item);
                    }
                }
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// The steps run in order: the database delete in its own UnitOfWork, then the attachment
        /// folder, then the product cache. The contacts removed are the ones carried on the passed
        /// object, not ones read back from the store.
        /// </summary>
        public void DeleteSuppliernfo(SupplierInfo _currentInfo)
        {
            ///数据库操作放在单一事物中
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                supplierInfoRepository.DeleteSuppliernfo(_currentInfo);
                if (_currentInfo.ContacterInfos != null)
                    foreach (var item in _currentInfo.ContacterInfos)
                    {
                        contacterInfoRepository.DeletecontacterInfo(item);
                    }
                unitOfWork.Complete();
            }
            #region 删除附件
            {
                // Attachments live under the document path in a folder named from the supplier
                // number, e.g. supplier S01 maps to "QuabevoData\Files\Atts\GYS-S01".
                string relativePathName = string.Format("QuabevoData\\Files\\Atts\\GYS-{0}", _currentInfo.SupplierNo);
                // The relative folder is combined with UrlHelper.DocumentPath, and the folder is
                // cleared after the transaction has completed.
                string fullPath = Path.Combine(UrlHelper.DocumentPath, relativePathName);
                FileHelper.ClearDir(fullPath);
            }
            #endregion

            #region 更新缓存（清除供应商的编号会引起商品供应商的修改）

            // With no product cache, no product is changed here.
            var cache = Cache<ProdInfo>.GetAll();
            if (cache != null)
            {
                // The query is lazy, so each Any and First inside the loop reruns the
                // split-and-match over the cache. Only whole comma-separated entries match: S01
                // matches "A,S01" but not "S011".
                var prodInfos = cache.Where(x => x.SupplierNos.Split(',').Contains(_currentInfo.SupplierNo));
                var prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
                // The loop continues while any cached product still lists the supplier number,
                // taking one product per pass.
                while (prodInfos.Any())
                {
                    var prodInfo = prodInfos.First();
                    // Only whole entries equal to the supplier number are removed; "A,S01,B"
                    // becomes "A,B" and "S01,B" becomes "B".
                    prodInfo.SupplierNos = string.Join(",", prodInfo.SupplierNos.Split(',').Where(x => x != _currentInfo.SupplierNo));
                    // Saved through the product service, so the product's own save path also
                    // updates the product cache.
                    prodInfoService.SaveWithCache(prodInfo);

                }


            }
            #endregion

        }


        /// <summary>
        /// Wraps UpdateSupplier in its own UnitOfWork, so the supplier row and the replacement of
        /// its contacts complete together.
        /// </summary>
        private void UpdateSuppliernfo(SupplierInfo _currentInfo)
        {
            ///数据库操作放在单一事物中
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                UpdateSupplier(_currentInfo);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Wraps InsertSupplier in its own UnitOfWork, so the supplier row and its contacts
        /// complete together.
        /// </summary>
        private void InsertSupplierInfo(SupplierInfo _currentInfo)
        {
            ///数据库操作放在单一事物中
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                InsertSupplier(_currentInfo);
                unitOfWork.Complete();
            }

        }

        #region contacterInfo
        /// <summary>
        /// With includeNone, a placeholder contact named "无" is appended at the end. InsertSupplier
        /// and UpdateSupplier skip any contact with that name, so the placeholder is never stored.
        /// </summary>
        public IEnumerable<ContacterInfo> GetMainContacterInfos(string strSupplierNo, bool includeNone = false)
        {
            var list = contacterInfoRepository.GetMainContacterInfos(strSupplierNo).ToList();
            if (includeNone)
            {
                list.Add(new ContacterInfo { ContacterName = "无" });
            }
            return list;
        }
        /// <summary>
        /// Takes the same includeNone placeholder rule as GetMainContacterInfos, but reads through
        /// the repository's GetContacterInfos.
        /// </summary>
        public IEnumerable<ContacterInfo> GetContacterInfos(string supplierNo, bool includeNone = false)
        {
            var list = contacterInfoRepository.GetContacterInfos(supplierNo).ToList();
            if (includeNone)
            {
                list.Add(new ContacterInfo { ContacterName = "无" });
            }
            return list;
        }

        /// <summary>
        /// Assumes the caller's unit of work. AddedTime and UpdatedTime come from two separate
        /// reads of DateTime.Now.
        /// </summary>
        private void InsertSupplier(SupplierInfo _currentInfo)
        {

            _currentInfo.AddedTime = DateTime.Now;
            _currentInfo.UpdatedTime = DateTime.Now;
            supplierInfoRepository.AddSupplierInfo(_currentInfo);
            if (_currentInfo.ContacterInfos != null)
                foreach (var item in _currentInfo.ContacterInfos)
                {
                    // Every contact, the placeholder included, gets the supplier's number before
                    // the placeholder is filtered out.
                    item.FK_SUPPLIER_NO = _currentInfo.SupplierNo;
                    if (item.ContacterName != "无")
                    {
                        contacterInfoRepository.InsertcontacterInfo(item);
                    }
                }
        }

        /// <summary>
        /// A null ContacterInfos leaves the stored contacts untouched. A non-null list replaces
        /// them: every current main contact is deleted and each non-placeholder contact in the list
        /// is inserted, so an empty list removes them all.
        /// </summary>
        private void UpdateSupplier(SupplierInfo _currentInfo)
        {
            // The existing main contacts are read before the supplier row is written, using the
            // SupplierNo on the incoming object.
            var ContacterInfos = contacterInfoRepository.GetMainContacterInfos(_currentInfo.SupplierNo).ToList();
            _currentInfo.UpdatedTime = DateTime.Now;
            supplierInfoRepository.UpdateSupplierInfo(_currentInfo);
            if (_currentInfo.ContacterInfos != null)
            {
                foreach (var item in ContacterInfos)
                {
                    contacterInfoRepository.DeletecontacterInfo(item);
                }
                foreach (var item in _currentInfo.ContacterInfos)
                {
                    if (item.ContacterName != "无")
                    {
                        item.FK_SUPPLIER_NO = _currentInfo.SupplierNo;
                        contacterInfoRepository.InsertcontacterInfo(item);
                    }
                }
            }
        }
        #endregion
        public List<ProdInfo> GetAvalibleProds(string strSupplierNo)
        {
            return supplierInfoRepository.GetAvalibleProds(strSupplierNo);
        }

        public bool IsRalationship(string ProdNo)
        {
            return supplierInfoRepository.IsRalationship(ProdNo);
        }

        public SupplierInfo GetSupplierBySupplierNo(string SupplierNo)
        {
            return supplierInfoRepository.GetSupplierBySupplierNo(SupplierNo);
        }

        /// <summary>
        /// A null count from the repository gives 0, and the long value is cast to int.
        /// </summary>
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return (int)supplierInfoRepository.GetMaxCount().GetValueOrDefault();
        }

        /// <summary>
        /// Looks up by Id when the item has one, otherwise by SupplierNo. If nothing matches, the
        /// result is null and is returned without related data.
        /// </summary>
        public SupplierInfo GetMirror(SupplierInfo item, bool IsRelatedDataInclude = true)
        {
            SupplierInfo _v = new SupplierInfo();
            if (item.Id > 0)
            {
                // A positive Id takes precedence; SupplierNo is used only when Id is zero or less.
                _v = GetListByCondition("Id", item.Id).FirstOrDefault();
            }
            else
            {
                _v = GetListByCondition("SupplierNo", item.SupplierNo).FirstOrDefault();
            }

            if (!IsRelatedDataInclude || _v == null)
                return _v;
            return GetRelativeEntity(_v);
        }

        /// <summary>
        /// Pins the entity type to SupplierInfo. GetMirror relies on the default isEqual and
        /// removeDelete values, while getMainContacterInfos overrides both.
        /// </summary>
        private IEnumerable<SupplierInfo> GetListByCondition(string columnName, object value, bool isEqual = false, bool removeDelete = true)
        {
            return supplierInfoRepository.GetListByCondition<SupplierInfo>(columnName, value, isEqual, removeDelete);
        }

        /// <summary>
        /// Changes and returns the same object. The first main contact's name, phone and email are
        /// copied into the flat fields; with no contacts those fields keep their old values, and
        /// AvailableProds is filled in either case.
        /// </summary>
        public SupplierInfo GetRelativeEntity(SupplierInfo Entity)
        {
            Entity.ContacterInfos = GetMainContacterInfos(Entity.SupplierNo, false).ToList();
            if (Entity.ContacterInfos.Any())
            {
                Entity.ContacterName = Entity.ContacterInfos[0].ContacterName;
                Entity.ContacterTelNo = Entity.ContacterInfos[0].TelNo;
                Entity.ContacterEmail = Entity.ContacterInfos[0].Email;
            }
            Entity.AvailableProds = GetAvalibleProds(Entity.SupplierNo);
            return Entity;
        }


        public void InsertcontacterInfo(ContacterInfo contacter)
        {
            contacterInfoRepository.InsertcontacterInfo(contacter);
        }

        /// <summary>
        /// A null supplier, or one with no number, changes nothing.
        /// </summary>
        public void SetSuppliersDefaultValue(SupplierInfo dSupplier, BillInfo _currentInfo)
        {
            if (dSupplier == null || string.IsNullOrEmpty(dSupplier.SupplierNo))
            {
                return;
            }
            bool Isupdate = false;
            if (string.IsNullOrEmpty(dSupplier.ContacterName))
            {
                // Only the contact name takes a value from the bill, namely its
                // SupplierContacterName.
                dSupplier.ContacterName = _currentInfo.SupplierContacterName;
                Isupdate = true;
            }
            if (string.IsNullOrEmpty(dSupplier.ContacterTelNo))
            {
                Isupdate = true;
            }
            if (string.IsNullOrEmpty(dSupplier.ContacterEmail))
            {
                Isupdate = true;
            }

            // The write goes through UpdateSupplierMainInfo, which opens no UnitOfWork of its own.
            if (Isupdate)
            {
                this.UpdateSupplierMainInfo(dSupplier);
            }

        }

        /// <summary>
        /// Writes only the supplier row and leaves the contacts alone, unlike UpdateSupplier.
        /// </summary>
        public void UpdateSupplierMainInfo(SupplierInfo currentInfo)
        {
            currentInfo.UpdatedTime = DateTime.Now;
            supplierInfoRepository.UpdateSupplierInfo(currentInfo);
        }


        public bool CheckSupplierExsit(string SupplierName)
        {
            return supplierInfoRepository.CheckSupplierExsit(SupplierName);
        }
        public IEnumerable<SupplierInfo> GetAll(bool isJustPart = false)
        {
            // isJustPart is passed on as the paging flag, so it returns page 0 at the configured
            // first-load count. Each supplier returned then costs one more repository call for its
            // products.
            var suppliers = this.GetSupplierInfosList(isJustPart);
            foreach (var supp in suppliers)
            {
                supp.AvailableProds = this.GetAvalibleProds(supp.SupplierNo);
            }
            return suppliers;
        }

        public int GetCount()
        {
            return this.GetRowCount();
        }

        /// <summary>
        /// The same dispatch as SaveWithCache, on the database only; callers keep their own lists
        /// in step. A null item is ignored.
        /// </summary>
        public void Save(SupplierInfo item)
        {
            if (item == null)
            {
                return;
            }
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.DeleteSuppliernfo(item);
                }
                else
                {
                    this.UpdateSuppliernfo(item);
                }
            }
            else
            {
                this.InsertSupplierInfo(item);
            }
        }

        /// <summary>
        /// A null count from the repository is returned as 0.
        /// </summary>
        public long GetMaxCount()
        {
            return supplierInfoRepository.GetMaxCount() ?? 0;
        }

        #region 回收站
        /// <summary>
        /// Suppliers in the recycle bin carry Status.Recycle and are not deleted.
        /// </summary>
        public IEnumerable<SupplierInfo> GetSupplierInfosFromRecycle()
        {
            // Matches the Status column exactly against the integer value of Status.Recycle.
            return supplierInfoRepository.GetListByCondition<SupplierInfo>("Status", (int)Status.Recycle, true);
        }

        /// <summary>
        /// Deletes every supplier of the recycle bin, one by one as DeleteSuppliernfo does.
        /// </summary>
        public void ClearRecycle()
        {
            // The sequence is copied to a list before deleting. Each supplier is deleted in its
            // own UnitOfWork, so a failure part way keeps the deletions already done.
            foreach (var item in GetSupplierInfosFromRecycle().ToList())
            {
                this.DeleteSuppliernfo(item);
            }
        }
        #endregion

        #region 供应商组
        public IEnumerable<SupplierGroupInfo> GetSupplierGroupInfos()
        {
            return supplierGroupInfoRepository.GetSupplierGroupInfos();
        }

        public SupplierGroupInfo GetSupplierGroupInfoByCode(string GroupCode)
        {
            return supplierGroupInfoRepository.GetSupplierGroupInfoByCode(GroupCode);
        }

        public SupplierGroupInfo GetSupplierGroupInfosByName(string GroupName)
        {
            return supplierGroupInfoRepository.GetSupplierGroupInfosByName(GroupName);
        }

        public string GenerateGroupCode(string format)
        {
            return supplierGroupInfoRepository.GenerateGroupCode(format);
        }

        /// <summary>
        /// Returns whatever the repository's add call returns, once the unit of work has completed.
        /// </summary>
        public object AddSupplierGroupInfos(SupplierGroupInfo SupplierGroup)
        {
            object ret;
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                ret = supplierGroupInfoRepository.AddSupplierGroupInfos(SupplierGroup);
                unitOfWork.Complete();
            }
            return ret;
        }

        public void UpdateSupplierGroupInfos(SupplierGroupInfo SupplierGroup)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                supplierGroupInfoRepository.UpdateSupplierGroupInfos(SupplierGroup);
                unitOfWork.Complete();
            }
        }
        #endregion

        /// <summary>
        /// The main contacts of the supplier with this Id (deleted suppliers included); an unknown
        /// Id gives no contact, plus the "无" entry when includeNone is set.
        /// </summary>
        public IEnumerable<ContacterInfo> getMainContacterInfos(long supplierId, bool includeNone = false)
        {
            var supplier = GetListByCondition("Id", supplierId, true, false).FirstOrDefault();
            return GetMainContacterInfos(supplier == null ? null : supplier.SupplierNo, includeNone);
        }

        /// <summary>
        /// The suppliers last changed first, each paired with its place in that order.
        /// </summary>
        public IList<KeyValuePair<int, SupplierInfo>> GetLastSupplierInfosList()
        {
            // Index 0 is the most recently updated supplier. Because OrderByDescending is stable,
            // suppliers with equal UpdatedTime keep the repository's order.
            return supplierInfoRepository.GetSupplierInfosList().OrderByDescending(x => x.UpdatedTime)
                .Select((x, i) => new KeyValuePair<int, SupplierInfo>(i, x)).ToList();
        }
    }
}
