/*
 * Drives the detail screen of an allocation slip, which moves goods from an out store to an enter
 * store, on top of the shared bill detail base. Loading a new or edited slip first asks the server
 * for the WillNew data, which fills the store list and the VIP record. For an edit, the saved slip
 * is then fetched by bill number, and change notifications are subscribed only after these answers
 * arrive. The two store pickers copy the chosen store's name into CurrentInfo through their
 * setters. Save checks that the stores differ and that lines without a product number may be
 * entered, trims unfilled lines, sends SaveNew or SaveEdit, then opens the read view and refreshes
 * the list.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;
using Quabevo.View.Interface.WarehouseBill;
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 调拨单详情VIEW
    /// </summary>
    internal class AllocateBillDetailViewModel : BillDetailViewModel<AllocateBillInfo, ProdInfoOfAllocate>, IAllocateBillDetailViewModel
    {
        #region fields

        /// <summary>
        /// Store list shared by both pickers; each WillNew answer replaces it, and NewStoreRoom
        /// adds to it.
        /// </summary>
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>();
        /// <summary>
        /// Backing fields for the two pickers; their setters below also copy the chosen name into
        /// CurrentInfo.
        /// </summary>
        private StoreRoomInfo _enterStoreRoomInfosSelected;
        private StoreRoomInfo _outStoreRoomInfosSelected;
        /// <summary>
        /// Set only from the WillNew answer; while it is null, PreviewChangeStoreRoom treats the
        /// VIP service as expired and blocks the picker.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        #endregion

        #region ctors

        public AllocateBillDetailViewModel()
        {
            this._newDiaplayName = "新建调拨单";
            this._modifyDiaplayName = "录入实盘数量";
            this._readDiaplayName = "查看盘点单详情";
            EnableSimilarPordValidateBussiness = false;//不打开批号与属性 一致性验证
        }

        #endregion

        /// <summary>
        /// 自定义属性模块类型
        /// </summary>
        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.None; }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from the class factory on every access, not cached; Save uses its list
            // manager to refresh the slip list.
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        public override void LoadNewInfo()
        {
            // Three cases: no source gives a blank slip with a default counting line, an
            // AllocateBillInfo source is copied, and any other source leaves CurrentInfo as it
            // was.
            if (this.AnotherInfo == null)
            {
                this.CurrentInfo = AllocateBillInfo.New();
                this.AddDefalutCountProd();
            }
            else if (this.AnotherInfo is AllocateBillInfo)
            {
                this.CurrentInfo = AllocateBillInfo.Copy(this.AnotherInfo as AllocateBillInfo);
            }
            // Runs after CurrentInfo is set, so base.LoadNewInfo sees the new or copied slip.
            base.LoadNewInfo();

            // The slip exists before the store list comes, so the default target store the request
            // selects is written to it.
            this.LoadWillNew(
                quabevoResponse =>
                {
                    // 这里补充一句，如果是用自动填充，则这里赋相关值
                    if (quabevoResponse.Info != null)
                    {
                        this.CurrentInfo.Remarks = quabevoResponse.Info.Remarks;
                        this.CurrentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                    }

                    // Subscription waits for the WillNew answer and follows the store and field
                    // writes above.
                    AddSubscribeNotify();
                });
        }

        private void LoadWillNew(Action<QuabevoAllocateBillInfoWillNewResponse> requestCompleted)
        {
            // The first lambda builds the request and the second handles the answer, which
            // SaftyInvoke passes on typed as the WillNew response.
            this.QuabevoRequest(
                () => QuabevoAllocateRequestInfo.WillNew(),
                x => x.SaftyInvoke<QuabevoAllocateBillInfoWillNewResponse>(quabevoResponse =>
                {
                    this._storeRoomVipInfo = quabevoResponse.StoreRoomVipInfo;
                    // StoreRoomInfos must not be null, since the ObservableCollection constructor
                    // throws on a null sequence. The list is replaced, not merged, so stores added
                    // earlier by NewStoreRoom are dropped.
                    this.StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos);
                    // Picks the store marked IsMain, else the first one; for example, stores A, B
                    // (main) and C give B. An empty list gives null, and the setter then leaves
                    // CurrentInfo.EnterStoreRoom untouched.
                    this.EnterStoreRoomInfosSelected = this.StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? this.StoreRoomInfoDataSource.FirstOrDefault();
                    // This clears only the picker: the setter returns early on null, so a name
                    // already in CurrentInfo.OutStoreRoom (for example from a copied slip) stays.
                    this.OutStoreRoomInfosSelected = null;
                    if (requestCompleted != null)
                    {
                        requestCompleted(quabevoResponse);
                    }
                }));
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            // The store list must be loaded before the saved slip's store names can be matched, so
            // the detail fetch runs inside the WillNew callback. The default enter store chosen
            // there is written into whatever slip is current at that moment, and the detail answer
            // then replaces that slip.
            this.LoadWillNew(quabevoResponse =>
            {
                // The edited slip is the saved one itself (its number and id kept for SaveEdit), reloaded
                // with its lines; its stores are then selected.
                this.LoadRelativeEntity(this.AnotherInfo, () =>
                {
                    // Matches by exact StoreRoomName; a saved name missing from the list gives
                    // null, which clears the picker but keeps the name in CurrentInfo.
                    this.EnterStoreRoomInfosSelected = this.StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == this.CurrentInfo.EnterStoreRoom);
                    this.OutStoreRoomInfosSelected = this.StoreRoomInfoDataSource.FirstOrDefault(s => s.StoreRoomName == this.CurrentInfo.OutStoreRoom);
                    AddSubscribeNotify();
                });
            });
        }

        /// <summary>
        /// 加载明细ViewModel
        /// </summary>
        /// <param name="obj"></param>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // Modify fetches the detail once, in LoadModifyInfo, subscribing when it answers: base.LoadModifyInfo's bare call fetches nothing.
            if (requestCompleted == null && DetailViewModelMode == DetailViewModelMode.Modify)
            {
                return;
            }
            // obj must be an AllocateBillInfo; otherwise CurrentInfo becomes null and reading its
            // BillNo for the request fails.
            this.CurrentInfo = obj as AllocateBillInfo;

            this.QuabevoRequest(() => QuabevoAllocateRequestInfo.GetDetail(this.CurrentInfo.BillNo), x => x.SaftyInvoke((QuabevoAllocateBillInfoDetailResponse quabevoResponse) =>
            {
                // The server's copy replaces the passed slip entirely, product lines included.
                this.CurrentInfo = quabevoResponse.Info;
                this.NotifyCurrentChanged();
                if (requestCompleted != null)
                {
                    requestCompleted();
                }
            }));
        }

        public override void Save()
        {
            // base.Save runs before any of the checks below, whatever they decide.
            base.Save();

            #region  调入仓库和调出仓库必须不能一样检查

            // Compared by name, and only when both stores are picked; a slip with either picker
            // empty passes this check.
            if (this.EnterStoreRoomInfosSelected != null && this.OutStoreRoomInfosSelected != null
                && this.EnterStoreRoomInfosSelected.StoreRoomName == this.OutStoreRoomInfosSelected.StoreRoomName)
            {
                MessageDialogView.ShowWarning(this.SelfView, "EnterAndOutStoreRommIsNotSameMsg", MessageDialogButton.OK);
                return;
            }

            #endregion

            #region 商品编号的输入权限

            foreach (var item in this.CurrentInfo.UIProdInfos)
            {
                // Lines that have a product number need no check. Only inputted lines without one
                // need Sale module authority: for lines [numbered, unnumbered and inputted,
                // unnumbered and empty], authority is checked once, for the second line.
                if (item == null || !item.UsingProdNo.IsNullOrEmpty())
                {
                    continue;
                }

                // 如果有输入真实值，再判断是否有权限
                if (item.IsInputted)
                {
                    var authority = new AuthorityAttribute { Module = ModuleAuthority.Sale, IsNoMsg = false };
                    // The check repeats for every qualifying line; the first refusal sets
                    // IsNoAuthority and abandons the save.
                    if (!authority.Execute())
                    {
                        this.IsNoAuthority = true;
                        return;
                    }
                }
            }

            #endregion

            // 进行保存前，进行不必须项的移除
            this.CurrentInfo.RemoveNoInputtedProdInfos();

            // Unfilled lines were already removed from CurrentInfo above, so they stay removed
            // even if the request fails. Any mode other than New or Modify builds a null request.
            this.QuabevoRequest(
                () =>
                {
                    if (this.DetailViewModelMode == DetailViewModelMode.New)//新增
                    {
                        return QuabevoAllocateRequestInfo.SaveNew(this.CurrentInfo);
                    }
                    else if (this.DetailViewModelMode == DetailViewModelMode.Modify)//修改
                    {
                        return QuabevoAllocateRequestInfo.SaveEdit(this.CurrentInfo);
                    }
                    else
                    {
                        return null;
                    }
                },
                x =>
                {
                    if (this.DetailViewModelMode == DetailViewModelMode.New)//新增
                    {
                        // Only a new slip takes its number from the result, converted to a string;
                        // an edit keeps the number it already has.
                        this.CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    }

                    // The message key follows the mode: New shows the new-success text, and any
                    // other mode shows the modify-success text.
                    string displayMessage = LanguageReader.GetValue(this.DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
                    NavigateReadView<IReadAllocateBillDetailViewModel>(displayMessage);

                    //无论新增还是编辑，都执行刷新
                    ContainerViewModel.ListManagerViewModel.SaftyInvoke<IAllocateBillListManagerViewModel>(viewModel =>
                    {
                        viewModel.RetryLoadData();
                    });
                },
                errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
        }

        /// <summary>
        /// 在选择了商品后的动作
        /// </summary>
        /// <param name="selectedProdInfo">当前网络返回的所选的商品</param>
        /// <param name="currentProdInfo">当前现实的这一行的商品</param>
        protected override void AfterSelectedProd(ProdInfo selectedProdInfo, ProdInfoOfAllocate currentProdInfo)
        {
            // A missing row ends the handling here, so the base never receives a null row.
            if (currentProdInfo == null)
            {
                return;
            }

            base.AfterSelectedProd(selectedProdInfo, currentProdInfo);
        }

        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                // The view is reached through dynamic, so it must expose BillViewer.ScrollViewer;
                // a view without them throws at run time, and the catch drops the error. With an
                // offset of 120 and the default 30, the viewer scrolls to 150.
                var scrollViewer = ((dynamic)viewer).BillViewer.ScrollViewer.VerticalOffset;
                ((dynamic)viewer).BillViewer.ScrollViewer.ScrollToVerticalOffset(scrollViewer + addoffset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 汇总各项单品
        /// </summary>
        protected override void SumAggregateAmount()
        {
        }

        #region 属性

        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<StoreRoomInfo> StoreRoomInfoDataSource
        {
            get { return _storeRoomInfoDataSource; }
            set
            {
                _storeRoomInfoDataSource = value;
                // Replacing the collection raises this notification; adding to it, as NewStoreRoom
                // does, relies on the collection's own change events instead.
                NotifyOfPropertyChange(() => StoreRoomInfoDataSource);
            }
        }

        /// <summary>
        /// 调入仓库选择的信息
        /// </summary>
        public StoreRoomInfo EnterStoreRoomInfosSelected
        {
            get { return _enterStoreRoomInfosSelected; }
            set
            {
                _enterStoreRoomInfosSelected = value;
                NotifyOfPropertyChange(() => EnterStoreRoomInfosSelected);

                // Null or an unloaded slip stops after notifying, so clearing the picker never
                // clears the slip's stored name.
                if (value == null || this.CurrentInfo == null)
                {
                    return;
                }

                // Stores the name, not the object; LoadModifyInfo maps it back to a store by name.
                this.CurrentInfo.EnterStoreRoom = value.StoreRoomName;
            }
        }

        /// <summary>
        /// 调出仓库选择的信息
        /// </summary>
        public StoreRoomInfo OutStoreRoomInfosSelected
        {
            get { return _outStoreRoomInfosSelected; }
            set
            {
                _outStoreRoomInfosSelected = value;
                NotifyOfPropertyChange(() => OutStoreRoomInfosSelected);

                if (value == null || this.CurrentInfo == null)
                {
                    return;
                }

                // The out store is likewise kept by name only, and Save compares that name against
                // the enter store's name.
                this.CurrentInfo.OutStoreRoom = value.StoreRoomName;
            }
        }

        /// <summary>
        /// 拦截选择仓库的点击
        /// </summary>
        /// <param name="e"></param>
        public void PreviewChangeStoreRoom(MouseButtonEventArgs e)
        {
            // A null VIP record, as before the WillNew answer arrives, counts as expired.
            if (this._storeRoomVipInfo == null || this._storeRoomVipInfo.IsExpired)
            {
                // The dialog puts the main login name before the expiry text and offers a renew
                // button.
                var result = MessageDialogView.ShowDialogEx(this.SelfView,
                    string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, ScreenViewModel.GetLanguageValue("ValueAddedExpiredMsg")),
                    MessageDialogButton.OK, MessageDialogImage.Warning,
                    ScreenViewModel.GetLanguageValue("RenewNow"),
                    title: ScreenViewModel.GetLanguageValue("PromptingMessage"),
                    closeWindowCommand: CloseWindowCommand.Cancel);

                var url = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";

                // Opening the link goes through the shell; any failure there is swallowed.
                try
                {
                    //点击确认，则跳到某个地方
                    if (result == MessageDialogResultEx.OK)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                }
                catch (Exception) { }
                finally
                {
                    // Set in finally, so once the VIP record is missing or expired the click is
                    // marked handled whatever the dialog returns, and the picker does not receive
                    // it.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 新建仓库
        /// </summary>
        /// <param name="type"></param>
        public void NewStoreRoom(string type)
        {
            // The store list manager is fetched only to run its VIP check; the store creation
            // below runs only as that check's callback.
            var vmStoreRoomInfoContainer = ClassFactory.GetInstance<IStoreRoomInfoListManagerViewModel>();

            // 检查是否是增值用户
            vmStoreRoomInfoContainer.CheckVipAction(() =>
            {
                var vmStoreRoomInfoDetail = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();
                var storeRoomInfo = StoreRoomInfo.New();
                // The callback given to Init first closes the child view, then adds the store
                // passed back, if it is a StoreRoomInfo.
                vmStoreRoomInfoDetail.Init(storeRoomInfo, x =>
                {
                    this.CloseChildView();

                    var roomInfo = x as StoreRoomInfo;
                    if (roomInfo == null)
                    {
                        return;
                    }

                    // The store is added to the current list only; the next WillNew answer
                    // replaces that list.
                    this.StoreRoomInfoDataSource.Add(roomInfo);
                    // Only the exact string "enter" selects the enter store; any other value, null
                    // included, selects the out store.
                    if (type == "enter")
                    {
                        this.EnterStoreRoomInfosSelected = roomInfo;
                    }
                    else
                    {
                        this.OutStoreRoomInfosSelected = roomInfo;
                    }
                });

                // The view is activated and shown after Init has set the callback, so the callback
                // is in place before the view can complete.
                this.ActivateItem(vmStoreRoomInfoDetail);
                this.OpenChildView();
            });
        }

        #endregion
    }
}
