/*
 * Manages outbound warehouse bills: it reads them along with their supplier, product rows and sale
 * order, and it writes inserts, edits and soft deletes together with stock changes and an
 * in-memory cache. Writes go through SaveWithCache or Save. These open a unit of work, pick the
 * insert, update or delete helper, and mirror the change into Cache<OutWarehouseBillInfo>;
 * SaveWithCache also applies per-product quantity deltas through the warehouse service. Product
 * rows are tied to their bill by BillNo rather than by Id. Quantity deltas should be computed with
 * GetProdsDeltaQuantity before saving, because its edit case reads the stored rows that an update
 * replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.AOP;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Container.Attributes;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    [TransactionInceptionApply]
    [LogInceptionApply]
    [RegisterTypeForComponent("OutWarehouseBillInfoService", typeof(IOutWarehouseBillInfoService))]
    public class OutWarehouseBillInfoService : IOutWarehouseBillInfoService, ICommonHandler<OutWarehouseBillInfo>, ICacheService<OutWarehouseBillInfo>
    {
        /// <summary>
        /// Bill headers are read and written through this repository, while a bill's product rows
        /// go through the next one, keyed by BillNo.
        /// </summary>
        private readonly IOutWarehouseBillInfoRepository _billInfoRepository;
        private readonly IProdInfoOfOutWarehouseRepository _prodInfoOfRepository;
        /// <summary>
        /// Supplier and contacter lookups used when filling a bill's related data.
        /// </summary>
        private readonly ISupplierInfoService _supplierInfoService;
        /// <summary>
        /// Applies the per-product stock quantity changes after a bill is written.
        /// </summary>
        private readonly IWarehouseInfoService _warehouseInfoService;

        public OutWarehouseBillInfoService(IOutWarehouseBillInfoRepository billInfoRepository, IProdInfoOfOutWarehouseRepository prodInfoRepository, ISupplierInfoService supplierInfoService, IWarehouseInfoService warehouseInfoService)
        {
            _billInfoRepository = billInfoRepository;
            _supplierInfoService = supplierInfoService;
            _prodInfoOfRepository = prodInfoRepository;
            _warehouseInfoService = warehouseInfoService;
        }

        public List<LightBillInfo> GetLightBillInfo(string billNO)
        {
            return _billInfoRepository.GetLightBillInfo(billNO);
        }

        public IEnumerable<OutWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // When paging, the caller's resultsPerPage is replaced by the configured first-load
            // count; without paging, page 0 and a fixed 1000 are passed whatever the arguments
            // say.
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().OutwarehouseFirstLoadCount;
                return _billInfoRepository.GetViewList(true, page, resultsPerPage);
            }
            else
            {
                return _billInfoRepository.GetViewList(false, 0, 1000);
            }
        }

        public OutWarehouseBillInfo GetRelativeEntity(OutWarehouseBillInfo current)
        {
            // Returns null for a missing or unsaved bill (Id zero or less); otherwise the related
            // data is filled onto the same instance, which is returned.
            if (current == null || current.Id <= 0)
            {
                return null;
            }
            current.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(current.FK_SUPPLIER_NO);
            // Contacters are loaded only when the supplier number matched a supplier.
            if (current.SupplierInfo != null)
            {
                current.SupplierInfo.ContacterInfos = _supplierInfoService.GetMainContacterInfos(current.SupplierInfo.SupplierNo, false).ToList();
            }
            current.ProdInfos = GetProdInfoOfOutWarehouseBills(current.BillNo);
            // The sale order is the first match on BillNo, or null when nothing matches.
            current.SaleOrderBillInfo = GetListByCondition<SaleOrderBillInfo>("BillNo", current.FK_SALE_ORDER_BILL_NO).FirstOrDefault();
            return current;
        }

        public List<ProdInfoOfOutWarehouse> GetProdInfoOfOutWarehouseBills(string billNo)
        {
            return _prodInfoOfRepository.GetProdInfoOfOutWarehouseBills(billNo);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }

        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false,bool removeDelete=true) where T : class, IEntity
        {
            return _billInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }

        public OutWarehouseBillInfo GetMirror(OutWarehouseBillInfo item, bool IsRelatedDataInclude = true)
        {
            // The passed item only supplies BillNo, so it must not be null; the result is a
            // freshly loaded bill, or null when no bill has that number.
            item = GetListByCondition<OutWarehouseBillInfo>("BillNo", item.BillNo).FirstOrDefault();
            if (item != null)
            {
                if (IsRelatedDataInclude)
                {
                    item = GetRelativeEntity(item);
                }
            }

            return item;
        }

        public List<WarehouseInfo> SaveWithCache(OutWarehouseBillInfo currentInfo, Dictionary<string, decimal> prodsDeltaQuantity)
        {
            var result = new List<WarehouseInfo>();
            // A null bill yields an empty list and touches neither storage, cache nor stock.
            if (currentInfo == null)
            {
                return result;
            }

            using (var scope = new UnitOfWork())
            {
                // Any of these four text fields equal to "无" is stored as an empty string.
                currentInfo.UseDepartment = (currentInfo.UseDepartment == "无" ? "" : currentInfo.UseDepartment);
                currentInfo.UsePerson = (currentInfo.UsePerson == "无" ? "" : currentInfo.UsePerson);
                currentInfo.ProjectName = (currentInfo.ProjectName == "无" ? "" : currentInfo.ProjectName);
                currentInfo.SupplierContacterName = (currentInfo.SupplierContacterName == "无" ? "" : currentInfo.SupplierContacterName);

                // An existing bill (Id above zero) marked deleted is soft-deleted and dropped from
                // the cache; an existing bill otherwise is updated; anything else is inserted and
                // added to the cache.
                if (currentInfo.Id > 0)
                {
                    if (currentInfo.IsDeleted == true)
                    {
                        DeleteOutWarehouseBillInfo(currentInfo);
                        Cache<OutWarehouseBillInfo>.Remove(currentInfo);
                    }
                    else
                    {
                        UpdateOutWarehouseBillInfo(currentInfo);
                        Cache<OutWarehouseBillInfo>.Update(currentInfo);
                    }
                }
                else
                {
                    InsertOutWarehouseBillInfo(currentInfo);
                    Cache<OutWarehouseBillInfo>.Add(currentInfo);
                }

                // Stock changes run inside the same unit of work as the bill write and after it;
                // the returned warehouse records are the method's result.
                result = _warehouseInfoService.UpdateWarehouse(prodsDeltaQuantity);
                // Complete is reached only when every step above returned without throwing.
                scope.Complete();
            }

            // The bill's attachment folder, named by BillNo under the attachment path, is cleared
            // only after the outer unit of work has completed.
            if (currentInfo.Id > 0 && currentInfo.IsDeleted == true)
            {
                var temporary = Core.Common.SOACaller.UrlHelper.GetAttachmentPath();
                temporary = System.IO.Path.Combine(temporary, currentInfo.BillNo.ToString());
                Core.Common.Helpers.FileHelper.ClearDir(temporary);
            }
            return result;
        }

        public void Save(List<OutWarehouseBillInfo> infos)
        {
            // All bills are inserted in one unit of work with no Id or IsDeleted check, so every
            // entry takes the insert path, and no stock change is applied.
            using (var scope = new UnitOfWork())
            {
                foreach (var info in infos)
                {
                    InsertOutWarehouseBillInfo(info);
                    Cache<OutWarehouseBillInfo>.Add(info);
                }
                scope.Complete();
            }
        }

        private void InsertOutWarehouseBillInfo(OutWarehouseBillInfo currentInfo)
        {
            // The custom number comes from the serial number service for the outbound module and
            // the bill's out date, so OutDate must be set; reading Value of a null OutDate throws
            // InvalidOperationException.
            currentInfo.BillCustomNo = ClassFactory.GetInstance<ISerialNumService>().GetCustomNo(SystemModule.OutWarehouse, currentInfo.OutDate.Value);

            using (var scope = new UnitOfWork())
            {
                _billInfoRepository.InsertOutWarehouseInfo(currentInfo);
                // A bill with null ProdInfos is inserted as a header only.
                if (currentInfo.ProdInfos != null)
                {
                    foreach (var item in currentInfo.ProdInfos)
                    {
                        // Each row takes the bill's BillNo as its foreign key before insertion.
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfOutWarehouse(item);
                    }
                }
                scope.Complete();
            }
        }

        private void UpdateOutWarehouseBillInfo(OutWarehouseBillInfo currentInfo)
        {
            // The stored rows are read before the unit of work opens, then marked deleted one by
            // one, and the current ProdInfos are inserted afresh, so an edit replaces the whole
            // row set rather than diffing it; ProdInfos must not be null here, since Any throws on
            // null.
            List<ProdInfoOfOutWarehouse> oldList = GetProdInfoOfOutWarehouseBills(currentInfo.BillNo);
            using (var scope = new UnitOfWork())
            {
                _billInfoRepository.UpdateOutWarehouseInfo(currentInfo);
                foreach (var i in oldList)
                {
                    i.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfOutWarehouse(i);
                }
                if (currentInfo.ProdInfos.Any())
                {
                    foreach (var item in currentInfo.ProdInfos)
                    {
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfOutWarehouse(item);
                    }
                }
                scope.Complete();
            }
        }

        private void DeleteOutWarehouseBillInfo(OutWarehouseBillInfo currentInfo)
        {
            // Both the rows and the header are soft-deleted by setting IsDeleted and updating,
            // with UpdatedTime stamped to local time; nothing is removed from storage here.
            List<ProdInfoOfOutWarehouse> oldList = GetProdInfoOfOutWarehouseBills(currentInfo.BillNo);
            using (var scope = new UnitOfWork())
            {
                foreach (var i in oldList)
                {
                    i.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfOutWarehouse(i);
                }
                currentInfo.UpdatedTime = DateTime.Now;
                currentInfo.IsDeleted = true;
                _billInfoRepository.UpdateOutWarehouseInfo(currentInfo);
                scope.Complete();
            }
        }

        public WarehouseInfo GetWareHouseInfobByProd(string prodNo)
        {
            return _billInfoRepository.GetWareHouseInfobByProd(prodNo);
        }

        public Tuple<decimal?, decimal?, decimal?,decimal?> GetUnitPriceInfoByProd(string prodNo)
        {
            // Items one and two of the result come straight from this repository pair; item three
            // is always null, and item four is the average inbound price.
            var unitPricePair = _billInfoRepository.GetUnitPriceInfoByProd(prodNo);

            #region 单价计算
            var productInfo=ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(prodNo);
            ClassFactory.GetInstance<IProdInfoService>().GetMirror(productInfo, true);
            var totalAmount = _billInfoRepository.GetTotalEnterWarehouseAmount(prodNo);
            var totalQuantity = _billInfoRepository.GetTotalEnterWarehouseQuantity(prodNo);

            decimal? avgPrice =new decimal?(0);
            // The average price is total inbound amount divided by total inbound quantity, rounded
            // by Round.AvgPrice; for example, 1200 over 300 gives 4 before rounding. It stays null
            // when either total is missing or the quantity is zero, which also avoids a division
            // by zero.
            if (!totalAmount.HasValue || !totalQuantity.HasValue)
            {
                avgPrice = null;
            }
            else
            {
                var p = totalAmount.Value;
                var q = totalQuantity.Value;
                if (q == 0)
                {
                    avgPrice = null;
                }
                else
                {
                    avgPrice = Round.AvgPrice(p / q);
                }
            }
            #endregion 单价计算

            return new Tuple<decimal?, decimal?, decimal?, decimal?>(unitPricePair.Item1, unitPricePair.Item2,null, avgPrice);
        }

        public decimal GetAllBillAmount()
        {
            return _billInfoRepository.GetAllBillAmount();
        }

        public OutWarehouseBillInfo GetLatestBillInfo()
        {
            return _billInfoRepository.GetLatestBillInfo();
        }

        public decimal? GetProdLatestPrice(string prodNo)
        {
            return _billInfoRepository.GetProdLatestPrice(prodNo);
        }

        public Dictionary<string, decimal> GetProdsDeltaQuantity(OutWarehouseBillInfo currentInfo, bool isDelete)
        {
            // Fixed to false on every call and passed to each WarehouseUtility helper.
            var isBanlanceOut = false;
            if (isDelete)
            {
                // A delete uses the rows held on the bill, a new bill (Id exactly zero) uses the
                // UI rows alone, and an edit compares the UI rows with the rows currently stored
                // for its BillNo.
                return WarehouseUtility.GetProdsDeltaQuantityForDelete(currentInfo.ProdInfos, isBanlanceOut);
            }
            if (currentInfo.Id == 0)
            {
                return WarehouseUtility.GetProdsDeltaQuantityForNew(currentInfo.UIProdInfos, isBanlanceOut);
            }
            var oldInfos = GetProdInfoOfOutWarehouseBills(currentInfo.BillNo);
            return WarehouseUtility.GetProdsDeltaQuantityForModify(currentInfo.UIProdInfos, oldInfos, isBanlanceOut);
        }

        public IEnumerable<OutWarehouseBillInfo> GetAll(bool isJustPart = false)
        {
            // isJustPart selects paging, and the page size is then taken from the app setting.
            return GetViewList(isJustPart, 0, 1000);
        }

        public int GetCount()
        {
            // Deleted bills are excluded from the count.
            return GetRowCount(false);
        }
    }
}
