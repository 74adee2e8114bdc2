/*
 * Detail screen model for one stock-in bill in new, modify or read mode. The bill comes from a
 * source bill, from a blank with three lines, or, when modifying, from a server detail fetch.
 * LoadNewInfo and LoadModifyInfo both go through LoadWillNew, which fills StoreRoomInfoDataSource
 * before its callback picks a store room and calls AddSubscribeNotify. When modifying, the detail
 * fetch runs inside that callback. Choosing a store room writes its name into
 * CurrentInfo.StoreRoom, so CurrentInfo must be set first. BatchSave and SaveFromAnotherBill save
 * a bill without showing it.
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
using Quabevo.Data.Entity.PurchaseOrder;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 物品入库 详细信息
    /// Stock-in bill detail; the read screen derives from it.
    /// </summary>
    internal class EnterWarehouseBillDetailViewModel : BillDetailViewModelWithProd<EnterWarehouseBillInfo, ProdInfoOfEnterWarehouse>, IEnterWarehouseBillDetailViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            // A fresh lookup through the factory on every read; Save and SaveFromAnotherBill use
            // its list manager to reload the list after saving.
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        /// <summary>
        /// Replaced as a whole by LoadWillNew; the empty starting collection gives the
        /// FirstOrDefault lookups and bindings a non-null list before WillNew answers.
        /// </summary>
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>();
        private StoreRoomInfo _storeRoomInfosSelected;
        /// <summary>
        /// Sent as the second argument of SaveNew and SaveEdit; nothing in this class resets it
        /// between saves.
        /// </summary>
        private bool _isOutWarehouse;

        public EnterWarehouseBillDetailViewModel()
            : this(ClassFactory.GetInstance<IEnterWarehouseBillInfoService>())
        {
        }

        /// <summary>
        /// The three strings are the screen titles for new, modify and read mode; CurBillService is
        /// the service for this bill type.
        /// </summary>
        public EnterWarehouseBillDetailViewModel(IEnterWarehouseBillInfoService enterWarehouseBillInfoService)
        {
            CurBillService = enterWarehouseBillInfoService;
            _newDiaplayName = "新建入库单";
            _modifyDiaplayName = "修改入库单";
            _readDiaplayName = "查看入库单详情";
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
        /// 入库仓库
        /// </summary>
        public StoreRoomInfo StoreRoomInfosSelected
        {
            get { return _storeRoomInfosSelected; }
            set
            {
                _storeRoomInfosSelected = value;
                NotifyOfPropertyChange(() => StoreRoomInfosSelected);
                // The field is stored and notified first, so the view shows the choice; a null
                // choice or a missing bill leaves CurrentInfo.StoreRoom as it was.
                if (value == null || CurrentInfo == null)
                {
                    return;
                }
                CurrentInfo.StoreRoom = value.StoreRoomName;
            }
        }

        /// <summary>
        /// 同时生成出库单
        /// </summary>
        public bool IsOutWarehouse
        {
            get { return _isOutWarehouse; }
            set
            {
                _isOutWarehouse = value;
                NotifyOfPropertyChange(() => IsOutWarehouse);
            }
        }

        /// <summary>
        /// The new bill is built from what the screen was opened with (a stock-in bill to copy, a purchase
        /// order or a receipt), or starts blank with three empty lines.
        /// </summary>
        public override void LoadNewInfo()
        {
            // Source types are tested in this order; anything else, including a null AnotherInfo,
            // gives a blank bill.
            if (AnotherInfo is EnterWarehouseBillInfo)
                CurrentInfo = EnterWarehouseBillInfo.Copy((EnterWarehouseBillInfo)AnotherInfo);
            else if (AnotherInfo is PurchaseOrderBillInfo)
                CurrentInfo = EnterWarehouseBillInfo.Copy((PurchaseOrderBillInfo)AnotherInfo);
            else if (AnotherInfo is ReceiverBillInfo)
                CurrentInfo = EnterWarehouseBillInfo.Copy((ReceiverBillInfo)AnotherInfo);
            else
            {
                CurrentInfo = EnterWarehouseBillInfo.New();
                Enumerable.Range(0, 3).Foreach(r => CurrentInfo.UIProdInfos.Add(new ProdInfoOfEnterWarehouse()));
            }
            base.LoadNewInfo();
            LoadWillNew(quabevoResponse =>
            {
                if (quabevoResponse.Info != null)
                {
                    // Remarks already copied from a source bill are kept, and the draft's remarks
                    // only fill a null; OurContacterName is always taken from the draft.
                    CurrentInfo.Remarks = CurrentInfo.Remarks ?? quabevoResponse.Info.Remarks;
                    CurrentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                }
                // Store room: the one named in the bill, else the one marked main, else the first.
                // For example, a copied bill naming a store room no longer listed falls to the
                // main one. An empty list selects null and leaves the copied name.
                StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == CurrentInfo.StoreRoom)
                                         ?? StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? StoreRoomInfoDataSource.FirstOrDefault();
                // Subscribes only after the bill and its store room are in place.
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
                    // No fallback here: if the bill's store room name is not in the list, the
                    // selection is null and the bill keeps its stored name.
                    StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == CurrentInfo.StoreRoom);
                    AddSubscribeNotify();
                });
            });
        }

        /// <summary>
        /// The store room list is replaced (a null list from the server becomes empty) before
        /// requestCompleted runs, so callbacks can pick from it; the response's Info is the draft
        /// read by LoadNewInfo.
        /// </summary>
        private void LoadWillNew(Action<QuabevoEnterWillNewResponse> requestCompleted)
        {
            this.QuabevoRequest(QuabevoEnterRequestInfo.WillNew, x => x.SaftyInvoke<QuabevoEnterWillNewResponse>(quabevoResponse =>
            {
                StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos ?? new List<StoreRoomInfo>());
                if (requestCompleted != null)
                {
                    requestCompleted(quabevoResponse);
                }
            }));
        }

        /// <summary>
        /// 加载明细：用单号向服务器取整张入库单（含物品）
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // Any object that is not a stock-in bill is ignored.
            var info = obj as EnterWarehouseBillInfo;
            // Modify fetches the detail once, in LoadModifyInfo, subscribing when it answers: base.LoadModifyInfo's bare call fetches nothing.
            if (info == null || (requestCompleted == null && DetailViewModelMode == DetailViewModelMode.Modify))
            {
                return;
            }
            // Fetches by BillNo; the response's Info replaces the whole CurrentInfo object before
            // NotifyCurrentChanged and requestCompleted run.
            this.QuabevoRequest(() => QuabevoEnterRequestInfo.GetDetail(info.BillNo), x => x.SaftyInvoke<QuabevoEnterDetailResponse>(quabevoResponse =>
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
            // All-zero check: lines with quantities null, 0 and 0 stop the save with a warning,
            // while one line of 5 lets it through. A bill with no lines also counts as all zero.
            if (CurrentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero()))
            {
                MessageDialogView.ShowWarning(SelfView, "入库数量不能全部为0！", MessageDialogButton.OK);
                return;
            }
            // Unfilled lines are dropped and totals recalculated before the request, so the bill
            // that is sent carries both.
            CurrentInfo.RemoveNoInputtedProdInfos();
            SumAggregateAmount();
            // The mode is captured now, so the callback acts on the mode in force when Save was
            // called.
            var isNew = DetailViewModelMode == DetailViewModelMode.New;
            this.QuabevoRequest(
                () => isNew ? (QuabevoResponseInfoBase)QuabevoEnterRequestInfo.SaveNew(CurrentInfo, IsOutWarehouse) : QuabevoEnterRequestInfo.SaveEdit(CurrentInfo, IsOutWarehouse),
                x =>
                {
                    if (isNew)
                    {
                        // Only a new bill takes its number from the server's result; an edited
                        // bill keeps its own.
                        CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    }
                    // Marked as saved before the screen switches to the read view with the success
                    // message.
                    _savedSuccess = true;
                    NavigateReadView<IReadEnterWarehouseBillDetailViewModel>(LanguageReader.GetValue(isNew ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
                    ContainerViewModel.ListManagerViewModel.SaftyInvoke<IEnterWarehouseBillListManagerViewModel>(viewModel => viewModel.RetryLoadData());
                },
                errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfEnterWarehouse(); }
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
        /// Builds a stock-in bill from the purchase enter bill and saves it with its stock changes.
        /// </summary>
        public void BatchSave(PurchaseEnterWarehouseBillInfo anotherInfo)
        {
            // Goes straight to the service's SaveWithCache, with stock deltas from
            // GetProdsDeltaQuantity, rather than through the server request Save uses. There is no
            // quantity check, store room choice or line pruning here.
            CurrentInfo = EnterWarehouseBillInfo.Copy(anotherInfo);
            CurrentInfo.IsQuickNew = true;
            var service = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
            service.SaveWithCache(CurrentInfo, service.GetProdsDeltaQuantity(CurrentInfo, false));
        }

        /// <summary>
        /// Quick stock-in: builds the bill from a saved receipt as a new bill is built (the store room the
        /// draft gives) and sends it as the detail's Save does, without opening it; the server numbers it.
        /// </summary>
        public void SaveFromAnotherBill(object info)
        {
            var receiver = info as ReceiverBillInfo;
            if (receiver == null) return;
            // Any source other than a receipt returns silently.
            CurrentInfo = EnterWarehouseBillInfo.Copy(receiver);
            CurrentInfo.IsQuickNew = true;
            CurrentInfo.RemoveNoInputtedProdInfos();
            SumAggregateAmount();
            // The store room is chosen inside the WillNew callback because the list only exists
            // once WillNew answers. Only the main room, else the first, is considered, not a name
            // from the receipt. IsOutWarehouse is sent with whatever value it holds.
            LoadWillNew(quabevoResponse =>
            {
                StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? StoreRoomInfoDataSource.FirstOrDefault();
                this.QuabevoRequest(() => QuabevoEnterRequestInfo.SaveNew(CurrentInfo, IsOutWarehouse), x =>
                {
                    // The server's number is stored and the list reloaded; no screen is opened.
                    CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    ContainerViewModel.ListManagerViewModel.SaftyInvoke<IEnterWarehouseBillListManagerViewModel>(viewModel => viewModel.RetryLoadData());
                }, errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
            });
        }
    }
}
