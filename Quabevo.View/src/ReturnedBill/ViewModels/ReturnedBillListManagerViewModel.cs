/*
 * Drives the returned-bill list screen. On initialization it sets up the project search options,
 * reads the stored row count and asks the shared ListDataFactory to load returned bills; when that
 * load reports back, it builds a collection view sorted by bill number. FilterItem combines a
 * supplier or product text search, a returned-date range and a project name. Deleting flags the
 * bill and saves it, then follows its receiver bill to the purchase order so that order's closed
 * state and received quantity are recomputed. _isDataInitialized keeps NotifyAll from overwriting
 * the counts until the collection view exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.ReturnedBill.ViewModels
{
    internal class ReturnedBillListManagerViewModel : BillListManagerViewModel<ReturnedBillInfo, IReturnedBillDetailViewModel>, IReturnedBillListManagerViewModel
    {
        //数据是否已初始化
        private bool _isDataInitialized;

        private IReturnedBillInfoService _billInfoService;
        private ISupplierInfoService _supplierInfoService;

        public override string DisplayName
        {
            get { return "退货单管理"; }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved through ClassFactory on every access. Delete resolves the same interface to
            // report an empty list.
            get { return ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>(); }
        }

        public ReturnedBillListManagerViewModel(IReturnedBillInfoService billInfoService, ISupplierInfoService supplierInfoService)
        {
            _billInfoService = billInfoService;
            _supplierInfoService = supplierInfoService;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            //检索条件
            ProjectNames = new Dictionary<string, string>();
            // The empty key maps to the "all" entry, so an unchosen project applies no project
            // filter. FilterItem also skips the filter for the key "0".
            ProjectNames.Add("", "全部");
            //检索Bar加载
            SearchList["ProjectNames"] = string.Empty;

            // Here InfosCount is the stored row count, read before any bills are in memory.
            // NotifyAll later replaces it with the in-memory count.
            InfosCount = _billInfoService.GetRowCount();

            ListDataFactory listData = ListDataFactory.GetInstance();
            // The handler is attached before LoadReturnedBills starts, so the LoadData or
            // RefreshData notification from that load reaches this view-model.
            listData.ReturnedDataLoaded += new DataRoutedEventHandler(ReturnedListManagerViewModel_ReceiverDataLoaded);
            listData.LoadReturnedBills(true, true, LoadType.Me);

            // Ends loading when every row fits in the first load or is already in _infos. With a
            // first-load count of 100 and 80 rows, 80 <= 100, so ListCount becomes 80. With 500
            // rows and 100 loaded, neither test holds and isloading is left as it was.
            if (InfosCount <= AppSetting.LoadData().ReturnedFirstLoadCount || _infos.Count == InfosCount)
            {
                ListCount = InfosCount;
                isloading = false;
            }
        }

        public override void NotifyAll()
        {
            base.NotifyAll();

            //数据初始化后才更新件数
            if (_isDataInitialized)
            {
                // After initialization, both counts follow the in-memory list instead of the row
                // count read in OnInitialize.
                InfosCount = _infos.Count;
                ListCount = _infos.Count;
            }
        }

        private void ReturnedListManagerViewModel_ReceiverDataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                // A LoadData event binds the list and, the first time only, builds the view.
                // RefreshData only refreshes the existing view.
                InitializeData();
            }
            else if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                //由于数据加载等部分操作线程进行的
                //因此切换到UI线程
                UIThread.Invoke(new System.Action(() =>
                {
                    // The wait cursor covers the refresh, and the finally block clears it even if
                    // Refresh or SetListCount throws.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    try
                    {
                        if (InfoCollectionView != null)
                            InfoCollectionView.Refresh();

                        SetListCount();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }
                }));
            }
        }

        //加载完数据后执行数据初始化
        private void InitializeData()
        {
            // Takes the ReturnedBillInfos list from ListDataFactory only when no list is set yet,
            // so a list that is already bound is kept.
            if (this._infos == null)
                this._infos = ListDataFactory.GetInstance().ReturnedBillInfos;

            if (InfoCollectionView == null)
            {
                // The view is built once, sorted by BillNo in descending order, and that build
                // sets _isDataInitialized. Later LoadData events skip this block and only refresh.
                this.InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);

                _isDataInitialized = true;
            }

            // This refresh runs on every LoadData event, including the one that built the view.
            if (this.InfoCollectionView != null)
                this.InfoCollectionView.Refresh();
        }

        public void ItemSelectChanaged()
        {
            // Loads the products of the current row on each selection change and replaces any
            // earlier ProdInfos. FilterItem reads these lists when it matches the supplier search
            // text.
            if (this._infoCollectionView == null || this._infoCollectionView.CurrentItem == null)
                return;

            ReturnedBillInfo billInfo = _infoCollectionView.CurrentItem as ReturnedBillInfo;

            if (billInfo == null)
                return;

            //加载数据
            billInfo.ProdInfos = this._billInfoService.GetProdInfoOfReturnedBills(billInfo.BillNo).ToList();

            // Raises a change notification named ProdInfos on this view-model so bindings to the
            // selected bill's products update.
            NotifyOfPropertyChange(() => billInfo.ProdInfos);
        }

        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            var sysInfo = SysHelper.Canmodify;

            base.InfoCollectionViewFilter(func);
        }

        //查看
        public override void Read()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            // Read opens the read-only detail interface, while Modify and New use
            // IReturnedBillDetailViewModel.
            ViewManager.ShowDetail<IReadReturnedBillDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo);
        }

        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }

        public override void New()
        {
            // New passes no current info because the detail view starts an empty bill.
            ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.New);
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            // If the user answers No, the method returns before anything is changed or saved.
            if (MessageDialogView.ShowWarning(this.SelfView, "确定要删除吗？删除之后不能再恢复！") == MessageDialogResult.No)
                return;

            //作业数据清空
            base.Delete();

            // The bill is flagged as deleted and saved, not removed from storage.
            currentInfo.IsDeleted = true;
            _billInfoService.Save(currentInfo);

            #region 删除相关数据
            
            //获取上级业务单据数据
            currentInfo.SuperiorInfo = _billInfoService.GetListByCondition<ReceiverBillInfo>("BillNo", currentInfo.FK_RECEIVER_BILL_NO).FirstOrDefault();

            // The lookups chain from the returned bill to its receiver bill by
            // FK_RECEIVER_BILL_NO, then to the purchase order by FK_PURCHASE_ORDER_BILL_NO. Each
            // lookup takes the first match, and the chain stops when a lookup finds nothing, so no
            // purchase-order update runs.
            if (currentInfo.SuperiorInfo != null)
            {
                ReceiverBillInfo superiorInfo = currentInfo.SuperiorInfo as ReceiverBillInfo;

                //收货单获取采购单信息
                superiorInfo.SuperiorInfo = _billInfoService.GetListByCondition<PurchaseOrderBillInfo>("BillNo", superiorInfo.FK_PURCHASE_ORDER_BILL_NO).FirstOrDefault();

                if (superiorInfo.SuperiorInfo != null)
                {
                    //检查采购单是否关闭
                    ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(superiorInfo.SuperiorInfo);
                    //重新计算采购单对应的收货单数量
                    ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(superiorInfo.SuperiorInfo);
                }
            }
            #endregion

            // When _infos has no entries after the delete, the receiver-bill container is
            // notified.
            if (this._infos.Count == 0)
            {
                ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>().NotifyReturnedMergedGuideKnown();
            }

            //显示删除成功提示信息
            MessagePopUpPanel.Show("Message_DeleteSuccessfully");
        }

        /// <summary>
        /// Returns false for anything that is not a ReturnedBillInfo and for any bill that fails an
        /// active search. For the project search, the key "0" or an empty key means no filter;
        /// otherwise the bill's ProjectName must equal the name mapped from the selected key.
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {
            ReturnedBillInfo billInfo = info as ReturnedBillInfo;

            if (billInfo == null)
                return false;

            // The "SupplierName" text is tried against the supplier name, then the supplier custom
            // number, then any product's name or custom number, and the first match keeps the
            // bill. For example, the text "bolt" keeps a bill from supplier "Acme" if one product
            // name contains "bolt".
            if (this.GetUsingSearchValue("SupplierName").IsNotNullOrEmpty() &&
                !billInfo.SupplierName.CompareContains(this.SearchList["SupplierName"]) &&
                !billInfo.SupplierCustomNo.CompareContains(this.SearchList["SupplierName"]))
            {
                //商品名不包含的情况
                if (billInfo.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("SupplierName"))) != true)
                {
                    //商品编号不包含的情况
                    if (billInfo.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("SupplierName"))) != true)
                    {
                        return false;
                    }
                }
            }

            //退货日期范围
            if (billInfo.ReturnedDate != null)
            {
                // Dates are compared by day only, so a bill returned at any time on the end date
                // passes. Bills without a ReturnedDate skip the whole range check.
                if (this.GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                {
                    if (billInfo.ReturnedDate.Value.Date < DateTime.Parse(this.SearchList["DateStart"]).Date)
                        return false;
                }
                if (this.GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                {
                    if (billInfo.ReturnedDate.Value.Date > DateTime.Parse(this.SearchList["DateEnd"]).Date)
                        return false;
                }
            }
            //项目名
            if (this.GetUsingSearchValue("ProjectNames").IsNotNullOrEmpty() &&
                GetUsingSearchValue("ProjectNames") != "0" && billInfo.ProjectName != ProjectNames[GetUsingSearchValue("ProjectNames")])
                return false;
            return true;
        }
        public string GetTableName()
        {
            string tableName = string.Empty;
            // This is the storage table name for returned bills.
            tableName = "BILL_RETURNED";
            return tableName;
        }

        /// <summary>
        /// Uses reflection to change a property of the bill open in the active detail view. It acts
        /// only in New or Modify mode, and only when the property's current string value equals
        /// oldValue. For example, renaming project "A" to "B" updates a detail showing "A" and
        /// leaves one showing "C" unchanged. propertyName must name a public property of
        /// ReturnedBillInfo.
        /// </summary>
        public void ModifyPropertyInDetail(string propertyName, string oldValue, object value)
        {
            if (this.ContainerViewModel.GetActiveItem() is IReturnedBillDetailViewModel)
            {
                var detailViewModel = this.ContainerViewModel.GetActiveItem() as IReturnedBillDetailViewModel;

                if (detailViewModel != null && (detailViewModel.DetailViewModelMode == DetailViewModelMode.New || detailViewModel.DetailViewModelMode == DetailViewModelMode.Modify))
                {
                    var returnedBillInfo = detailViewModel.GetCurrentInfo() as ReturnedBillInfo;
                    if (returnedBillInfo != null)
                    {
                        Object val_prop = typeof(ReturnedBillInfo).GetProperty(propertyName).GetValue(returnedBillInfo, null);

                        // A null current value never equals oldValue, so an empty field is left
                        // unset.
                        if (val_prop != null && val_prop.ToString() == oldValue)
                        {
                            typeof(ReturnedBillInfo).GetProperty(propertyName).SetValue(detailViewModel.GetCurrentInfo(), value, null);
                        }
                    }
                }
            }
        }

        protected override DateTime FilterCompareDate(ReturnedBillInfo info)
        {
            // A bill without a returned date compares as DateTime.MinValue, which sorts it before
            // every dated bill.
            if (info.ReturnedDate == null)
                return DateTime.MinValue;

            return info.ReturnedDate.Value;
        }

        public override void ReadSupplier(ReturnedBillInfo currentInfo)
        {
            // Without a supplier number there is nothing to look up, and the base handler is not
            // called. Otherwise the supplier is attached before the base handler runs.
            if (currentInfo == null || currentInfo.FK_SUPPLIER_NO.IsNullOrEmpty())
                return;

            currentInfo.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(currentInfo.FK_SUPPLIER_NO);

            base.ReadSupplier(currentInfo);
        }

        #region Interface.ReturnedBill.IReturnedBillListManagerViewModel 成员

        /// <summary>
        /// These explicit interface members forward to the base class so that callers holding
        /// IReturnedBillListManagerViewModel can reach the base behaviour.
        /// </summary>
        void IReturnedBillListManagerViewModel.InitSearchProject()
        {
            base.InitSearchProject();
        }

        void IReturnedBillListManagerViewModel.ModifyCollectionInfo(string collection, string propertyName, string convertValue)
        {
            base.ModifyCollectionInfo(collection, propertyName, convertValue);
        }

        bool IReturnedBillListManagerViewModel.CanDeleteProject(string projectName)
        {
            return base.CanDeleteProject(projectName);
        }

        int IReturnedBillListManagerViewModel.InfosCount
        {
            get
            {
                return base.InfosCount;
            }
            set
            {
                base.InfosCount = value;
            }
        }

        #endregion
    }
}
