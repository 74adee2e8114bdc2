/*
 * Detail screen model for one stock-out bill, built like the stock-in screen. LoadNewInfo and
 * LoadModifyInfo call LoadWillNew, which fills the store room list before its callback selects a
 * room and calls AddSubscribeNotify. When modifying, the bill's lines come from a GetDetail fetch
 * inside that callback. Save validates quantities, prunes lines, totals, then sends SaveNew or
 * SaveEdit and switches to the read view. SaveFromAnotherBill builds and sends a bill without
 * opening it. BatchSave hands lines to the service's cached save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.SaleOrder;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 物品出库 详细信息
    /// Stock-out bill detail; the read screen derives from it.
    /// </summary>
    internal class OutWarehouseBillDetailViewModel : BillDetailViewModelWithProd<OutWarehouseBillInfo, ProdInfoOfOutWarehouse>, IOutWarehouseBillDetailViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            // A fresh lookup through the factory on every read; RefreshList reaches the stock-out
            // list through it.
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        /// <summary>
        /// Replaced as a whole by LoadWillNew; starts empty so lookups and bindings never meet
        /// null.
        /// </summary>
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>();
        private StoreRoomInfo _storeRoomInfosSelected;

        public OutWarehouseBillDetailViewModel()
            : this(ClassFactory.GetInstance<IOutWarehouseBillInfoService>())
        {
        }

        public OutWarehouseBillDetailViewModel(IOutWarehouseBillInfoService outWarehouseBillInfoService)
        {
            // CurBillService is the stock-out service; the three strings below are the titles for
            // new, modify and read mode.
            CurBillService = outWarehouseBillInfoService;
            // The using department's list (LoadCommonParamList) reads the common parameters.
            CommonParamService = ClassFactory.GetInstance<ICommonParamService>();
            _newDiaplayName = "新建出库单";
            _modifyDiaplayName = "修改出库单";
            _readDiaplayName = "查看出库单详情";
        }

        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<StoreRoomInfo> StoreRoomInfoDataSource
        {
            get { return _storeRoomInfoDataSource; }
            set
            {
                _storeRoomInfoDataSource = value;
                NotifyOfPropertyChange(() => StoreRoomInfoDataSource);
            }
        }

        /// <summary>
        /// 出库仓库
        /// </summary>
        public StoreRoomInfo StoreRoomInfosSelected
        {
            get { return _storeRoomInfosSelected; }
            set
            {
                _storeRoomInfosSelected = value;
                // Stored and notified first; a null choice or a missing bill leaves
                // CurrentInfo.StoreRoom unchanged.
                NotifyOfPropertyChange(() => StoreRoomInfosSelected);
                if (value == null || CurrentInfo == null)
                {
                    return;
                }
                CurrentInfo.StoreRoom = value.StoreRoomName;
            }
        }

        /// <summary>
        /// The new bill is built from what the screen was opened with (a stock-out bill to copy, a sale
        /// order or a stock-in bill), or starts blank with three empty lines.
        /// </summary>
        public override void LoadNewInfo()
        {
            // Source types are tested in this order; anything else, including a null AnotherInfo,
            // gives a blank bill.
            if (AnotherInfo is OutWarehouseBillInfo)
                CurrentInfo = OutWarehouseBillInfo.Copy((OutWarehouseBillInfo)AnotherInfo);
            else if (AnotherInfo is SaleOrderBillInfo)
                CurrentInfo = OutWarehouseBillInfo.Copy((SaleOrderBillInfo)AnotherInfo);
            else if (AnotherInfo is EnterWarehouseBillInfo)
                CurrentInfo = OutWarehouseBillInfo.Copy((EnterWarehouseBillInfo)AnotherInfo);
            else
            {
                CurrentInfo = OutWarehouseBillInfo.New();
                Enumerable.Range(0, 3).Foreach(r => CurrentInfo.UIProdInfos.Add(new ProdInfoOfOutWarehouse()));
            }
            base.LoadNewInfo();
            LoadWillNew(quabevoResponse =>
            {
                if (quabevoResponse.Info != null)
                {
                    // Copied remarks win and the draft's remarks only fill a null;
                    // OurContacterName always comes from the draft.
                    CurrentInfo.Remarks = CurrentInfo.Remarks ?? quabevoResponse.Info.Remarks;
                    CurrentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                }
                // Store room: the one named in the bill, else the main one, else the first. For
                // example, a copied stock-in bill whose store room is listed keeps it. An empty
                // list selects null and the copied name stays.
                StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == CurrentInfo.StoreRoom)
                                         ?? StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? StoreRoomInfoDataSource.FirstOrDefault();
                // Subscribes only once the bill and store room are set.
                AddSubscribeNotify();
            });
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            LoadWillNew(quabevoResponse =>
            {
                // The bill's lines come from its detail; the list row carries none.
                LoadRelativeEntity(CurrentInfo, () =>
                {
                    // No fallback: an unlisted store room name leaves the selection null while the
                    // bill keeps its stored name.
                    StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == CurrentInfo.StoreRoom);
                    AddSubscribeNotify();
                });
            });
        }

        /// <summary>
        /// The list is replaced before requestCompleted runs (a null server list becomes empty), so
        /// every caller's callback can pick a store room from it.
        /// </summary>
        private void LoadWillNew(Action<QuabevoOutWillNewResponse> requestCompleted)
        {
            this.QuabevoRequest(QuabevoOutRequestInfo.WillNew, x => x.SaftyInvoke<QuabevoOutWillNewResponse>(quabevoResponse =>
            {
                StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos ?? new List<StoreRoomInfo>());
                if (requestCompleted != null)
                {
                    requestCompleted(quabevoResponse);
                }
            }));
        }

        /// <summary>
        /// 加载明细：用单号向服务器取整张出库单（含物品）
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // Objects that are not stock-out bills are ignored.
            var info = obj as OutWarehouseBillInfo;
            // Modify fetches the detail once, in LoadModifyInfo, subscribing when it answers: base.LoadModifyInfo's bare call fetches nothing.
            if (info == null || (requestCompleted == null && DetailViewModelMode == DetailViewModelMode.Modify))
            {
                return;
            }
            // The fetched Info replaces the whole CurrentInfo before NotifyCurrentChanged and the
            // callback run.
            this.QuabevoRequest(() => QuabevoOutRequestInfo.GetDetail(info.BillNo), x => x.SaftyInvoke<QuabevoOutDetailResponse>(quabevoResponse =>
            {
                CurrentInfo = quabevoResponse.Info;
                NotifyCurrentChanged();
                if (requestCompleted != null)
                {
                    requestCompleted();
                }
            }));
        }

        /// <summary>
        /// 保存：新建发 SaveNew（服务器返回单号），修改发 SaveEdit，成功后转到只读界面并刷新列表
        /// </summary>
        public override void Save()
        {
            base.Save();
            // Quantities of null, 0 and 0 block the save with a warning; a bill with no lines is
            // blocked too, because All is true on an empty list.
            if (CurrentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero()))
            {
                MessageDialogView.ShowWarning(SelfView, "出库数量不能全部为0！", MessageDialogButton.OK);
                return;
            }
            // Unfilled lines are removed and totals recalculated so the request carries the final
            // bill.
            CurrentInfo.RemoveNoInputtedProdInfos();
            SumAggregateAmount();
            // Captured before the request so the callback follows the mode at the time of saving.
            var isNew = DetailViewModelMode == DetailViewModelMode.New;
            this.QuabevoRequest(
                () => isNew ? (QuabevoResponseInfoBase)QuabevoOutRequestInfo.SaveNew(CurrentInfo) : QuabevoOutRequestInfo.SaveEdit(CurrentInfo),
                x =>
                {
                    if (isNew)
                    {
                        // A new bill gets its number from the server's result; an edited bill
                        // keeps its own.
                        CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    }
                    // Marked saved before switching to the read view with the success message.
                    _savedSuccess = true;
                    NavigateReadView<IReadOutWarehouseBillDetailViewModel>(LanguageReader.GetValue(isNew ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
                    RefreshList();
                },
                errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
        }

        /// <summary>
        /// Shared by Save and SaveFromAnotherBill; it reloads the stock-out list held by the
        /// container's list manager.
        /// </summary>
        private void RefreshList()
        {
            ContainerViewModel.ListManagerViewModel.SaftyInvoke<IOutWarehouseBillListManagerViewModel>(viewModel => viewModel.RetryLoadData());
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfOutWarehouse(); }
        }

        /// <summary>
        /// Intentionally empty: this screen loads no newest common parameter.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        protected override void SumAggregateAmount()
        {
            _currentInfo.CalcAggregateAmount();
        }

        /// <summary>
        /// projectName is not used; the parameterless overload does the work.
        /// </summary>
        public void InitProjectInfo(string projectName)
        {
            InitProjectInfo();
        }

        /// <summary>
        /// Quick stock-out: builds the bill from a sale order (its lines fetched from the server when the
        /// list row has none, each line taking the quantity still to deliver) or from a stock-in bill, and
        /// sends it as a new stock-out bill without opening it. Other source types are ignored.
        /// </summary>
        public void SaveFromAnotherBill(object info)
        {
            // Only sale orders and stock-in bills pass; anything else returns before any request.
            if (!(info is SaleOrderBillInfo) && !(info is EnterWarehouseBillInfo))
                return;
            // The source is recorded in _anotherInfo before any request is made.
            _anotherInfo = info;
            // As the stock-in's: the stores come with the draft (WillNew); the bill goes to the main one, else the first.
            LoadWillNew(quabevoResponse => this.QuabevoRequest(() =>
            {
                // The bill is built inside the request's first delegate, after WillNew has filled
                // the store rooms. If the sale-order detail fetch returns null or a non-success
                // code, that response is returned instead of a save result, and nothing is saved.
                var order = info as SaleOrderBillInfo;
                if (order != null)
                {
                    if (order.UIProdInfos == null || !order.UIProdInfos.Any())
                    {
                        // The list row had no lines, so the full order is fetched by its BillNo
                        // and used in its place.
                        var detail = QuabevoSaleOrderRequestInfo.GetDetail(order.BillNo);
                        if (detail == null || detail.ReturnCode != ResponseReturnCode.Success)
                            return detail;
                        order = detail.Info;
                    }
                    CurrentInfo = OutWarehouseBillInfo.Copy(order);
                    // Each line's quantity is replaced by its NeedOutWarehouseQty4DetailView; for
                    // example, a line whose value is 6 is sent with quantity 6.
                    foreach (var prod in CurrentInfo.UIProdInfos)
                        prod.Quantity = prod.NeedOutWarehouseQty4DetailView;
                }
                else
                {
                    // The cast holds because the guard above let only sale orders and stock-in
                    // bills through.
                    CurrentInfo = OutWarehouseBillInfo.Copy((EnterWarehouseBillInfo)info);
                }
                CurrentInfo.IsQuickNew = true;
                // Runs after CurrentInfo is assigned, because the setter writes the room name into
                // it; only the main room, else the first, is considered.
                StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? StoreRoomInfoDataSource.FirstOrDefault();
                CurrentInfo.RemoveNoInputtedProdInfos();
                SumAggregateAmount();
                // Unlike Save, no all-zero warning is shown; the bill is sent as built.
                return QuabevoOutRequestInfo.SaveNew(CurrentInfo);
            }, x =>
            {
                // The server's number is stored and the list reloaded; no screen is opened.
                CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                RefreshList();
            }, errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult));
        }

        /// <summary>
        /// Saves the batch picking bill's lines as one stock-out bill.
        /// </summary>
        public void BatchSave(SaleOutWarehouseBillInfo anotherInfo)
        {
            // Starts from a blank bill with no default lines and adds the picking bill's lines one
            // by one.
            CurrentInfo = OutWarehouseBillInfo.New();
            foreach (var prod in anotherInfo.UIProdInfos)
                CurrentInfo.UIProdInfos.Add(prod);
            CurrentInfo.IsQuickNew = true;
            // No store room is chosen and no lines are pruned before the stock save.
            SaveWithStock();
        }

        /// <summary>
        /// Totals are recalculated first, then the service saves the bill with the stock deltas
        /// from GetProdsDeltaQuantity.
        /// </summary>
        private void SaveWithStock()
        {
            SumAggregateAmount();
            var service = ClassFactory.GetInstance<IOutWarehouseBillInfoService>();
            service.SaveWithCache(CurrentInfo, service.GetProdsDeltaQuantity(CurrentInfo, false));
        }
    }
}
