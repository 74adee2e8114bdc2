/*
 * Backs the receiving-bill list screen. On initialization it builds the status and project filter
 * options, reads the total row count from the service, subscribes to the shared ListDataFactory's
 * receiver-loaded event and then asks the factory to load receivers. A load event binds the
 * factory's ReceiverBillInfos to a collection view sorted by bill number, newest first; a refresh
 * event re-runs that view on the UI thread. FilterItem decides which bills the view shows from the
 * keyword, project and date search values. The toolbar commands open detail views, refuse edits to
 * bills that already have returns or warehouse entries, and on delete save the bill as deleted and
 * update the purchase order it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Receiver;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Service;
using System.Windows.Input;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.ViewModelComponent.Special;
using System.Data;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.WPF.Common.Threads;

namespace Quabevo.View.ReceiverBill.ViewModels
{
    internal class ReceiverBillListManagerViewModel :BillListManagerViewModel<ReceiverBillInfo,IReceiverBillDetailViewModel>, IReceiverBillListManagerViewModel
    {
        #region 成员
        
        /// <summary>
        /// Set only once InitializeData has created the collection view; NotifyAll checks it before
        /// reading _infos.Count, because _infos stays null until the first load event arrives.
        /// </summary>
        private Boolean _isDataInitialized = false;

        private IReceiverBillInfoService _receiverBillInfoService;

        private ISupplierInfoService _supplierInfoService;

        #endregion

        /// <summary>
        /// Resolved through ClassFactory on every read rather than stored; ModifyPropertyInDetail
        /// uses it to find the active detail view.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerReceiverBillManagerViewModel>();
            }
        }

        public ReceiverBillListManagerViewModel(
            IReceiverBillInfoService receiverBillInfoService,
            ISupplierInfoService supplierInfoService
            )
        {
            this._receiverBillInfoService = receiverBillInfoService;
            _supplierInfoService = supplierInfoService;
            this.DisplayName = "收货单管理";
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Keys are the shown labels and values are the search values; the first entry maps to
            // an empty value, the same value BillStatus is given just below.
            BillStatuses = new Dictionary<string, string>
                {
                    { "全部",""},
                    { "未退货" , "未退货" },
                    { "部分退货", "部分退货" },
                    { "全部退货", "全部退货" }
                };

            SetSearchValue("BillStatus", "");

			// Keyed by search value with the shown name as the value; FilterItem indexes this
			// dictionary with the selected project value, so any value it selects must be a key
			// here.
			ProjectNames = new Dictionary<string, string>();
			ProjectNames.Add("", "全部");

            SearchList["ProjectNames"] = string.Empty;

            // Total taken from the service before any rows are loaded; it is compared below with
            // the configured first-load count.
            this.InfosCount = _receiverBillInfoService.GetRowCount();

            // Subscribing before LoadReceivers means a loaded event raised during that call still
            // reaches the handler and binds the data.
            ListDataFactory.GetInstance().ReceiverDataLoaded += new DataRoutedEventHandler(ReceiverListManagerViewModel_ReceiverDataLoaded);
            
            ListDataFactory.GetInstance().LoadReceivers(true, true, LoadType.Me);

            // Loading counts as finished when the total fits in the first load or the collection
            // already holds every row, e.g. InfosCount 80 with ReceiverFirstLoadCount 100 sets
            // ListCount to 80 and clears isloading.
            if (this.InfosCount <= AppSetting.LoadData().ReceiverFirstLoadCount
                || this._infos.Count == this.InfosCount)
            {
                this.ListCount = this.InfosCount;
                this.isloading = false;
            }
        }

        /// <summary>
        /// A LoadData event binds the collection; a RefreshData event re-filters the existing view
        /// and recounts, with a wait cursor. Any exception from the refresh is discarded, and
        /// finally still clears the cursor.
        /// </summary>
        public void ReceiverListManagerViewModel_ReceiverDataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                this.InitializeData();
            }
            else if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                // WPF allows the collection view and Mouse.OverrideCursor to be changed only on
                // the UI thread, so the refresh is marshalled there.
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        if (this.InfoCollectionView != null)
                        {
                            this.InfoCollectionView.Refresh();
                        }
                        this.SetListCount();
                    }
                    catch (Exception) { }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                });
            }
        }

        /// <summary>
        /// Each step runs only when it has not been done yet, so a repeated load event does nothing
        /// more than refresh the view.
        /// </summary>
        private void InitializeData()
        {
            if (this._infos == null)
            {
                this._infos = ListDataFactory.GetInstance().ReceiverBillInfos;
            }

            if (this.InfoCollectionView == null)
            {
                this.InitInfoCollectionView(this._infos, "BillNo", ListSortDirection.Descending);
                this._isDataInitialized = true;
            }

            if (this.InfoCollectionView != null)
            {
                this.InfoCollectionView.Refresh();
            }
        }

		/// <summary>
		/// Counts are taken from _infos only after the data is bound; TotalAmount is notified in
		/// every case because its getter returns null while _infos is null.
		/// </summary>
		public override void NotifyAll()
		{
			base.NotifyAll();
			if (_isDataInitialized)
			{
				InfosCount = _infos.Count;
				ListCount = _infos.Count;
			}
            NotifyOfPropertyChange(() => TotalAmount);
		}

        #region 工具栏命令

        /// <summary>
        /// 新建收货单
        /// </summary>
        [NotifyAuthDenied]
        public override void New()
        {
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// 只读查看收货单
        /// </summary>
        [NotifyAuthDenied]
        public override void Read()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            ViewManager.ShowReadDetail<IReadReceiverBillDetailViewModel>(currentInfo);
        }

        /// <summary>
        /// 修改收货单
        /// </summary>
        [NotifyAuthDenied]
        public override void Modify()
        {
            // The selected row is replaced by the mirror the service returns, so the return and
            // warehouse-entry checks below run against that mirror.
            ReceiverBillInfo currentInfo = GetCurrentInfo();

            currentInfo = _receiverBillInfoService.GetMirror(currentInfo, true);

            if (currentInfo == null)
            {
                return;
            }

            // A bill with any linked return bill or warehouse-entry bill cannot be edited; null or
            // empty collections let the edit go ahead.
            if (currentInfo.ReturnedBillInfos != null && currentInfo.ReturnedBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该收货单已发生了退货业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            if (currentInfo.EnterWarehouseBillInfos != null && currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该收货单已发生了入库业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }

        
        /// <summary>
        /// 根据ReceiverDate过滤Bill
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected override DateTime FilterCompareDate(ReceiverBillInfo info)
        {
            // A bill with no ReceiverDate yields DateTime.MinValue.
            return info.ReceiverDate ?? DateTime.MinValue;
        }
        /// <summary>
        /// 删除收货单
        /// </summary>
        [NotifyAuthDenied]
        public override void Delete()
        {
            ReceiverBillInfo currentInfo = GetCurrentInfo();

            currentInfo = _receiverBillInfoService.GetMirror(currentInfo, true);

            if (currentInfo == null)
            {
                return;
            }

            // The delete goes ahead only on OK; Cancel leaves the bill unchanged.
            var result = MessageDialogView.ShowWarning(this.SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.OKCancel);
            if (result == MessageDialogResult.OK)
            {
                // base.Delete runs first, and then the mirror is marked IsDeleted and saved
                // through the service.
                base.Delete();
                currentInfo.IsDeleted = true;
                _receiverBillInfoService.Save(currentInfo);//删除这张单据对应的本地明细数据
                // When the bill was created from a purchase order, that order is passed to the
                // order detail view model's SetIgnoreOff and then to the order list's
                // CalculateReceiverQuantity.
                if (currentInfo.SuperiorInfo != null)
                {
                    var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>();
                    viewModel.SetIgnoreOff(currentInfo.SuperiorInfo);

                    var listViewModel = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
                    listViewModel.CalculateReceiverQuantity(currentInfo.SuperiorInfo);//更新该张订单的订单未到货数量
                }
				MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// 退货
        /// </summary>
        [NotifyAuthDenied]
        public void Return()
        {
            ReceiverBillInfo currentInfo = this.GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            // InitRead loads the selected bill into the read-only detail view model before Return
            // is called, so the return acts on that bill.
            var readViewModel = ClassFactory.GetInstance<IReadReceiverBillDetailViewModel>();
            readViewModel.InitRead(currentInfo);
            readViewModel.Return();
        }

        /// <summary>
        /// 入库
        /// </summary>
        [NotifyAuthDenied]
        public void EnterWarehouse()
        {
            // The lookup and the opening of a new warehouse-entry detail, prefilled from the
            // selected receiver bill, run inside the callback that IsCheckBillFinished receives.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ReceiverBillInfo currentInfo = this.GetCurrentInfo();
                if (currentInfo == null)
                {
                    return;
                }

                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, currentInfo);
            });
        }

        #endregion

        #region 过滤器

        /// <summary>
        /// A bill is shown unless a check below rejects it, and anything that is not a
        /// ReceiverBillInfo is always rejected. A keyword passes when it is found in the supplier
        /// name or supplier custom number, or in any product's name or custom number. For example,
        /// keyword "A12" with no supplier match keeps a bill whose product has custom number
        /// "A12-3".
        /// </summary>
        public override Boolean FilterItem(BillInfo info)
        {
           ReceiverBillInfo receiverInfo = info as ReceiverBillInfo;
           if (receiverInfo == null)
            {
                return false;
            }

            if (!GetUsingSearchValue("KeyWords").IsNullOrEmpty()
                && !receiverInfo.SupplierName.CompareContains(SearchList["KeyWords"])
                && !receiverInfo.SupplierCustomNo.CompareContains(SearchList["KeyWords"]))
            {
                if (!receiverInfo.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("KeyWords"))))
                {
                    if(!receiverInfo.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("KeyWords"))))
                    {
                       return false;
                    }
                }
            }

            // Skipped when the project value is empty or "0"; otherwise the bill's ProjectName
            // must equal the shown name for that key exactly.
            if (!GetUsingSearchValue("ProjectNames").IsNullOrEmpty() && "0" != GetUsingSearchValue("ProjectNames"))
            {
                if (receiverInfo.ProjectName != ProjectNames[GetUsingSearchValue("ProjectNames")])
                {
                    return false;
                }
            }

            // Only calendar dates are compared and both bounds are inclusive, so a bill received
            // late on the DateEnd day still passes; a bill with no ReceiverDate passes any date
            // range.
            if (receiverInfo.ReceiverDate != null)
            {
                if (!GetUsingSearchValue("DateStart").IsNullOrEmpty()
                    && receiverInfo.ReceiverDate.Value.Date < DateTime.Parse(SearchList["DateStart"]).Date)
                {
                    return false;
                }

                if (!GetUsingSearchValue("DateEnd").IsNullOrEmpty()
                    && receiverInfo.ReceiverDate.Value.Date > DateTime.Parse(SearchList["DateEnd"]).Date)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Actions

        public string GetTableName()
        {
            return @"BILL_RECEIVER";
        }

        /// <summary>
        /// 修改详情
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <param name="oldValue">修改前的值</param>
        /// <param name="value">修改后的值</param>
        public void ModifyPropertyInDetail(string propertyName, string oldValue, object value)
        {
            // Changes the bill only when the active item is a receiver detail in New or Modify
            // mode. The property is found by name through reflection and set only when its current
            // value, as a string, equals oldValue. A value the user has since changed, or a null
            // value, is left as it is.
            if (this.ContainerViewModel.GetActiveItem() is IReceiverBillDetailViewModel)
            {
                IReceiverBillDetailViewModel viewModel = ContainerViewModel.GetActiveItem() as IReceiverBillDetailViewModel;
                if (viewModel != null
                    && (viewModel.DetailViewModelMode == DetailViewModelMode.New
                    || viewModel.DetailViewModelMode == DetailViewModelMode.Modify))
                {
                    ReceiverBillInfo info = viewModel.GetCurrentInfo() as ReceiverBillInfo;
                    if (info != null)
                    {
                        var proPerty = typeof(ReceiverBillInfo).GetProperty(propertyName);
                        object getValue = proPerty.GetValue(info, null);
                        if (getValue != null && getValue.ToString() == oldValue)
                        {
                            typeof(ReceiverBillInfo).GetProperty(propertyName).SetValue(viewModel.GetCurrentInfo(), value, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each change of selection reloads the current bill's product lines from the service by
        /// BillNo and replaces ProdInfos with them.
        /// </summary>
        public void ItemSelectChanaged()
        {
            if (_infoCollectionView == null || _infoCollectionView.CurrentItem == null)
            {
                return;
            }

           ReceiverBillInfo billInfo = _infoCollectionView.CurrentItem as ReceiverBillInfo;
            if (billInfo == null)
            {
                return;
            }

            billInfo.ProdInfos = _receiverBillInfoService.GetProdInfoOfReceivers(billInfo.BillNo).ToList();

            NotifyOfPropertyChange(() => billInfo.ProdInfos);
        }

        /// <summary>
        /// Nothing happens without a bill or a supplier number; otherwise SupplierInfo is loaded by
        /// that number before the base implementation runs.
        /// </summary>
        public override void ReadSupplier(ReceiverBillInfo currentInfo)
        {
            if (currentInfo == null || currentInfo.FK_SUPPLIER_NO.IsNullOrEmpty())
            {
                return;
            }
            currentInfo.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(currentInfo.FK_SUPPLIER_NO);
            base.ReadSupplier(currentInfo);
        }

        #endregion

        #region 占位

        /// <summary>
        /// Sums AggregateAmount over every bill in _infos, whatever the view's filter hides, and is
        /// null before the data is bound.
        /// </summary>
        public decimal? TotalAmount
        {
            get
            {
                return _infos == null ? (decimal?)null : _infos.Sum(r => r.AggregateAmount);
            }
        }

        #endregion

        #region IReceiverListManagerViewModel Members

        /// <summary>
        /// These explicit interface members only forward to the inherited implementations.
        /// </summary>
        void IReceiverBillListManagerViewModel.InitSearchProject()
        {
            base.InitSearchProject();
        }

        void IReceiverBillListManagerViewModel.ModifyCollectionInfo(string oldSearchValue, string newSearchValue, string property)
        {
            this.ModifyCollectionInfo(oldSearchValue, newSearchValue, property);
        }

        bool IReceiverBillListManagerViewModel.CanDeleteProject(string projectCode)
        {
            return this.CanDeleteProject(projectCode);
        }
        #endregion
    }
}
