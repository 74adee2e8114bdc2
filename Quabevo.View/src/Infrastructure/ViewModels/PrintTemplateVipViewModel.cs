/*
 * Lists store-room records for VIP print template management and gates add and modify behind the
 * account's VIP status. LoadData fetches the list through QuabevoStoreRoomInfoRequestInfo.GetList,
 * rebuilds the collection view, and keeps the VIP info from that same response. CheckVipAction
 * reads that VIP info, so the gate depends on a load having finished first. Add and modify open a
 * detail child view whose completion goes through ChildViewCompleted, which reloads the list and
 * invokes UpdateModuleListAction. Delete, set-main and child-account assignment each send a
 * request and then refresh the list.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Shell.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Infrastructure.ViewModels
{
    /// <summary>
    /// VIP打印模板管理（直接获取门店数据，可以统一模块菜单名即可）
    /// </summary>
    public class PrintTemplateVipViewModel : ListManagerViewModel<StoreRoomInfo>, IPrintTemplateVipViewModel
    {
        /// <summary>
        /// Lets an owner refresh its module list; it is invoked after a delete, after a child view
        /// completes with a record, and right after the assignment view opens. When it is null,
        /// nothing is notified.
        /// </summary>
        public Action UpdateModuleListAction { get; set; }

        #region 属性

        public override string DisplayName { get { return GetLanguageValue("VipPrintTemplateManage"); } set { base.DisplayName = value; } }

        private bool _isFilterInfos;

        /// <summary>
        /// Filled from the VIP info on each load that carries one; the setter raises a change
        /// notification even when the value is unchanged.
        /// </summary>
        private string _dateRange;
        public string DateRange
        {
            get { return _dateRange; }
            set
            {
                _dateRange = value;
                this.NotifyOfPropertyChange(() => DateRange);
            }
        }

        /// <summary>
        /// Holds the last list response; completion callbacks read this field rather than their own
        /// argument. LoadData clears it, and SetMainAddress overwrites it.
        /// </summary>
        private QuabevoStoreRoomInfoListResponse _quabevoListResponse;

        /// <summary>
        /// Null until a response carries VIP info, and CheckVipAction treats null the same as
        /// NOT_OPEN; a later response without VIP info leaves the old value in place.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        #endregion

        #region 方法

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            // Resets the search text and the cached response before the request, so the rebuilt
            // list starts unfiltered.
            this.SearchString = string.Empty;
            _quabevoListResponse = null;
            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoStoreRoomInfoRequestInfo.GetList();
                return _quabevoListResponse;
            }, x =>
            {
                // Builds a fresh collection from the response each time, replacing the previous
                // view.
                var infos = new ObservableCollection<StoreRoomInfo>(_quabevoListResponse.Infos);
                this.InitInfoCollectionView(infos);
                // Only a response that carries VIP info replaces _storeRoomVipInfo and DateRange;
                // otherwise both keep their earlier values.
                if (_quabevoListResponse.StoreRoomVipInfo != null)
                {
                    _storeRoomVipInfo = _quabevoListResponse.StoreRoomVipInfo;
                    DateRange = _storeRoomVipInfo.DateRange;
                }
            });
        }

        /// <summary>
        /// Runs action only when VIP is active, or when an inactive account is opened successfully
        /// after the user agrees; an expired account never runs it.
        /// </summary>
        public void CheckVipAction(Action action)
        {
            if (_storeRoomVipInfo == null || _storeRoomVipInfo.VipState == VipState.NOT_OPEN)
            {
                var msgResult = MessageDialogView.ShowDialogEx(SelfView, GetLanguageValue("ValueAddedNotOpenMsg"), MessageDialogButton.YesNo, MessageDialogImage.Warning, null, null, GetLanguageValue("PromptingMessage"));
                // Only an OK result sends the opening request; any other answer ends the call
                // without running action.
                if (msgResult == MessageDialogResultEx.OK)
                {
                    QuabevoResponseInfoBase quabevoResponse = null;
                    this.QuabevoRequest(() =>
                    {
                        quabevoResponse = QuabevoStoreRoomInfoRequestInfo.CreateVipMess();
                        return quabevoResponse;
                    }, x =>
                    {
                        // A null response or ReturnCode "1" counts as failure: the network error
                        // message is shown and action is skipped; any other code, such as "0",
                        // lets action run.
                        if (quabevoResponse == null || quabevoResponse.ReturnCode == "1")
                        {
                            MessageDialogView.ShowDialogEx(SelfView, GetLanguageValue("NetworkErrorThenTryMsg"), MessageDialogButton.OK, MessageDialogImage.Warning, null, null, GetLanguageValue("PromptingMessage"));
                            return;
                        }
                        if (action != null)
                            action.Invoke();
                    });
                }
            }
            else if (_storeRoomVipInfo.VipState == VipState.EXPIRED)
            {
                // The expired message is prefixed with the main login name; this branch never runs
                // action, whatever button is chosen.
                var mesResult = MessageDialogView.ShowDialogEx(SelfView, string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, GetLanguageValue("ValueAddedExpiredMsg")), MessageDialogButton.OK, MessageDialogImage.Warning, GetLanguageValue("RenewNow"), null, GetLanguageValue("PromptingMessage"));
                string url = "http://wpa.qq.com/msgrd?v=3&uin=100000000&site=qq&menu=yes";
                // An exception from launching the external page is swallowed, so the dialog simply
                // closes.
                try
                {
                    if (mesResult == MessageDialogResultEx.OK)
                        Process.Start(url);
                }
                catch (Exception) { }
            }
            else if (action != null)
                action.Invoke();
        }

        /// <summary>
        /// 增加
        /// </summary>
        [Authority(Module = ModuleAuthority.VIP打印模板)]
        public override void New()
        {
            this.CheckVipAction(() =>
            {                
                // Passing null to Init opens the detail view for a new record; its completion
                // reports "AddedSuccessfully".
                var childView = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();
                ((IDetailViewModel)childView).Init(null, x => this.ChildViewCompleted(x, "AddedSuccessfully"));
                ActivateItem(childView);
                this.OpenChildView();
            });
        }

        /// <summary>
        /// 修改
        /// </summary>
        [Authority(Module = ModuleAuthority.VIP打印模板)]
        public override void Modify()
        {
            this.CheckVipAction(() =>
            {
                // Nothing opens without a selected record, and the user must confirm before the
                // detail view loads it.
                var currentInfo = GetCurrentInfo();
                if (currentInfo == null) return;
                var result = MessageDialogView.ShowDialog(SelfView, GetLanguageValue("UpdatedStoreRoomMsg"));
                if (result == MessageDialogResult.No)
                    return;

                var childView = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();
                ((IDetailViewModel)childView).Init(currentInfo, x => this.ChildViewCompleted(x, "Message_ModifySuccessfully"));
                ActivateItem(childView);
                this.OpenChildView();
            });
        }

        /// <summary>
        /// 删除
        /// </summary>
        [Authority(Module = ModuleAuthority.VIP打印模板)]
        public override void Delete()
        {
            // Unlike New and Modify, deleting is not gated by the VIP check.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) == MessageDialogResult.No)
                return;

            this.QuabevoRequest(() =>
            {
                return QuabevoStoreRoomInfoRequestInfo.Delete(currentInfo.Id);
            }, x =>
            {
                // Runs only after the delete request completes; it reloads the whole list, then
                // shows the message and notifies the owner.
                this.SearchString = null;
                LoadData();
                this.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                if (UpdateModuleListAction != null)
                {
                    UpdateModuleListAction.Invoke();
                }
            });
        }
        /// <summary>
        /// 分配二级账号
        /// </summary>
        [Authority(Module = ModuleAuthority.VIP打印模板)]
        public void AssignChildAccount()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            // Opens the multi-selection view in VipPrintTemplate mode; its callback always closes
            // the child view, but it reloads and shows msg only when obj is non-null.
            var childView = ClassFactory.GetInstance<IChildAccountMultiSelectionListManagerViewModel>();
            childView.Init(AssignChildAccountType.VipPrintTemplate, currentInfo,
                (obj, msg) =>
                {
                    this.CloseChildView();
                    if (obj != null)
                    {
                        this.SearchString = null;
                        LoadData();
                        this.MessagePopUpPanel.Show(msg);
                    }
                });
            ActivateItem(childView);
            this.OpenChildView();
            // The owner is notified as soon as the view opens, before any accounts are chosen.
            if (UpdateModuleListAction != null)
            {
                UpdateModuleListAction.Invoke();
            }
        }

        /// <summary>
        /// Shared completion for add and modify: the child view always closes, but a
        /// non-StoreRoomInfo result such as null stops there, with no reload and no message.
        /// </summary>
        public void ChildViewCompleted(object obj, string msg)
        {
            this.CloseChildView();
            var info = obj as StoreRoomInfo;
            if (info == null) return;
            this.SearchString = null;
            LoadData();
            this.MessagePopUpPanel.Show(msg);
            if (UpdateModuleListAction != null)
            {
                UpdateModuleListAction.Invoke();
            }
        }

        /// <summary>
        /// 设为常用门店
        /// </summary>
        [Authority(Module = ModuleAuthority.VIP打印模板)]
        public void SetMainAddress(StoreRoomInfo currentInfo)
        {
            // Compares by reference, so the request is skipped only when the already-main instance
            // in Infos is the one passed in.
            var storeRoomInfo = Infos.FirstOrDefault(x => x.IsMain);
            if (storeRoomInfo != null && storeRoomInfo == currentInfo)
                return;

            if (MessageDialogView.ShowWarning(SelfView, GetLanguageValue("DoOrNotCommonStoreRoom")) == MessageDialogResult.Yes)
            {
                // Two chained requests: mark the record as main, then fetch the list again;
                // BreakRequest is passed to the first request.
                this.QuabevoRequest(() =>
                {
                    return QuabevoStoreRoomInfoRequestInfo.IsMain(currentInfo.Id);
                }, x =>
                {
                    this.QuabevoRequest(() =>
                    {
                        // Unlike LoadData, this refresh leaves the VIP info, DateRange and
                        // SearchString unchanged.
                        _quabevoListResponse = QuabevoStoreRoomInfoRequestInfo.GetList();
                        return _quabevoListResponse;
                    }, _ =>
                    {
                        this.MessagePopUpPanel.Show(GetLanguageValue("CommonStoreRoomSuccessfully"));
                        var infos = new ObservableCollection<StoreRoomInfo>(_quabevoListResponse.Infos);
                        this.InitInfoCollectionView(infos);

                        // Reapplies filtering with a null argument after the collection view is
                        // rebuilt.
                        this.FilterInfos(null);
                    });
                }, ScreenViewModelExtension.RequestErrorType.BreakRequest);
            }
        }

        /// <summary>
        /// VIP续费
        /// </summary>
        public void Renewal()
        {
            // Renewal delegates entirely to the shell view model.
            ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
        }

        /// <summary>
        /// 查看电子面单优惠
        /// </summary>
        public void OpenPreferentialUrl()
        {
            // Opens a fixed external page through HttpHelper; it does not depend on the selection
            // or the VIP state.
            var url = "http://www.vendor.example/info/assistant-sfaq/63000.htm";
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(url);
        }
        #endregion
    }
}
