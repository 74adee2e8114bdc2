/*
 * Keeps shared in-memory lists of products, suppliers, contracts, purchase, quote, inquiry,
 * payment, invoice, receipt, return and stock bills, fills each from its service, and announces
 * changes through one event per list. LoadData fills every list in a fixed order at startup, then
 * sets SysHelper.Canmodify and signals its wait handle. Most lists use one of two patterns. The
 * first is a BackGroundLoad/UILoad/...lock trio that compares the cached count with the service
 * row count and an AppSetting threshold. The second is a LoadXxx/RefreshData pair that refills the
 * existing list instance under its own lock. Product and supplier loads fetch contracts first to
 * set IsContracted, and services beyond the four passed to the constructor are resolved lazily
 * from ClassFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using PaymentrecordInfo = Quabevo.Data.Entity.PaymentrecordInfo;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Holds one cached list per document type, plus a lock object and a change event for most of
    /// them. Callers read the public list properties directly, so refills done with Clear and
    /// AddRange reach anyone already holding the list. Paths that assign a new list instead leave
    /// old references pointing at the previous contents.
    /// </summary>
    public class ListDataFactory
    {
        #region 构造函数

        protected IProdInfoService _infoService;
        protected ISupplierInfoService _supplierInfoService;
        protected IPurchaseOrderService _purchaseOrderService;
        protected IContractService _contractService;
        /// <summary>
        /// Holds the *FirstLoadCount thresholds. Above a threshold the background loader fetches
        /// the list at startup; at or below it the list is fetched once, on the first UI request.
        /// </summary>
        protected AppSetting appSetting;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ListDataFactory(IProdInfoService infoService,
            ISupplierInfoService supplierInfoService,
            IPurchaseOrderService purchaseOrderService,
            IContractService contractService)
        {
            _infoService = infoService;
            _supplierInfoService = supplierInfoService;
            _purchaseOrderService = purchaseOrderService;
            _contractService = contractService;
            // Loaded once per instance, here, and then only read through appSetting.
            appSetting = AppSetting.LoadData();
        }
        #endregion

        #region 单例模式

        /// <summary>
        /// Guards creation of _instance only; the cached lists have their own lock objects.
        /// </summary>
        private static object obj = new object();
        private static ListDataFactory _instance = null;
        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists. The
        /// inner test stops two threads that both saw null from each creating an instance. The
        /// object is built through ClassFactory rather than with new.
        /// </summary>
        public static ListDataFactory GetInstance()
        {
            if (_instance == null)
            {
                lock (obj)
                {
                    if (_instance == null)
                    {
                        _instance = ClassFactory.GetInstance<ListDataFactory>();
                    }
                }
            }
            return _instance;
        }
        #endregion

        /// <summary>
        /// Startup fill. The first nine calls only fetch when their list is above its threshold.
        /// The five stock-side calls follow the startup rules of their Load methods. No exception
        /// is caught here, so a failing service call skips the final two steps and leaves the wait
        /// handle unsignalled.
        /// </summary>
        public void LoadData()
        {
            // Runs first. Its RefreshContractStatus call already loads contracts through
            // UILoadContractInfos, before BackGroundLoadContractInfos runs.
            BackGroundLoadpros();
            BackGroundLoadSupplierInfos();
            BackGroundLoadContractInfos();
            BackGroundLoadPurchaseRequisitionBillInfos();
            BackGroundLoadPurchaseOrderBillInfos();
            BackGroundLoadInquireBillInfos();
            BackGroundLoadQuoteBillInfos();
            BackGroundLoadPaymentInfos();
            BackGroundLoadInvoiceInfos();

            // With isOtherModulelLoad false and isRefresh true, each of these fetches only above
            // its threshold. Each still raises its DataLoaded event with RefreshData, even when
            // nothing was fetched.
            LoadReceivers(false, true);
            LoadReturnedBills(false, true);
            LoadEnterWarehouseBills(false, true);
            LoadOutWarehouseBills(false, true);
            LoadCheckWarehouseBills(false, true);

            // Reached only after every load above has returned. Anything blocked on
            // canmodifyWaitHanlder is released by the Set that follows.
            SysHelper.Canmodify = true;
            SysHelper.canmodifyWaitHanlder.Set();
        }
        #region 单据

        #region 盘点单

        /// <summary>
        /// Filled on first access through CheckWarehouseService and reused after that.
        /// </summary>
        private ICheckWarehouseBillInfoService _checkWarehouseService;

        private ICheckWarehouseBillInfoService CheckWarehouseService
        {
            get { return _checkWarehouseService ?? (_checkWarehouseService = ClassFactory.GetInstance<ICheckWarehouseBillInfoService>()); }
        }
        /// <summary>
        /// Null until the first load that stores rows. RefreshData refills the same instance
        /// afterwards, so references handed out earlier see new rows.
        /// </summary>
        public List<CheckWarehouseBillInfo> CheckWarehouseBillInfos { get; set; }
        /// <summary>
        /// Two modes. With isOtherModulelLoad false (the startup path), it fetches only when the
        /// row count exceeds CheckWarehouseFirstLoadCount, and always ends by calling
        /// RefreshCheckWarehouseBills with RefreshData. Otherwise, a cache whose count equals the
        /// row count is returned as is. Resert refetches, and OtherModule fetches when the cache is
        /// null or short. Any other loadType leaves the cache unchanged. The result is null if
        /// nothing has been stored yet.
        /// </summary>
        public List<CheckWarehouseBillInfo> LoadCheckWarehouseBills(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            if (!isOtherModulelLoad)
            {
                // This count becomes RefreshData's target, so a cache that already holds at least
                // this many rows is not replaced.
                var count = CheckWarehouseService.GetRowCount();
                if (count > appSetting.CheckWarehouseFirstLoadCount)
                {
                    var tempInfos = CheckWarehouseService.GetViewList(false, 0, 1000).ToList();
                    RefreshData(tempInfos, count);
                }
                // Raised whenever isRefresh is true, even if the count was at or below the
                // threshold and nothing was fetched.
                RefreshCheckWarehouseBills(isRefresh, DataRoutedType.RefreshData);
                return CheckWarehouseBillInfos;
            }

            // Equal counts are treated as up to date, so edits that leave the row count unchanged
            // are not picked up by this method.
            int totalCount = CheckWarehouseService.GetRowCount();
            if (CheckWarehouseBillInfos != null && CheckWarehouseBillInfos.Count == totalCount)
            {
                RefreshCheckWarehouseBills(isRefresh);
                return CheckWarehouseBillInfos;
            }

            if (loadType == LoadType.Resert)
            {
                var list = CheckWarehouseService.GetViewList(true, 0, 1000).ToList();
                // The target here is the database row count. Example: with a cache of 40 and
                // totalCount 50, the cache is cleared and refilled with the fetched rows. With a
                // cache of 60, RefreshData returns early and the 60 rows stay.
                RefreshData(list, totalCount);
                RefreshCheckWarehouseBills(isRefresh);
            }
            else if (loadType == LoadType.OtherModule)
            {
                // Only this branch and Resert fetch; the OtherModule branch raises no event.
                if (CheckWarehouseBillInfos == null || CheckWarehouseBillInfos.Count < totalCount)
                {
                    var tempInfos = CheckWarehouseService.GetViewList(false, 0, 1000).ToList();
                    // The target here is the number of rows just fetched, not the row count.
                    // Example: with a cache of 40, a fetch of 45 replaces it, while a fetch of 40
                    // or fewer keeps the existing 40. A null cache always becomes a new list.
                    RefreshData(tempInfos, tempInfos.Count);
                }
            }

            return CheckWarehouseBillInfos;
        }

        /// <summary>
        /// Serialises the RefreshData refill of the stock-check list only. Reads of
        /// CheckWarehouseBillInfos elsewhere take no lock.
        /// </summary>
        private readonly object _checkWarehouseLock = new object();

        /// <summary>
        /// One of five RefreshData overloads, chosen by element type, each with its own lock. The
        /// count is rechecked inside the lock, so when two loads race, the second sees the first
        /// one's rows and returns. A refill reuses the existing list instead of assigning a new
        /// one.
        /// </summary>
        private void RefreshData(IEnumerable<CheckWarehouseBillInfo> tempInfos, int totalCount)
        {
            lock (_checkWarehouseLock)
            {
                // A cache at or above totalCount is left alone, including a cache that holds more
                // rows than the target.
                if (CheckWarehouseBillInfos != null && CheckWarehouseBillInfos.Count >= totalCount)
                    return;

                // Clear, not reassignment, keeps the same List instance for every holder of the
                // old reference. A new list is created only on the very first fill.
                if (CheckWarehouseBillInfos != null)
                    CheckWarehouseBillInfos.Clear();
                else
                    CheckWarehouseBillInfos = new List<CheckWarehouseBillInfo>();

                CheckWarehouseBillInfos.AddRange(tempInfos);
            }
        }

        /// <summary>
        /// Only raises the event and never loads anything. loadData is passed through as the args'
        /// DataRoutedType and defaults to LoadData.
        /// </summary>
        public void RefreshCheckWarehouseBills(bool isNeedRefresh = false, DataRoutedType loadData = DataRoutedType.LoadData)
        {

            if (isNeedRefresh && CheckWarehouseDataLoaded != null)
            {
                CheckWarehouseDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
            }
        }

        public event DataRoutedEventHandler CheckWarehouseDataLoaded;
        #endregion

        #region 合同

        /// <summary>
        /// Raised with LoadData after a background load and with RefreshData by RefreshContract.
        /// </summary>
        public event DataRoutedEventHandler ContractDataLoaded;
        public List<ContractInfo> ContractInfos { get; set; }

        /// <summary>
        /// When its threshold test passes, it fetches contracts, stores them through
        /// LoadContractInfoslock in other-module mode, and raises ContractDataLoaded with LoadData.
        /// Otherwise it does nothing and raises no event.
        /// </summary>
        public void BackGroundLoadContractInfos()
        {
            if (_infoService.GetRowCount() > appSetting.ContractFirstLoadCount)
            {
                LoadContractInfoslock(_contractService.GetContracts(false, 0, 1000).ToList());
                if (ContractDataLoaded != null)
                {
                    ContractDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }
        /// <summary>
        /// At or below ContractFirstLoadCount rows, the list is fetched once and then always
        /// returned from the cache, even if rows are added later while the count stays under the
        /// threshold. Above it, OtherModule reuses the cache only when the counts match and
        /// otherwise refetches. Resert always refetches but replaces a non-null cache only when it
        /// is short. Any other loadType returns the cache unchanged, possibly null.
        /// </summary>
        public List<ContractInfo> UILoadContractInfos(LoadType loadType = LoadType.OtherModule)
        {
            // GetRowCount is queried again in the OtherModule test and inside
            // LoadContractInfoslock, so one call can count rows up to three times.
            if (_contractService.GetRowCount() <= appSetting.ContractFirstLoadCount)
            {
                if (ContractInfos == null)
                {
                    ContractInfos = _contractService.GetContracts(false, 0, 1000).ToList();
                }
                return ContractInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (ContractInfos != null && ContractInfos.Count == _contractService.GetRowCount())
                {
                    return ContractInfos;
                }
                return LoadContractInfoslock(_contractService.GetContracts(false, 0, 1000).ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadContractInfoslock(_contractService.GetContracts(true, 0, 1000).ToList(), false);
            }

            return ContractInfos;
        }
        /// <summary>
        /// Used by both RefreshContractStatus overloads, so any product or supplier load may
        /// trigger a contract fetch.
        /// </summary>
        public List<ContractInfo> OtherModelLoadContractInfos()
        {
            return UILoadContractInfos(LoadType.OtherModule);
        }
        /// <summary>
        /// Serialises LoadContractInfoslock only; UILoadContractInfos assigns ContractInfos
        /// directly below the threshold without it.
        /// </summary>
        object contractobj = new object();

        /// <summary>
        /// Decides how a freshly fetched list lands in the cache. A non-null cache with fewer items
        /// than the row count is refilled in place and returned. Otherwise, other-module callers
        /// swap in the new list object, and Resert callers (isothermodule false) adopt it only when
        /// the cache is null. Example: cache 30 and rows 35 gives an in-place refill. Cache 35 and
        /// rows 35 with true gives a new reference, and with false the old list stays and the
        /// fetched one is discarded.
        /// </summary>
        public List<ContractInfo> LoadContractInfoslock(List<ContractInfo> _ContractInfos, bool isothermodule = true)
        {
            lock (contractobj)
            {
                // The row count is read while the lock is held, so the service call runs inside
                // the lock.
                if (ContractInfos != null && ContractInfos.Count < _contractService.GetRowCount())
                {
                    ContractInfos.Clear();
                    ContractInfos.AddRange(_ContractInfos);
                    return ContractInfos;
                }

                if (isothermodule)
                {
                    ContractInfos = _ContractInfos;
                }

                else if (ContractInfos == null)
                {
                    ContractInfos = _ContractInfos;
                }
            }
            return ContractInfos;
        }
        /// <summary>
        /// Notification only, with RefreshData; the cached contracts are not touched.
        /// </summary>
        public void RefreshContract()
        {
            if (ContractDataLoaded != null)
            {
                ContractDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
            }
        }

        #endregion

        #region 入库单

        /// <summary>
        /// Filled on first access through EnterWarehouseService.
        /// </summary>
        private IEnterWarehouseBillInfoService _enterWarehouseService;

        private IEnterWarehouseBillInfoService EnterWarehouseService
        {
            get { return _enterWarehouseService ?? (_enterWarehouseService = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>()); }
        }
        public List<EnterWarehouseBillInfo> EnterWarehouseBillInfos { get; set; }
        /// <summary>
        /// Same decision tree as LoadCheckWarehouseBills, using EnterwarehouseFirstLoadCount, the
        /// stock-in RefreshData overload and EnterWarehouseDataLoaded.
        /// </summary>
        public List<EnterWarehouseBillInfo> LoadEnterWarehouseBills(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            if (!isOtherModulelLoad)
            {
                var count = EnterWarehouseService.GetRowCount();
                if (count > appSetting.EnterwarehouseFirstLoadCount)
                {
                    var tempInfos = EnterWarehouseService.GetViewList(false, 0, 1000).ToList();
                    // A cache already at or above the current row count is kept.
                    RefreshData(tempInfos, count);
                }
                RefreshEnterWarehouseBills(isRefresh, DataRoutedType.RefreshData);
                return EnterWarehouseBillInfos;
            }

            int totalCount = EnterWarehouseService.GetRowCount();
            // Counts match, so the fetch is skipped; the event is raised only if isRefresh is
            // true.
            if (EnterWarehouseBillInfos != null && EnterWarehouseBillInfos.Count == totalCount)
            {
                RefreshEnterWarehouseBills(isRefresh);
                return EnterWarehouseBillInfos;
            }

            if (loadType == LoadType.Resert)
            {
                var list = EnterWarehouseService.GetViewList(true, 0, 1000).ToList();
                // Example: with a cache of 10 and 12 rows, the cache is refilled; with a cache of
                // 15, it is kept.
                RefreshData(list, totalCount);
                RefreshEnterWarehouseBills(isRefresh);
            }
            else if (loadType == LoadType.OtherModule)
            {
                if (EnterWarehouseBillInfos == null || EnterWarehouseBillInfos.Count < totalCount)
                {
                    var tempInfos = EnterWarehouseService.GetViewList(false, 0, 1000).ToList();
                    // A cache that already holds at least as many rows as were just fetched is
                    // kept.
                    RefreshData(tempInfos, tempInfos.Count);
                }
            }

            return EnterWarehouseBillInfos;
        }

        /// <summary>
        /// Guards the stock-in refill only; SaveData below takes no lock.
        /// </summary>
        private readonly object _enterwarehouseLock = new object();

        /// <summary>
        /// Same guarded in-place refill as the other RefreshData overloads, applied to stock-in
        /// bills.
        /// </summary>
        private void RefreshData(IEnumerable<EnterWarehouseBillInfo> tempInfos, int totalCount)
        {
            lock (_enterwarehouseLock)
            {
                if (EnterWarehouseBillInfos != null && EnterWarehouseBillInfos.Count >= totalCount)
                    return;

                if (EnterWarehouseBillInfos != null)
                    EnterWarehouseBillInfos.Clear();
                else
                    EnterWarehouseBillInfos = new List<EnterWarehouseBillInfo>();

                EnterWarehouseBillInfos.AddRange(tempInfos);
            }
        }

        /// <summary>
        /// Raises EnterWarehouseDataLoaded with the given type only when isNeedRefresh is true; it
        /// loads nothing.
        /// </summary>
        public void RefreshEnterWarehouseBills(bool isNeedRefresh = false, DataRoutedType loadData = DataRoutedType.LoadData)
        {

            if (isNeedRefresh && EnterWarehouseDataLoaded != null)
            {
                EnterWarehouseDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
            }
        }

        /// <summary>
        /// Upserts one bill into the cache by Id. An existing entry is replaced at its old
        /// position, and a new one is appended. If the cache was never loaded, the call does
        /// nothing and the bill appears only after a later load. Example: if Id 7 sits at index 2,
        /// it is removed and the new object is inserted back at index 2.
        /// </summary>
        public void SaveData(EnterWarehouseBillInfo info)
        {
            if (EnterWarehouseBillInfos == null) return;

            var bill = EnterWarehouseBillInfos.FirstOrDefault(x => x.Id == info.Id);
            if (bill != null)
            {
                // The index is taken before Remove so that Insert puts the replacement where the
                // old entry was.
                var indexOf = EnterWarehouseBillInfos.IndexOf(bill);
                EnterWarehouseBillInfos.Remove(bill);
                EnterWarehouseBillInfos.Insert(indexOf, info);
            }
            else
            {
                EnterWarehouseBillInfos.Add(info);
            }
        }
        public event DataRoutedEventHandler EnterWarehouseDataLoaded;
        #endregion

        #region 收票单

        private IInvoiceService _InvoiceBillInfoService;
        /// <summary>
        /// Serialises LoadInvoiceInfoslock only.
        /// </summary>
        object invoiceLockObj = new object();

        private IInvoiceService InvoiceBillInfoService
        {
            get { return _InvoiceBillInfoService ?? (_InvoiceBillInfoService = ClassFactory.GetInstance<IInvoiceService>()); }
        }
        public List<InvoiceBillInfo> InvoiceBillInfos { get; set; }
        public event DataRoutedEventHandler InvoiceBillInfoDataLoaded;

        /// <summary>
        /// Above InvoiceFirstLoadCount rows, it fetches invoices with isForRowCount false and the
        /// remaining parameters at their defaults, stores them other-module style, and raises
        /// InvoiceBillInfoDataLoaded with LoadData.
        /// </summary>
        public void BackGroundLoadInvoiceInfos()
        {
            if (InvoiceBillInfoService.GetRowCount() > appSetting.InvoiceFirstLoadCount)
            {
                LoadInvoiceInfoslock(InvoiceBillInfoService.GetViewList(isForRowCount: false).ToList());
                if (InvoiceBillInfoDataLoaded != null)
                {
                    InvoiceBillInfoDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }
        /// <summary>
        /// Same placement rules as LoadContractInfoslock. A short non-null cache is refilled in
        /// place. Otherwise the new list replaces the cache when isothermodule is true, or only a
        /// null cache when it is false.
        /// </summary>
        public List<InvoiceBillInfo> LoadInvoiceInfoslock(List<InvoiceBillInfo> selectedBillInfos, bool isothermodule = true)
        {
            lock (invoiceLockObj)
            {
                if (InvoiceBillInfos != null && InvoiceBillInfos.Count < InvoiceBillInfoService.GetRowCount())
                {
                    InvoiceBillInfos.Clear();
                    InvoiceBillInfos.AddRange(selectedBillInfos);
                    return InvoiceBillInfos;
                }

                if (isothermodule)
                {
                    InvoiceBillInfos = selectedBillInfos;
                }

                else if (InvoiceBillInfos == null)
                {
                    InvoiceBillInfos = selectedBillInfos;
                }
            }
            return InvoiceBillInfos;
        }

        /// <summary>
        /// Same shape as UILoadContractInfos: below the threshold the list is fetched once, and
        /// above it OtherModule refetches unless the counts match. Resert calls GetViewList with a
        /// positional true instead of the named isForRowCount false.
        /// </summary>
        public List<InvoiceBillInfo> UILoadInvoiceBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (InvoiceBillInfoService.GetRowCount() <= appSetting.InvoiceFirstLoadCount)
            {
                if (InvoiceBillInfos == null)
                {
                    InvoiceBillInfos = InvoiceBillInfoService.GetViewList(isForRowCount: false).ToList();
                }
                return InvoiceBillInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (InvoiceBillInfos != null && InvoiceBillInfos.Count == InvoiceBillInfoService.GetRowCount())
                {
                    return InvoiceBillInfos;
                }
                return LoadInvoiceInfoslock(InvoiceBillInfoService.GetViewList(isForRowCount: false).ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadInvoiceInfoslock(InvoiceBillInfoService.GetViewList(true).ToList(), false);
            }

            return InvoiceBillInfos;
        }

        /// <summary>
        /// Chooses LoadData while the cache is still null and RefreshData once it exists. Nothing
        /// is raised unless isNeedRefresh is true.
        /// </summary>
        public void RefreshInvoiceBillInfos(bool isNeedRefresh = false)
        {
            if (isNeedRefresh && InvoiceBillInfoDataLoaded != null)
            {
                var type = InvoiceBillInfos == null ? DataRoutedType.LoadData : DataRoutedType.RefreshData;
                InvoiceBillInfoDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = type });
            }
        }

        #endregion

        #region 询价单

        private IInquireService _inquireService;
        /// <summary>
        /// Serialises LoadInquireBillInfoslock only.
        /// </summary>
        object lockInquire = new object();

        private IInquireService InquireService
        {
            get { return _inquireService ?? (_inquireService = ClassFactory.GetInstance<IInquireService>()); }
        }
        public List<InquireBillInfo> InquireBillInfos { get; set; }

        public event DataRoutedEventHandler InquireDataLoaded;
        /// <summary>
        /// Raises nothing while the cache is null; the default type is RefreshData.
        /// </summary>
        public void RefreshInquires(DataRoutedType loadData = DataRoutedType.RefreshData)
        {
            if (InquireBillInfos != null && InquireDataLoaded != null)
                InquireDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
        }

        /// <summary>
        /// Replaces the cached bill that has the same BillNo, or adds it if absent. The new entry
        /// always goes to the end, so an edited bill moves to the last position. The cache must
        /// already be loaded, because a null list makes the lookup throw.
        /// </summary>
        public void RefreshInquire(InquireBillInfo billInfo)
        {
            var tmpInquireInfo = InquireBillInfos.FirstOrDefault(x => x.BillNo == billInfo.BillNo);
            if (tmpInquireInfo != null)
            {
                InquireBillInfos.Remove(tmpInquireInfo);
            }
            InquireBillInfos.Add(billInfo);
        }

        public List<InquireBillInfo> OtherModelLoadInquireInfos()
        {
            return UILoadInquireBillInfos(LoadType.OtherModule);
        }

        /// <summary>
        /// Unlike the other background loaders, it also refetches when an existing cache is shorter
        /// than the row count. It raises InquireDataLoaded with LoadData whenever the cache is
        /// non-null, even if nothing was fetched. Example: with a null cache, threshold 100 and 80
        /// rows, there is no fetch and no event. With a cache of 80 and 90 rows, it fetches,
        /// refills in place and raises the event.
        /// </summary>
        public void BackGroundLoadInquireBillInfos()
        {
            if ((InquireBillInfos == null && this.InquireService.GetRowCount() > appSetting.InquireFirstLoadCount)
                || (InquireBillInfos != null && this.InquireService.GetRowCount() > InquireBillInfos.Count()))
            {
                // _inquireService is read directly. It is non-null here because, on every path
                // that reaches this point, the condition above has already gone through the
                // InquireService property.
                LoadInquireBillInfoslock(_inquireService.GetInquireInfos().ToList());
            }
            if (InquireDataLoaded != null && InquireBillInfos != null)
            {
                InquireDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
            }
        }
        /// <summary>
        /// Below the threshold the list is fetched once and then reused. Unlike contracts, the
        /// equal-count shortcut applies to every loadType, so Resert with an up-to-date count
        /// returns the cache without refetching. OtherModule fetches with GetInquireInfos defaults,
        /// and Resert with (true, 0, 1000).
        /// </summary>
        public List<InquireBillInfo> UILoadInquireBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (this.InquireService.GetRowCount() <= appSetting.InquireFirstLoadCount)
            {
                if (InquireBillInfos == null)
                    InquireBillInfos = this.InquireService.GetInquireInfos().ToList();
                return InquireBillInfos;
            }

            if (InquireBillInfos != null && InquireBillInfos.Count == this.InquireService.GetRowCount())
                return InquireBillInfos;

            if (loadType == LoadType.OtherModule)
                return LoadInquireBillInfoslock(this.InquireService.GetInquireInfos().ToList());

            if (loadType == LoadType.Resert)
                return LoadInquireBillInfoslock(this.InquireService.GetInquireInfos(true, 0, 1000).ToList(), false);

            return InquireBillInfos;
        }

        /// <summary>
        /// Same placement rules as LoadContractInfoslock, written as one combined condition.
        /// Outside the in-place case, the new list is taken when isOtherModule is true or the cache
        /// is null.
        /// </summary>
        public List<InquireBillInfo> LoadInquireBillInfoslock(List<InquireBillInfo> billInfos, bool isOtherModule = true)
        {
            lock (lockInquire)
            {
                if (InquireBillInfos != null && InquireBillInfos.Count < this.InquireService.GetRowCount())
                {
                    InquireBillInfos.Clear();
                    InquireBillInfos.AddRange(billInfos);
                    return InquireBillInfos;
                }

                if (isOtherModule || InquireBillInfos == null)
                    InquireBillInfos = billInfos;
            }
            return InquireBillInfos;
        }

        #endregion

        #region 库存

        private IWarehouseInfoService _warehouseInfoService;

        /// <summary>
        /// Filled on first access and reused by LoadWarehouseBills.
        /// </summary>
        private IWarehouseInfoService WarehouseInfoService
        {
            get { return _warehouseInfoService ?? (_warehouseInfoService = ClassFactory.GetInstance<IWarehouseInfoService>()); }
        }
        public List<WarehouseInfo> WarehouseBillInfos { get; set; }
        public event DataRoutedEventHandler WarehouseDataLoaded;

        /// <summary>
        /// Reloads the stock rows into WarehouseBillInfos, keeping the list instance the views are
        /// bound to: Quick the first page, otherwise all rows. isRefresh raises WarehouseDataLoaded (Init).
        /// </summary>
        public List<WarehouseInfo> LoadWarehouseBills(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            // There is no count or threshold check, so every call queries the service. The fetch
            // runs before the lock is taken, so the lock is held only while the contents are
            // swapped.
            var tempInfos = WarehouseInfoService.GetViewList(loadType == LoadType.Quick, 0, 1000).ToList();
            lock (_warehouseLock)
            {
                if (WarehouseBillInfos != null)
                    WarehouseBillInfos.Clear();
                else
                    WarehouseBillInfos = new List<WarehouseInfo>();
                WarehouseBillInfos.AddRange(tempInfos);
            }
            if (isRefresh && WarehouseDataLoaded != null)
            {
                WarehouseDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.Init });
            }
            return WarehouseBillInfos;
        }

        /// <summary>
        /// Guards the clear-and-refill in LoadWarehouseBills only; SaveData below does not take it.
        /// </summary>
        private readonly object _warehouseLock = new object();

        /// <summary>
        /// Upserts by Id with FindIndex and index assignment, which keeps the position without a
        /// remove and insert. A null cache makes the call a no-op.
        /// </summary>
        public void SaveData(WarehouseInfo info)
        {
            if (WarehouseBillInfos == null) return;

            var index = WarehouseBillInfos.FindIndex(x => x.Id == info.Id);
            if (index >= 0)
                WarehouseBillInfos[index] = info;
            else
                WarehouseBillInfos.Add(info);
        }

        #endregion

        #region 出库单

        /// <summary>
        /// Filled on first access through OutWarehouseService.
        /// </summary>
        private IOutWarehouseBillInfoService _outWarehouseService;

        private IOutWarehouseBillInfoService OutWarehouseService
        {
            get { return _outWarehouseService ?? (_outWarehouseService = ClassFactory.GetInstance<IOutWarehouseBillInfoService>()); }
        }
        public List<OutWarehouseBillInfo> OutWarehouseBillInfos { get; set; }
        /// <summary>
        /// Same decision tree as LoadCheckWarehouseBills, using OutwarehouseFirstLoadCount, the
        /// stock-out RefreshData overload and OutWarehouseDataLoaded.
        /// </summary>
        public List<OutWarehouseBillInfo> LoadOutWarehouseBills(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            if (!isOtherModulelLoad)
            {
                var count = OutWarehouseService.GetRowCount();
                if (count > appSetting.OutwarehouseFirstLoadCount)
                {
                    var tempInfos = OutWarehouseService.GetViewList(false, 0, 1000).ToList();
                    RefreshData(tempInfos, count);
                }
                RefreshOutWarehouseBills(isRefresh, DataRoutedType.RefreshData);
                return OutWarehouseBillInfos;
            }

            int totalCount = OutWarehouseService.GetRowCount();
            // An equal count counts as up to date even if rows were edited.
            if (OutWarehouseBillInfos != null && OutWarehouseBillInfos.Count == totalCount)
            {
                RefreshOutWarehouseBills(isRefresh);
                return OutWarehouseBillInfos;
            }

            if (loadType == LoadType.Resert)
            {
                var list = OutWarehouseService.GetViewList(true, 0, 1000).ToList();
                RefreshData(list, totalCount);
                RefreshOutWarehouseBills(isRefresh);
            }
            else if (loadType == LoadType.OtherModule)
            {
                if (OutWarehouseBillInfos == null || OutWarehouseBillInfos.Count < totalCount)
                {
                    var tempInfos = OutWarehouseService.GetViewList(false, 0, 1000).ToList();
                    // The target is the fetched count, so a cache already this large is kept.
                    RefreshData(tempInfos, tempInfos.Count);
                }
            }

            return OutWarehouseBillInfos;
        }

        /// <summary>
        /// Guards the stock-out refill only.
        /// </summary>
        private readonly object _outwarehouseLock = new object();

        /// <summary>
        /// Stock-out version of the guarded in-place refill. It returns early when the cache
        /// already holds totalCount or more rows.
        /// </summary>
        private void RefreshData(IEnumerable<OutWarehouseBillInfo> tempInfos, int totalCount)
        {
            lock (_outwarehouseLock)
            {
                if (OutWarehouseBillInfos != null && OutWarehouseBillInfos.Count >= totalCount)
                    return;

                if (OutWarehouseBillInfos != null)
                    OutWarehouseBillInfos.Clear();
                else
                    OutWarehouseBillInfos = new List<OutWarehouseBillInfo>();

                OutWarehouseBillInfos.AddRange(tempInfos);
            }
        }

        public void RefreshOutWarehouseBills(bool isNeedRefresh = false, DataRoutedType loadData = DataRoutedType.LoadData)
        {

            if (isNeedRefresh && OutWarehouseDataLoaded != null)
            {
                OutWarehouseDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
            }
        }

        /// <summary>
        /// Upserts by Id while keeping the entry's position; a new bill is appended, and an
        /// unloaded cache is left null.
        /// </summary>
        public void SaveData(OutWarehouseBillInfo info)
        {
            if (OutWarehouseBillInfos == null) return;

            var bill = OutWarehouseBillInfos.FirstOrDefault(x => x.Id == info.Id);
            if (bill != null)
            {
                var indexOf = OutWarehouseBillInfos.IndexOf(bill);
                OutWarehouseBillInfos.Remove(bill);
                OutWarehouseBillInfos.Insert(indexOf, info);
            }
            else
            {
                OutWarehouseBillInfos.Add(info);
            }
        }
        public event DataRoutedEventHandler OutWarehouseDataLoaded;
        #endregion

        #region 付款单

        private IPaymentrecordInfoService _paymentrecordService;
        /// <summary>
        /// Serialises LoadPaymentInfoslock only.
        /// </summary>
        object payLockObj = new object();

        private IPaymentrecordInfoService PaymentrecordService
        {
            get { return _paymentrecordService ?? (_paymentrecordService = ClassFactory.GetInstance<IPaymentrecordInfoService>()); }
        }
        public List<PaymentrecordInfo> PaymentrecordInfos { get; set; }
        public event DataRoutedEventHandler PaymentrecordDataLoaded;
        /// <summary>
        /// Above PaymentFirstLoadCount rows, it fetches payment records, stores them other-module
        /// style, and raises PaymentrecordDataLoaded with LoadData. Otherwise nothing happens.
        /// </summary>
        public void BackGroundLoadPaymentInfos()
        {
            if (PaymentrecordService.GetRowCount() > appSetting.PaymentFirstLoadCount)
            {
                LoadPaymentInfoslock(PaymentrecordService.GetViewList(isForRowCount: false).ToList());
                if (PaymentrecordDataLoaded != null)
                {
                    PaymentrecordDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }
        /// <summary>
        /// Same placement rules as LoadContractInfoslock, applied to payment records.
        /// </summary>
        public List<PaymentrecordInfo> LoadPaymentInfoslock(List<PaymentrecordInfo> selectedBillInfos, bool isothermodule = true)
        {
            lock (payLockObj)
            {
                if (PaymentrecordInfos != null && PaymentrecordInfos.Count < PaymentrecordService.GetRowCount())
                {
                    PaymentrecordInfos.Clear();
                    PaymentrecordInfos.AddRange(selectedBillInfos);
                    return PaymentrecordInfos;
                }

                if (isothermodule)
                {
                    PaymentrecordInfos = selectedBillInfos;
                }

                else if (PaymentrecordInfos == null)
                {
                    PaymentrecordInfos = selectedBillInfos;
                }
            }
            return PaymentrecordInfos;
        }

        /// <summary>
        /// Same shape as UILoadInvoiceBillInfos. One fetch below the threshold; above it,
        /// OtherModule refetches on a count mismatch, Resert refetches but keeps a non-short cache,
        /// and other types return the cache.
        /// </summary>
        public List<PaymentrecordInfo> UILoadPaymentBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (PaymentrecordService.GetRowCount() <= appSetting.PaymentFirstLoadCount)
            {
                if (PaymentrecordInfos == null)
                {
                    PaymentrecordInfos = PaymentrecordService.GetViewList(isForRowCount: false).ToList();
                }
                return PaymentrecordInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (PaymentrecordInfos != null && PaymentrecordInfos.Count == PaymentrecordService.GetRowCount())
                {
                    return PaymentrecordInfos;
                }
                return LoadPaymentInfoslock(PaymentrecordService.GetViewList(isForRowCount: false).ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadPaymentInfoslock(PaymentrecordService.GetViewList(true).ToList(), false);
            }

            return PaymentrecordInfos;
        }

        /// <summary>
        /// Chooses LoadData while the cache is null and RefreshData after that, and fires only when
        /// isNeedRefresh is true.
        /// </summary>
        public void Refreshpaymentrecords(bool isNeedRefresh = false)
        {
            if (isNeedRefresh && PaymentrecordDataLoaded != null)
            {
                var type = PaymentrecordInfos == null ? DataRoutedType.LoadData : DataRoutedType.RefreshData;
                PaymentrecordDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = type });
            }
        }
        #endregion

        #region 产品

        public event DataRoutedEventHandler ProDataLoaded;
        public List<ProdInfo> ProsInfos { get; set; }
        /// <summary>
        /// Above ProductFirstLoadCount rows, it fetches products, sets IsContracted (which loads
        /// contracts first), stores them other-module style, and raises ProDataLoaded. The event
        /// args are created without a DataRoutedType, so listeners see that property's default.
        /// </summary>
        public void BackGroundLoadpros()
        {
            if (_infoService.GetRowCount() > appSetting.ProductFirstLoadCount)
            {
                var list = RefreshContractStatus(_infoService.GetViewList(false, 0, 1000).ToList());
                Loadproslock(list);

                if (ProDataLoaded != null)
                {
                    ProDataLoaded(this, new DataRoutedEventArgs());
                }
            }
        }

        /// <summary>
        /// Same shape as UILoadContractInfos. Every fetch passes through RefreshContractStatus
        /// before it is cached, so IsContracted reflects the contracts at fetch time. It changes
        /// only when products are fetched again.
        /// </summary>
        public List<ProdInfo> UILoadpros(LoadType loadType = LoadType.OtherModule)
        {
            if (_infoService.GetRowCount() <= appSetting.ProductFirstLoadCount)
            {
                if (ProsInfos == null)
                {
                    var list = _infoService.GetViewList(false, 0, 1000).ToList();
                    ProsInfos = RefreshContractStatus(list);
                }
                return ProsInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (ProsInfos != null && ProsInfos.Count == _infoService.GetRowCount())
                {
                    return ProsInfos;
                }
                var list = RefreshContractStatus(_infoService.GetViewList(false, 0, 1000).ToList());
                return Loadproslock(list);
            }

            if (loadType == LoadType.Resert)
            {
                var list = RefreshContractStatus(_infoService.GetViewList(true, 0, 1000).ToList());
                return Loadproslock(list, false);
            }

            return ProsInfos;
        }

        /// <summary>
        /// Serialises Loadproslock only.
        /// </summary>
        object proobj = new object();
        /// <summary>
        /// Same placement rules as LoadContractInfoslock, applied to products.
        /// </summary>
        public List<ProdInfo> Loadproslock(List<ProdInfo> trmPros, bool isothermodule = true)
        {
            lock (proobj)
            {
                if (ProsInfos != null && ProsInfos.Count < _infoService.GetRowCount())
                {
                    ProsInfos.Clear();
                    ProsInfos.AddRange(trmPros);
                    return ProsInfos;
                }

                if (isothermodule)
                {
                    ProsInfos = trmPros;
                }

                else if (ProsInfos == null)
                {
                    ProsInfos = trmPros;
                }
            }
            return ProsInfos;
        }
        /// <summary>
        /// Sets IsContracted on each product in place and returns the same list. A product counts
        /// as contracted when any valid contract lists its ProdNo among the comma-separated
        /// ProdNos. Pieces are compared exactly after Split(','): P1,P2 matches P2, but P1, P2
        /// yields a piece with a leading space that does not. Each contract string is split again
        /// for every product.
        /// </summary>
        public List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            var contractInfos = OtherModelLoadContractInfos();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted = contractInfos.Any(info => info.ProdNos.Split(',').Contains(prodInfo.ProdNo) && info.IsValid);
            }
            return list;
        }

        public void Refreshpros()
        {
            if (ProDataLoaded != null)
            {
                ProDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
            }
        }

        #endregion

        #region 采购订单提交界面


        /// <summary>
        /// Serialises LoadPurchaseOrderBillInfoslock only.
        /// </summary>
        object poobj = new object();

        public event DataRoutedEventHandler PurchaseOrderDataLoaded;
        public List<PurchaseOrderBillInfo> PurchaseOrders { get; set; }

        /// <summary>
        /// Above PurchaseOrderFirstLoadCount rows, it fetches purchase orders, stores them
        /// other-module style, and raises PurchaseOrderDataLoaded with LoadData.
        /// </summary>
        public void BackGroundLoadPurchaseOrderBillInfos()
        {
            if (_purchaseOrderService.GetRowCount() > appSetting.PurchaseOrderFirstLoadCount)
            {
                LoadPurchaseOrderBillInfoslock(_purchaseOrderService.GetPurchaseOrderBillInfos(false, 0, 1000).ToList());
                if (PurchaseOrderDataLoaded != null)
                {
                    PurchaseOrderDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }
        /// <summary>
        /// Same shape as UILoadContractInfos. One fetch below the threshold; above it, OtherModule
        /// refetches unless the counts match, and Resert refetches with true while keeping a
        /// non-null cache that is not short.
        /// </summary>
        public List<PurchaseOrderBillInfo> UILoadPurchaseOrderBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (_purchaseOrderService.GetRowCount() <= appSetting.PurchaseOrderFirstLoadCount)
            {
                if (PurchaseOrders == null)
                {
                    PurchaseOrders = _purchaseOrderService.GetPurchaseOrderBillInfos(false, 0, 1000).ToList();
                }
                return PurchaseOrders;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (PurchaseOrders != null && PurchaseOrders.Count == _purchaseOrderService.GetRowCount())
                {
                    return PurchaseOrders;
                }
                return LoadPurchaseOrderBillInfoslock(_purchaseOrderService.GetPurchaseOrderBillInfos(false, 0, 1000).ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadPurchaseOrderBillInfoslock(_purchaseOrderService.GetPurchaseOrderBillInfos(true, 0, 1000).ToList(), false);
            }

            return PurchaseOrders;
        }

        public List<PurchaseOrderBillInfo> OtherModelLoadPurchaseOrderBillInfos()
        {
            return UILoadPurchaseOrderBillInfos(LoadType.OtherModule);
        }

        /// <summary>
        /// Same placement rules as LoadContractInfoslock, applied to purchase orders.
        /// </summary>
        public List<PurchaseOrderBillInfo> LoadPurchaseOrderBillInfoslock(List<PurchaseOrderBillInfo> _PurchaseOrderBillInfos, bool isothermodule = true)
        {
            lock (poobj)
            {
                if (PurchaseOrders != null && PurchaseOrders.Count < _purchaseOrderService.GetRowCount())
                {
                    PurchaseOrders.Clear();
                    PurchaseOrders.AddRange(_PurchaseOrderBillInfos);
                    return PurchaseOrders;
                }

                if (isothermodule)
                {
                    PurchaseOrders = _PurchaseOrderBillInfos;
                }

                else if (PurchaseOrders == null)
                {
                    PurchaseOrders = _PurchaseOrderBillInfos;
                }
            }
            return PurchaseOrders;
        }

        /// <summary>
        /// Behaves exactly like OtherModelLoadPurchaseOrderBillInfos.
        /// </summary>
        public List<PurchaseOrderBillInfo> OtherModelLoadPOInfos()
        {
            return UILoadPurchaseOrderBillInfos(LoadType.OtherModule);
        }


        /// <summary>
        /// Notification only, with RefreshData.
        /// </summary>
        public void RefreshPurchaseOrders()
        {
            if (PurchaseOrderDataLoaded != null)
                PurchaseOrderDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
        }
        #endregion

        #region 采购申请

        #region 时时采购申请
        private IPurchaseRequisitionService _purchaseRequisitionService;
        /// <summary>
        /// Serialises LoadPurchaseRequisitionBillInfoslock only.
        /// </summary>
        object lockPr = new object();

        private IPurchaseRequisitionService PurchaseRequisitionService
        {
            get { return _purchaseRequisitionService ?? (_purchaseRequisitionService = ClassFactory.GetInstance<IPurchaseRequisitionService>()); }
        }
        public List<PurchaseRequisitionBillInfo> PurchaseRequisitionBillInfos { get; set; }
        public event DataRoutedEventHandler PurchaseRequisitionDataLoaded;

        public List<PurchaseRequisitionBillInfo> OtherModelLoadPurchaseRInfos()
        {
            return UILoadPurchaseRequisitionBillInfos(LoadType.OtherModule);
        }

        /// <summary>
        /// Raises RefreshData whether or not the cache has been loaded.
        /// </summary>
        public void RefreshPurchaseRequisitions()
        {
            if (PurchaseRequisitionDataLoaded != null)
                PurchaseRequisitionDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
        }

        /// <summary>
        /// Above PurchaseRequisitionFirstLoadCount rows, it fetches and stores the requisitions and
        /// raises PurchaseRequisitionDataLoaded with LoadData.
        /// </summary>
        public void BackGroundLoadPurchaseRequisitionBillInfos()
        {
            if (PurchaseRequisitionService.GetRowCount() > appSetting.PurchaseRequisitionFirstLoadCount)
            {
                // _purchaseRequisitionService is non-null here because the condition above
                // accessed it through the property.
                LoadPurchaseRequisitionBillInfoslock(_purchaseRequisitionService.GetPurchaseRequisitionBillInfos(false, 0, 1000).ToList());
                if (PurchaseRequisitionDataLoaded != null)
                {
                    PurchaseRequisitionDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }
        /// <summary>
        /// The equal-count shortcut applies only to OtherModule, as with contracts. Resert always
        /// refetches, and a cache that is neither null nor short stays in place.
        /// </summary>
        public List<PurchaseRequisitionBillInfo> UILoadPurchaseRequisitionBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (this.PurchaseRequisitionService.GetRowCount() <= appSetting.PurchaseRequisitionFirstLoadCount)
            {
                if (PurchaseRequisitionBillInfos == null)
                    PurchaseRequisitionBillInfos = this.PurchaseRequisitionService.GetPurchaseRequisitionBillInfos(false, 0, 1000).ToList();
                return PurchaseRequisitionBillInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (PurchaseRequisitionBillInfos != null && PurchaseRequisitionBillInfos.Count == this.PurchaseRequisitionService.GetRowCount())
                    return PurchaseRequisitionBillInfos;
                return LoadPurchaseRequisitionBillInfoslock(this.PurchaseRequisitionService.GetPurchaseRequisitionBillInfos(false, 0, 1000).ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadPurchaseRequisitionBillInfoslock(this.PurchaseRequisitionService.GetPurchaseRequisitionBillInfos(true, 0, 1000).ToList(), false);
            }

            return PurchaseRequisitionBillInfos;
        }

        /// <summary>
        /// A short non-null cache is refilled in place. Otherwise the new list is taken when
        /// isOtherModule is true or the cache is null.
        /// </summary>
        public List<PurchaseRequisitionBillInfo> LoadPurchaseRequisitionBillInfoslock(List<PurchaseRequisitionBillInfo> billInfos, bool isOtherModule = true)
        {
            lock (lockPr)
            {
                if (PurchaseRequisitionBillInfos != null && PurchaseRequisitionBillInfos.Count < this.PurchaseRequisitionService.GetRowCount())
                {
                    PurchaseRequisitionBillInfos.Clear();
                    PurchaseRequisitionBillInfos.AddRange(billInfos);
                    return PurchaseRequisitionBillInfos;
                }

                if (isOtherModule || PurchaseRequisitionBillInfos == null)
                    PurchaseRequisitionBillInfos = billInfos;
            }
            return PurchaseRequisitionBillInfos;
        }
        #endregion
        #endregion

        #region 报价单

        private IQuoteService _quoteService;
        /// <summary>
        /// Serialises LoadQuoteBillInfoslock only.
        /// </summary>
        object lockQuote = new object();

        private IQuoteService QuoteService
        {
            get { return _quoteService ?? (_quoteService = ClassFactory.GetInstance<IQuoteService>()); }
        }
        public List<QuoteBillInfo> QuoteBillInfos { get; set; }

        public event DataRoutedEventHandler QuoteDataLoaded;

        #region 刷新数据
        public void RefreshQuotes()
        {
            if (QuoteDataLoaded != null)
                QuoteDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
        }
        /// <summary>
        /// Replaces the cached quote with the same BillNo, or adds it if absent, and appends it at
        /// the end. Before removing the old entry, it copies that entry's InquireTitle into
        /// billInfo, so the cached title wins over whatever billInfo carried. The cache must
        /// already be loaded.
        /// </summary>
        public void RefreshQuote(QuoteBillInfo billInfo)
        {
            var tmpQuoteInfo = QuoteBillInfos.FirstOrDefault(x => x.BillNo == billInfo.BillNo);
            if (tmpQuoteInfo != null)
            {
                billInfo.InquireTitle = tmpQuoteInfo.InquireTitle;
                QuoteBillInfos.Remove(tmpQuoteInfo);
            }
            QuoteBillInfos.Add(billInfo);
        }
        #endregion

        public List<QuoteBillInfo> OtherModelLoadQuoteInfos()
        {
            return UILoadQuoteBillInfos(LoadType.OtherModule);
        }

        /// <summary>
        /// Above QuoteFirstLoadCount rows, it fetches quotes with GetQuoteInfos defaults, stores
        /// them other-module style, and raises QuoteDataLoaded with LoadData.
        /// </summary>
        public void BackGroundLoadQuoteBillInfos()
        {
            if (this.QuoteService.GetRowCount() > appSetting.QuoteFirstLoadCount)
            {
                // _quoteService is non-null here because the condition above accessed it through
                // the QuoteService property.
                LoadQuoteBillInfoslock(_quoteService.GetQuoteInfos().ToList());
                if (QuoteDataLoaded != null)
                {
                    QuoteDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }

        /// <summary>
        /// Same shape as UILoadContractInfos. OtherModule fetches with GetQuoteInfos defaults, and
        /// Resert with (true, 0, 1000).
        /// </summary>
        public List<QuoteBillInfo> UILoadQuoteBillInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (this.QuoteService.GetRowCount() <= appSetting.QuoteFirstLoadCount)
            {
                if (QuoteBillInfos == null)
                    QuoteBillInfos = this.QuoteService.GetQuoteInfos().ToList();
                return QuoteBillInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (QuoteBillInfos != null && QuoteBillInfos.Count == this.QuoteService.GetRowCount())
                    return QuoteBillInfos;
                return LoadQuoteBillInfoslock(this.QuoteService.GetQuoteInfos().ToList());
            }

            if (loadType == LoadType.Resert)
            {
                return LoadQuoteBillInfoslock(this.QuoteService.GetQuoteInfos(true, 0, 1000).ToList(), false);
            }

            return QuoteBillInfos;
        }

        /// <summary>
        /// Same placement rules as LoadInquireBillInfoslock, applied to quotes.
        /// </summary>
        public List<QuoteBillInfo> LoadQuoteBillInfoslock(List<QuoteBillInfo> billInfos, bool isOtherModule = true)
        {
            lock (lockQuote)
            {
                if (QuoteBillInfos != null && QuoteBillInfos.Count < this.QuoteService.GetRowCount())
                {
                    QuoteBillInfos.Clear();
                    QuoteBillInfos.AddRange(billInfos);
                    return QuoteBillInfos;
                }

                if (isOtherModule || QuoteBillInfos == null)
                    QuoteBillInfos = billInfos;
            }
            return QuoteBillInfos;
        }


        #endregion

        #region 通知单

        private IReceiverBillInfoService _receiverService;

        /// <summary>
        /// Filled on first access and reused by LoadReceivers.
        /// </summary>
        private IReceiverBillInfoService ReceiverService
        {
            get { return _receiverService ?? (_receiverService = ClassFactory.GetInstance<IReceiverBillInfoService>()); }
        }
        public List<ReceiverBillInfo> ReceiverBillInfos { get; set; }
        /// <summary>
        /// The receipt bills as another module (the batch conversion to stock-in bills) loads them.
        /// </summary>
        public List<ReceiverBillInfo> LoadReceivers(bool IsConverted)
        {
            // A call with a single bool binds to this overload rather than the one with optional
            // parameters. Here isRefresh is always false and loadType stays OtherModule.
            return LoadReceivers(IsConverted, false);
        }

        /// <summary>
        /// Same decision tree as LoadCheckWarehouseBills, using ReceiverFirstLoadCount, the
        /// receipt-bill RefreshData overload and ReceiverDataLoaded.
        /// </summary>
        public List<ReceiverBillInfo> LoadReceivers(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            if (!isOtherModulelLoad)
            {
                var count = ReceiverService.GetRowCount();
                if (count > appSetting.ReceiverFirstLoadCount)
                {
                    var tempInfos = ReceiverService.GetViewList(false, 0, 1000).ToList();
                    // The row count is the target here; the OtherModule branch below uses the
                    // fetched count instead.
                    RefreshData(tempInfos, count);
                }
                RefreshReceivers(isRefresh, DataRoutedType.RefreshData);
                return ReceiverBillInfos;
            }

            int totalCount = ReceiverService.GetRowCount();
            if (ReceiverBillInfos != null && ReceiverBillInfos.Count == totalCount)
            {
                RefreshReceivers(isRefresh);
                return ReceiverBillInfos;
            }

            if (loadType == LoadType.Resert)
            {
                var list = ReceiverService.GetViewList(true, 0, 1000).ToList();
                RefreshData(list, totalCount);
                RefreshReceivers(isRefresh);
            }
            else if (loadType == LoadType.OtherModule)
            {
                if (ReceiverBillInfos == null || ReceiverBillInfos.Count < totalCount)
                {
                    var tempInfos = ReceiverService.GetViewList(false, 0, 1000).ToList();
                    // A cache already holding at least the fetched number of rows is kept.
                    RefreshData(tempInfos, tempInfos.Count);
                }
            }

            return ReceiverBillInfos;
        }

        /// <summary>
        /// Guards the receipt-bill refill only.
        /// </summary>
        private readonly object _receiverLock = new object();

        /// <summary>
        /// Receipt-bill version of the guarded in-place refill.
        /// </summary>
        private void RefreshData(IEnumerable<ReceiverBillInfo> tempInfos, int totalCount)
        {
            lock (_receiverLock)
            {
                if (ReceiverBillInfos != null && ReceiverBillInfos.Count >= totalCount)
                    return;

                if (ReceiverBillInfos != null)
                    ReceiverBillInfos.Clear();
                else
                    ReceiverBillInfos = new List<ReceiverBillInfo>();

                ReceiverBillInfos.AddRange(tempInfos);
            }
        }

        public void RefreshReceivers(bool isNeedRefresh = false, DataRoutedType loadData = DataRoutedType.LoadData)
        {

            if (isNeedRefresh && ReceiverDataLoaded != null)
            {
                ReceiverDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
            }
        }

        /// <summary>
        /// Upserts by Id while keeping the entry's position; an unloaded cache ignores the call.
        /// </summary>
        public void SaveData(ReceiverBillInfo info)
        {
            if (ReceiverBillInfos == null) return;

            var bill = ReceiverBillInfos.FirstOrDefault(x => x.Id == info.Id);
            if (bill != null)
            {
                var indexOf = ReceiverBillInfos.IndexOf(bill);
                ReceiverBillInfos.Remove(bill);
                ReceiverBillInfos.Insert(indexOf, info);
            }
            else
            {
                ReceiverBillInfos.Add(info);
            }
        }
        public event DataRoutedEventHandler ReceiverDataLoaded;
        #endregion

        #region 退货单

        private IReturnedBillInfoService _returnedService;

        private IReturnedBillInfoService ReturnedService
        {
            get { return _returnedService ?? (_returnedService = ClassFactory.GetInstance<IReturnedBillInfoService>()); }
        }
        public List<ReturnedBillInfo> ReturnedBillInfos { get; set; }
        /// <summary>
        /// Same decision tree as LoadCheckWarehouseBills, using ReturnedFirstLoadCount and
        /// ReturnedDataLoaded, with one difference in the Resert branch.
        /// </summary>
        public List<ReturnedBillInfo> LoadReturnedBills(bool isOtherModulelLoad = true, bool isRefresh = false, LoadType loadType = LoadType.OtherModule)
        {
            if (!isOtherModulelLoad)
            {
                var count = ReturnedService.GetRowCount();
                if (count > appSetting.ReturnedFirstLoadCount)
                {
                    var tempInfos = ReturnedService.GetViewList(false, 0, 1000).ToList();
                    RefreshData(tempInfos, count);
                }
                RefreshReturnedBills(isRefresh, DataRoutedType.RefreshData);
                return ReturnedBillInfos;
            }

            int totalCount = ReturnedService.GetRowCount();
            if (ReturnedBillInfos != null && ReturnedBillInfos.Count == totalCount)
            {
                RefreshReturnedBills(isRefresh);
                return ReturnedBillInfos;
            }

            if (loadType == LoadType.Resert)
            {
                var list = ReturnedService.GetViewList(true, 0, 1000).ToList();
                RefreshData(list, totalCount);
                // This branch passes true, so ReturnedDataLoaded is raised after a Resert load
                // whatever isRefresh was.
                RefreshReturnedBills(true);
            }
            else if (loadType == LoadType.OtherModule)
            {
                if (ReturnedBillInfos == null || ReturnedBillInfos.Count < totalCount)
                {
                    var tempInfos = ReturnedService.GetViewList(false, 0, 1000).ToList();
                    RefreshData(tempInfos, tempInfos.Count);
                }
            }

            return ReturnedBillInfos;
        }

        /// <summary>
        /// Guards the returned-bill refill only.
        /// </summary>
        private readonly object _returnedLock = new object();

        /// <summary>
        /// Returned-bill version of the guarded in-place refill.
        /// </summary>
        private void RefreshData(IEnumerable<ReturnedBillInfo> tempInfos, int totalCount)
        {
            lock (_returnedLock)
            {
                if (ReturnedBillInfos != null && ReturnedBillInfos.Count >= totalCount)
                    return;

                if (ReturnedBillInfos != null)
                    ReturnedBillInfos.Clear();
                else
                    ReturnedBillInfos = new List<ReturnedBillInfo>();

                ReturnedBillInfos.AddRange(tempInfos);
            }
        }

        public void RefreshReturnedBills(bool isNeedRefresh = false, DataRoutedType loadData = DataRoutedType.LoadData)
        {

            if (isNeedRefresh && ReturnedDataLoaded != null)
            {
                ReturnedDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = loadData });
            }
        }

        /// <summary>
        /// Upserts by Id while keeping the entry's position; an unloaded cache ignores the call.
        /// </summary>
        public void SaveData(ReturnedBillInfo info)
        {
            if (ReturnedBillInfos == null) return;

            var bill = ReturnedBillInfos.FirstOrDefault(x => x.Id == info.Id);
            if (bill != null)
            {
                var indexOf = ReturnedBillInfos.IndexOf(bill);
                ReturnedBillInfos.Remove(bill);
                ReturnedBillInfos.Insert(indexOf, info);
            }
            else
            {
                ReturnedBillInfos.Add(info);
            }
        }
        public event DataRoutedEventHandler ReturnedDataLoaded;
        #endregion

        #endregion

        #region 供应商
        public event DataRoutedEventHandler SupplierDataLoaded;
        public List<SupplierInfo> SupplierInfos
        {
            get;
            set;
        }

        /// <summary>
        /// When its threshold test passes, it fetches suppliers, sets IsContracted, stores them
        /// through LoadSupplierInfoslock, and raises SupplierDataLoaded with LoadData.
        /// </summary>
        public void BackGroundLoadSupplierInfos()
        {
            if (_infoService.GetRowCount() > appSetting.SupplierFirstLoadCount)
            {
                LoadSupplierInfoslock(RefreshContractStatus(_supplierInfoService.GetSupplierInfosList(false, 0, 1000).ToList()));
                if (SupplierDataLoaded != null)
                {
                    SupplierDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.LoadData });
                }
            }
        }

        /// <summary>
        /// Same shape as UILoadContractInfos. Every fetch passes through the supplier
        /// RefreshContractStatus before being cached.
        /// </summary>
        public List<SupplierInfo> UILoadSupplierInfos(LoadType loadType = LoadType.OtherModule)
        {
            if (_supplierInfoService.GetRowCount() <= appSetting.SupplierFirstLoadCount)
            {
                if (SupplierInfos == null)
                {
                    SupplierInfos = RefreshContractStatus(_supplierInfoService.GetSupplierInfosList(false, 0, 1000).ToList());
                }
                return SupplierInfos;
            }

            if (loadType == LoadType.OtherModule)
            {
                if (SupplierInfos != null && SupplierInfos.Count == _supplierInfoService.GetRowCount())
                {
                    return SupplierInfos;
                }
                return LoadSupplierInfoslock(RefreshContractStatus(_supplierInfoService.GetSupplierInfosList(false, 0, 1000).ToList()));
            }

            if (loadType == LoadType.Resert)
            {
                return LoadSupplierInfoslock(RefreshContractStatus(_supplierInfoService.GetSupplierInfosList(true, 0, 1000).ToList()), false);
            }

            return SupplierInfos;
        }

        public List<SupplierInfo> OtherModelLoadSupplierInfos()
        {
            return UILoadSupplierInfos(LoadType.OtherModule);
        }

        /// <summary>
        /// Serialises LoadSupplierInfoslock only.
        /// </summary>
        object supplierobj = new object();
        /// <summary>
        /// Same placement rules as LoadContractInfoslock, applied to suppliers.
        /// </summary>
        public List<SupplierInfo> LoadSupplierInfoslock(List<SupplierInfo> _supplierInfos, bool isothermodule = true)
        {
            lock (supplierobj)
            {
                if (SupplierInfos != null && SupplierInfos.Count < _supplierInfoService.GetRowCount())
                {
                    SupplierInfos.Clear();
                    SupplierInfos.AddRange(_supplierInfos);
                    return SupplierInfos;
                }

                if (isothermodule)
                {
                    SupplierInfos = _supplierInfos;
                }

                else if (SupplierInfos == null)
                {
                    SupplierInfos = _supplierInfos;
                }
            }
            return SupplierInfos;
        }

        public void RefreshSupplierInfos()
        {
            if (SupplierDataLoaded != null)
            {
                SupplierDataLoaded(this, new DataRoutedEventArgs { DataRoutedType = DataRoutedType.RefreshData });
            }
        }

        /// <summary>
        /// Supplier counterpart of the product overload. A supplier is contracted when any valid
        /// contract's SupplierInfo has the same SupplierNo. A contract with a null SupplierInfo
        /// makes the lambda throw.
        /// </summary>
        public List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            var contractInfos = OtherModelLoadContractInfos();
            foreach (var supplierInfo in list)
            {
                supplierInfo.IsContracted = contractInfos.Any(info => info.SupplierInfo.SupplierNo == supplierInfo.SupplierNo && info.IsValid);
            }
            return list;
        }

        /// <summary>
        /// When left null, GetLastSupplierInfos falls back to the service.
        /// </summary>
        public IList<KeyValuePair<int, SupplierInfo>> LastSupplierInfos { get; set; }

        /// <summary>
        /// The service result is not stored, so every call made while LastSupplierInfos is null
        /// queries the service again.
        /// </summary>
        public IList<KeyValuePair<int, SupplierInfo>> GetLastSupplierInfos()
        {
            return LastSupplierInfos ?? _supplierInfoService.GetLastSupplierInfosList();
        } 
        #endregion
    }
}
