/*
 * Manages warehouse entry bills: each bill header and its product lines are stored through two
 * repositories, with soft deletion and an in-memory Cache<EnterWarehouseBillInfo> kept in step.
 * SaveWithCache is the main write path. It clears placeholder names, then inserts, updates or
 * soft-deletes the bill depending on Id and IsDeleted. It then updates the cache and applies
 * per-product stock changes through the warehouse service, all in one UnitOfWork.
 * GetProdsDeltaQuantity computes those stock changes beforehand from the stored lines.
 * UpdateProdLatestEnterWarehousePrice writes each product's latest entry price back to the product
 * table, and GetRelativeEntity fills a bill's supplier, contacts, lines and purchase order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Data.Service
{
    public class EnterWarehouseBillInfoService : IEnterWarehouseBillInfoService, ICommonHandler<EnterWarehouseBillInfo>, ICacheService<EnterWarehouseBillInfo>
    {
        /// <summary>
        /// Not readonly, because GetListByCondition creates a repository here if the injected one
        /// is null.
        /// </summary>
        private IEnterWarehouseBillInfoRepository _billInfoRepository;
        private readonly ISupplierInfoService _supplierInfoService;
        private readonly IProdInfoOfEnterWarehouseRepository _prodInfoOfRepository;
        private readonly IProdInfoRepository _baseProdInfoOfRepository;
        private readonly IWarehouseInfoService _warehouseInfoService;

        public EnterWarehouseBillInfoService(IEnterWarehouseBillInfoRepository billInfoRepository,
            IProdInfoOfEnterWarehouseRepository prodInfoOfReceiverRepository,IProdInfoRepository baseProdInfoOfRepository, ISupplierInfoService supplierInfoService,IWarehouseInfoService warehouseInfoService)
        {
            _billInfoRepository = billInfoRepository;
            _supplierInfoService = supplierInfoService;
            _prodInfoOfRepository = prodInfoOfReceiverRepository;
            _baseProdInfoOfRepository = baseProdInfoOfRepository;
            _warehouseInfoService = warehouseInfoService;
        }
        #region 公共方法
        public IEnumerable<EnterWarehouseBillInfo> GetViewList(bool ispage=false,int page=0, int resultsPerPage = 1000)
        {
            // Paged reads replace the resultsPerPage argument with the configured first-load
            // count. Unpaged reads always ask for page 0 with 1000 rows, whatever arguments were
            // passed.
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().EnterwarehouseFirstLoadCount;
                return _billInfoRepository.GetViewList(true, page, resultsPerPage);
            }
            return _billInfoRepository.GetViewList(false, 0, 1000);
        }
        public EnterWarehouseBillInfo GetRelativeEntity(EnterWarehouseBillInfo current)
        {
            // A null bill, or one not yet saved (Id 0 or below), yields null instead of the input.
            if (current == null || current.Id <= 0)
            {
                return null;
            }
            // Fills the same object in place. The supplier is looked up by FK_SUPPLIER_NO, and
            // that supplier's main contacts are loaded only when a supplier was found.
            current.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(current.FK_SUPPLIER_NO);
            if (current.SupplierInfo != null)
            {
                current.SupplierInfo.ContacterInfos = _supplierInfoService.GetMainContacterInfos(current.SupplierInfo.SupplierNo, false).ToList();
            }
            // Lines are loaded by BillNo, not by Id, so BillNo must be set.
            current.ProdInfos = GetProdInfoOfEnterWarehouseBills(current.BillNo);
            // The purchase order is looked up by its BillNo column against
            // FK_PURCHASE_ORDER_BILL_NO; with no match the property becomes null.
            current.PurchaseOrderBillInfo = GetListByCondition<PurchaseOrderBillInfo>("BillNo",current.FK_PURCHASE_ORDER_BILL_NO).FirstOrDefault();
            return current;
        }
        public List<ProdInfoOfEnterWarehouse> GetProdInfoOfEnterWarehouseBills(string billNo)
        {
            return _prodInfoOfRepository.GetProdInfoOfEnterWarehouseBills(billNo);
        }
        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity
        {
            if (_billInfoRepository == null)
            {
                _billInfoRepository = new EnterWarehouseBillInfoRepository();
            }
            return _billInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }
        /// <summary>
        /// A null maximum from the repository is returned as 0.
        /// </summary>
        public long GetMaxCount()
        {
            //当可以取到最大条数不为空时
            return _billInfoRepository.GetMaxCount() ?? 0;
        }
        public decimal GetAllBillAmount()
        {
            return _billInfoRepository.GetAllBillAmount();
        }
        /// <summary>
        /// Reloads by BillNo rather than Id and, by default, also fills related data. A bill that
        /// is not found returns null and skips GetRelativeEntity.
        /// </summary>
        public EnterWarehouseBillInfo GetMirror(EnterWarehouseBillInfo item, bool IsRelatedDataInclude = true)
        {
            item = GetListByCondition<EnterWarehouseBillInfo>("BillNo", item.BillNo).FirstOrDefault();
            if (item != null)
            {
                if (IsRelatedDataInclude)
                {
                    item = GetRelativeEntity(item);
                }
            }
            return item;
        }
        public EnterWarehouseBillInfo GetLatestBillInfo()
        {
            // Passes DateTime.MinValue as the date, where IsLatestBill passes the bill's own enter
            // date.
            return _billInfoRepository.GetLatestBillInfo(DateTime.MinValue);
        }
        #endregion

        #region 管理界面使用的方法
        public List<WarehouseInfo> SaveWithCache(EnterWarehouseBillInfo currentInfo,
            Dictionary<string, decimal> prodsDeltaQuantity)
        {
            var results = new List<WarehouseInfo>();
            // A null bill writes nothing and returns an empty list, so no stock is changed.
            if (currentInfo == null) return results;
            using (var unitWork = new UnitOfWork())
            {
                // The "无" placeholder chosen in a selection list is stored as an empty string; for
                // example, a project of "无" is saved as "".
                currentInfo.ProjectName = currentInfo.ProjectName == "无" ? "" : currentInfo.ProjectName;
                currentInfo.SupplierContacterName = currentInfo.SupplierContacterName == "无" ? "" : currentInfo.SupplierContacterName;
                // An Id above 0 means a stored bill: with IsDeleted set it is soft-deleted,
                // otherwise it is updated. Any other Id inserts a new bill.
                if (currentInfo.Id > 0)//已存在数据是修改或标记删除
                {
                    if (currentInfo.IsDeleted == true)
                    {
                        DeleteEnterWarehouseBillInfo(currentInfo);
                        // The cache changes as soon as the bill's rows are written, before
                        // UpdateWarehouse and Complete run.
                        Cache<EnterWarehouseBillInfo>.Remove(currentInfo);
                    }
                    else
                    {
                        UpdateEnterWarehouseBillInfo(currentInfo);
                        Cache<EnterWarehouseBillInfo>.Update(currentInfo);
                    }
                }
                else //新增加数据 
                {
                    InsertEnterWarehouseBillInfo(currentInfo);
                    Cache<EnterWarehouseBillInfo>.Add(currentInfo);
                }
                // Stock changes run in the same outer unit of work after the bill is written, and
                // the warehouse rows they return are this method's result.
                results = _warehouseInfoService.UpdateWarehouse(prodsDeltaQuantity);
                unitWork.Complete();
            }
            return results;
        }
        public void Save(List<EnterWarehouseBillInfo> infos)
        {
            using (var unitWork = new UnitOfWork())
            {
                foreach (var info in infos)
                {
                    // Every bill is inserted as new regardless of its Id or IsDeleted.
                    InsertEnterWarehouseBillInfo(info);
                    Cache<EnterWarehouseBillInfo>.Add(info);
                }
                unitWork.Complete();
            }
        }

        public IList<ProdInfoOfEnterWarehouse> GetProdsOfReceverToEnter()
        {
            return _prodInfoOfRepository.GetProdsOfReceverToEnter();
        }

        /// <summary>
        /// The custom bill number comes from the serial number service for the EnterWarehouse
        /// module and the bill's EnterDate, before any row is written. EnterDate must have a value,
        /// or .Value throws InvalidOperationException. Each line's FK_BILL_NO is set from BillNo
        /// after the header insert, and a null ProdInfos inserts the header alone.
        /// </summary>
        private void InsertEnterWarehouseBillInfo(EnterWarehouseBillInfo currentInfo)
        {
            //生成订单编号
            currentInfo.BillCustomNo = ClassFactory.GetInstance<ISerialNumService>().GetCustomNo(SystemModule.EnterWarehouse, currentInfo.EnterDate.Value);
            using (var unitWork = new UnitOfWork())
            {
                _billInfoRepository.InsertEnterWarehouseInfo(currentInfo);
                if (currentInfo.ProdInfos != null)
                {
                    foreach (var prodInfo in currentInfo.ProdInfos)
                    {
                        prodInfo.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfEnterWarehouse(prodInfo);
                    }
                }
                unitWork.Complete();
            }
        }
        private void UpdateEnterWarehouseBillInfo(EnterWarehouseBillInfo currentInfo)
        {
            // Stored lines are read before the new ones are written, so the loop below flags only
            // the old rows.
            List<ProdInfoOfEnterWarehouse> dbProdInfos = GetProdInfoOfEnterWarehouseBills(currentInfo.BillNo);
            using (var unitWork = new UnitOfWork())
            {
                _billInfoRepository.UpdateEnterWarehouseInfo(currentInfo);
                // Edits replace lines rather than match them: every stored line is soft-deleted,
                // then every current line is inserted again. For example, a bill with lines A and
                // B edited to A and C ends with the old A and B flagged deleted and new A and C
                // rows.
                foreach (var prodInfo in dbProdInfos)
                {
                    prodInfo.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfEnterWarehouse(prodInfo);
                }
                if (currentInfo.ProdInfos.Any())
                {
                    foreach (var prodInfo in currentInfo.ProdInfos)
                    {
                        prodInfo.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfEnterWarehouse(prodInfo);
                    }
                }
                unitWork.Complete();
            }
        }

        private void DeleteEnterWarehouseBillInfo(EnterWarehouseBillInfo currentInfo)
        {
            List<ProdInfoOfEnterWarehouse> dbProdInfos = GetProdInfoOfEnterWarehouseBills(currentInfo.BillNo);
            using (var unitWork = new UnitOfWork())
            {
                // Soft delete: the header and each stored line get IsDeleted and are written as
                // updates, so no row is removed.
                currentInfo.IsDeleted = true;
                _billInfoRepository.UpdateEnterWarehouseInfo(currentInfo);
                foreach (var prodInfo in dbProdInfos)
                {
                    prodInfo.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfEnterWarehouse(prodInfo);
                }
                unitWork.Complete();
            }
        }

    
        /// <summary>
        /// For a deleted bill, each product's price comes from the line repository. Otherwise
        /// prices change only when this bill counts as the latest.
        /// </summary>
        public Dictionary<string, decimal?> UpdateProdLatestEnterWarehousePrice(EnterWarehouseBillInfo currentInfo)
        {
            if (currentInfo.IsDeleted == true)
            {
                return UpdateProdLatestEnterWarehousePriceForDelete(currentInfo);
            }
            return UpdateProdLatestEnterWarehousePriceForAddOrUpdate(currentInfo);
        }

        private Dictionary<string, decimal?> UpdateProdLatestEnterWarehousePriceForDelete(EnterWarehouseBillInfo currentInfo)
        {
            Dictionary<string, decimal?> result = new Dictionary<string, decimal?>();
            // Keys are product numbers, so a product on two lines appears once, holding the value
            // from its last line.
            foreach (var prodInfo in currentInfo.ProdInfos)
            {
                // The repository is asked for the product's latest entry price given this bill's
                // number. That value, which may be null, is written to the product and returned.
                var currentUnitPrice = _prodInfoOfRepository.GetProdLatestEnterWarehousePrice(prodInfo.FK_PROD_NO,
                    currentInfo.BillNo);
                _baseProdInfoOfRepository.UpdateLatestEnterWarehousePrice(prodInfo.FK_PROD_NO, currentUnitPrice);
                result[prodInfo.FK_PROD_NO] = currentUnitPrice;
            }
            return result;
        }
        private Dictionary<string, decimal?> UpdateProdLatestEnterWarehousePriceForAddOrUpdate(EnterWarehouseBillInfo currentInfo)
        {
            Dictionary<string, decimal?> result = new Dictionary<string, decimal?>();
            // A bill that is not the latest leaves prices untouched and returns an empty
            // dictionary.
            if (IsLatestBill(currentInfo))
            {
                foreach (var prodInfo in currentInfo.ProdInfos)
                {
                    // When a product is on several lines, the last line's unit price is the one
                    // kept.
                    _baseProdInfoOfRepository.UpdateLatestEnterWarehousePrice(prodInfo.FK_PROD_NO, prodInfo.UnitPrice);
                    result[prodInfo.FK_PROD_NO] = prodInfo.UnitPrice;
                }
            }
            return result;
        }

        private bool IsLatestBill(EnterWarehouseBillInfo currentInfo)
        {
            // EnterDate must have a value; the repository uses it to find the latest bill to
            // compare against.
            var lastBillInfo = _billInfoRepository.GetLatestBillInfo(currentInfo.EnterDate.Value);
            if (lastBillInfo == null)
            {
                // With no earlier bill to compare, this bill counts as the latest.
                return true;
            }
            if (currentInfo.BillNo == lastBillInfo.BillNo)
            {
                return true;//编辑入库单时，需要返回编辑的内容
            }
            // Both the enter date and the added time must be at least the latest bill's. For
            // example, a bill entered the same day but added at 10:00, against 09:00, counts as
            // latest, while a later enter date with an earlier added time does not. If any of the
            // four values is null, the lifted >= is false and the bill is not the latest.
            if (currentInfo.EnterDate >= lastBillInfo.EnterDate && currentInfo.AddedTime >= lastBillInfo.AddedTime)
            {
                return true;
            }
            return false;
        }
        public decimal? GetProdLatestPrice(string prodNo)
        {
            return _billInfoRepository.GetProdLatestPrice(prodNo);
        }


        /// <summary>
        /// 当前订单出入库信息改变的变量数
        /// </summary>
        public Dictionary<string, decimal> GetProdsDeltaQuantity(EnterWarehouseBillInfo currentInfo, bool isDelete)
        {
            // Always true here, so every utility call is asked to send its message.
            var isSendMessage = true;
            if (isDelete)
            {
                // A delete reverses the bill's own ProdInfos.
                return WarehouseUtility.GetProdsDeltaQuantityForDelete(currentInfo.ProdInfos, isSendMessage);
            }
            if (currentInfo.Id == 0)
            {
                // An Id of 0 means a new bill, so all UI lines count as added.
                return WarehouseUtility.GetProdsDeltaQuantityForNew(currentInfo.UIProdInfos, isSendMessage);
            }
            // For an edit, the UI lines are compared with the lines currently stored under BillNo.
            // The deltas are therefore taken before SaveWithCache, which receives them as its
            // argument, rewrites those lines.
            var originalProdInfos = GetProdInfoOfEnterWarehouseBills(currentInfo.BillNo);
            return WarehouseUtility.GetProdsDeltaQuantityForModify(currentInfo.UIProdInfos, originalProdInfos, isSendMessage);
        }
        #endregion

        #region 测试界面使用的方法
        public IEnumerable<EnterWarehouseBillInfo> GetAll(bool isJustPart =false)
        {
            // isJustPart selects the paged read, which uses page 0 and the configured first-load
            // count.
            return GetViewList(isJustPart, 0, 1000);
        }

        public int GetCount()
        {
            // Counts rows without deleted ones, the GetRowCount default.
            return GetRowCount();
        }
        #endregion
    }
}
