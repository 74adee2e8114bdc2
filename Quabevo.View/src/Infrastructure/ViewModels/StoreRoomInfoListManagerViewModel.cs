/*
 * Manages a list screen of StoreRoomInfo records together with the membership state that gates
 * editing them. LoadData fetches the list and its StoreRoomVipInfo, rebuilds the collection view
 * and caches the membership state that CheckVipAction reads. New and Modify go through
 * CheckVipAction, which runs their action directly or first offers activation or renewal. Editors
 * are shown as child views, and their completion callbacks close the child view, reload the list,
 * show a message and invoke UpdateModuleListAction. Delete and SetMainAddress send requests
 * through QuabevoRequest and refresh the list in its completion callback.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;
using Caliburn.Micro;
using Gma.QrCodeNet.Encoding;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class StoreRoomInfoListManagerViewModel : ListManagerViewModel<StoreRoomInfo>, IStoreRoomInfoListManagerViewModel
    {
        #region Property

        #region Display name

        /// <summary>
        /// The getter always returns the localized "VipStoreRoomManage" text, so a value passed to
        /// the setter reaches the base property but never changes what this property returns.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("VipStoreRoomManage");
            }
            set
            {
                base.DisplayName = value;
            }
        }

        #endregion
        #region Group

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        private bool _isFilterInfos;

        #endregion

        #region 日期范围
        private string _dateRange;
        public string DateRange
        {
            get { return _dateRange; }
            set
            {
                _dateRange = value;
                // Raises the change notification so views bound to DateRange update when LoadData
                // copies the range from the response.
                NotifyOfPropertyChange(() => DateRange);
            }
        }
        #endregion

        /// <summary>
        /// Holds the latest list response, which both LoadData and SetMainAddress overwrite.
        /// </summary>
        private QuabevoStoreRoomInfoListResponse _quabevoListResponse;
        /// <summary>
        /// Cached membership state that CheckVipAction reads. It stays null until a response
        /// carries StoreRoomVipInfo, and it keeps its previous value when a later response has
        /// none.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        #endregion

        #region Construct

        public StoreRoomInfoListManagerViewModel()
        {
            // The list request runs as soon as the view model is built, so the first screen shows
            // data without any further call.
            LoadData();
        }

        #endregion

        #region Method

        #region Load list

        /// <summary>
        /// When the response or its Infos is null, the method returns early. The previous
        /// collection view, DateRange and membership state then stay as they were, although
        /// SearchString has already been cleared.
        /// </summary>
        public void LoadData()
        {
            SearchString = string.Empty;
            _quabevoListResponse = null;
            _quabevoListResponse = QuabevoStoreRoomInfoRequestInfo.GetList();
            if (_quabevoListResponse == null || _quabevoListResponse.Infos == null)
            {
                return;
            }
            var infos = new ObservableCollection<StoreRoomInfo>(_quabevoListResponse.Infos);
            InitInfoCollectionView(infos);
            if (_quabevoListResponse.StoreRoomVipInfo != null)
            {
                _storeRoomVipInfo = _quabevoListResponse.StoreRoomVipInfo;
                DateRange = _storeRoomVipInfo.DateRange;
            }
        }

        #endregion
        #region CheckVip
        /// <summary>
        /// Has three outcomes. If no membership info is cached or its state is NOT_OPEN, the user
        /// is offered activation. If it is EXPIRED, a renewal prompt is shown. In every other
        /// state, the action runs immediately.
        /// </summary>
        public void CheckVipAction(Action action)
        {
            if (_storeRoomVipInfo == null || _storeRoomVipInfo.VipState == VipState.NOT_OPEN)
            {
                MessageDialogResultEx result = MessageDialogView.ShowDialogEx(SelfView,
                    ScreenViewModel.GetLanguageValue("ValueAddedNotOpenMsg"),
                    MessageDialogButton.YesNo,
                    MessageDialogImage.Question,
                    null,null,
                    ScreenViewModel.GetLanguageValue("PromptingMessage"),
                    CloseWindowCommand.Cancel);
                // The activation request is sent only when the dialog returns OK. Any other result
                // ends the call without running the action.
                if (result == MessageDialogResultEx.OK)
                {
                    QuabevoResponseInfoBase quabevoResponse = null;
                    
                    this.QuabevoRequest(() =>
                    {
                        quabevoResponse= QuabevoStoreRoomInfoRequestInfo.CreateVipMess();
                        return quabevoResponse;
                    }, _ =>
                    {
                        // A null response or a ReturnCode of "1" shows the network-error dialog
                        // and skips the action. Any other return code runs the action, while the
                        // cached membership state is left unchanged.
                        if (quabevoResponse == null || quabevoResponse.ReturnCode == "1")
                        {
                            MessageDialogView.ShowDialogEx(SelfView,
                                ScreenViewModel.GetLanguageValue("NetworkErrorThenTryMsg"),
                                MessageDialogButton.OK,
                                MessageDialogImage.Question,
                                null, null,
                                ScreenViewModel.GetLanguageValue("PromptingMessage"),
                                CloseWindowCommand.Cancel);
                            return;
                        }

                        if (action!=null)
                        {
                            action();
                        }
                    });
                }
            }
            else if (_storeRoomVipInfo.VipState == VipState.EXPIRED)
            {
                // The expired message is prefixed with the main account's login name taken from
                // LoginStoring.
                MessageDialogResultEx result = MessageDialogView.ShowDialogEx(SelfView,
                    $"主账号：{LoginStoring.MainLoginName}{ScreenViewModel.GetLanguageValue("ValueAddedExpiredMsg")}",
                    MessageDialogButton.OK, MessageDialogImage.Question,
                    ScreenViewModel.GetLanguageValue("RenewNow"), null,
                    ScreenViewModel.GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);
                const string url = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";
                try
                {
                    // The external page is opened only when the user picks OK; the Process.Start
                    // call sits inside the try block.
                    if (result == MessageDialogResultEx.OK)
                    {
                        System.Diagnostics.Process.Start(url);
                    }


                }
                catch (Exception)
                {

                }
            }
            else
            {
                // This is the path for every state other than NOT_OPEN and EXPIRED. A null action
                // simply does nothing.
                if (action!=null)
                {
                    action.Invoke();
                }
            }
        }
        #endregion
        /// <summary>
        /// Each action tagged with this attribute is tied to the VipParkLot module authority.
        /// </summary>
        [Authority(Module = ModuleAuthority.VipParkLot)]
        public override void New()
        {
            //检测会员中心
            CheckVipAction(() =>
            {
                IStoreRoomInfoDetailViewModel model = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();
                // Passing null to Init opens the detail editor for a new record. Its completion is
                // reported with the "AddedSuccessfully" message.
                model.Init(null, x =>
                {
                    ChildViewCompleted(x, "AddedSuccessfully");
                });
                ActivateItem(model);
                OpenChildView();
            });

        }

        [Authority(Module = ModuleAuthority.VipParkLot)]
        public override void Modify()
        {
                // The membership check comes first. The selected record and the confirmation
                // dialog are only checked after CheckVipAction decides to run the action.
                CheckVipAction(() =>
                {
                    StoreRoomInfo info = GetCurrentInfo();
                    if (info == null)
                    {
                        return;
                    }

                    MessageDialogResult result = MessageDialogView.ShowDialog(SelfView,
                        ScreenViewModel.GetLanguageValue("UpdatedStoreRoomMsg"), MessageDialogButton.OKCancel,
                        MessageDialogImage.Question, null, null, null, CloseWindowCommand.Cancel, false);

                    // Only an explicit Cancel result stops the edit. Every other dialog result
                    // goes on to open the editor for the selected record.
                    if (result == MessageDialogResult.Cancel)
                    {
                        return;
                    }
                    IStoreRoomInfoDetailViewModel model = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();
                    model.Init(info, x =>
                    {
                        ChildViewCompleted(x, "Message_ModifySuccessfully");
                    });
                    ActivateItem(model);
                    OpenChildView();
                });
           

        }

        [Authority(Module = ModuleAuthority.VipParkLot)]
        public override void Delete()
        {
            StoreRoomInfo info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            MessageDialogResult result = MessageDialogView.ShowWarning(SelfView,
                "Message_ConfirmDelete?", MessageDialogButton.OKCancel);

            if (result == MessageDialogResult.Cancel)
            {
                return;
            }
            // The list reload, the success popup and UpdateModuleListAction all run in the
            // completion callback, so they happen only after the Delete request is handled.
            this.QuabevoRequest(() => QuabevoStoreRoomInfoRequestInfo.Delete(info.Id), x =>
            {
                SearchString = null;
                LoadData();
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                if (UpdateModuleListAction != null)
                {
                    this.UpdateModuleListAction();
                }
            });
        }

        [Authority(Module = ModuleAuthority.VipParkLot)]
        public void AssignChildAccount()
        {
            StoreRoomInfo info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            IChildAccountMultiSelectionListManagerViewModel model = ClassFactory.GetInstance<IChildAccountMultiSelectionListManagerViewModel>();
            // The callback closes the child view every time. It reloads the list and shows msg
            // only when obj is not null.
            model.Init(AssignChildAccountType.StoreRoom, info,
                            (obj, msg) =>
                            {
                                CloseChildView();
                                if (obj != null)
                                {
                                    SearchString = null;
                                    LoadData();
                                    MessagePopUpPanel.Show(msg);
                                }
                            });

            ActivateItem(model);

            OpenChildView();
            // UpdateModuleListAction runs right after the selection view opens, before the user
            // has made any assignment.
            if (UpdateModuleListAction != null)
            {
                this.UpdateModuleListAction();
            }
        }

        /// <summary>
        /// Shared completion handler for the detail editors. The child view is closed first. The
        /// list is reloaded and msg is shown only when obj is a StoreRoomInfo, so a null or other
        /// result just closes the view.
        /// </summary>
        public void ChildViewCompleted(object obj, string msg)
        {
            CloseChildView();

            StoreRoomInfo newInfo = obj as StoreRoomInfo;
            if (newInfo == null)
            {
                return;
            }
            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show(msg);

            if (UpdateModuleListAction != null)
            {
                this.UpdateModuleListAction();
            }
        }
    
        [Authority(Module = ModuleAuthority.VipParkLot)]
        public void SetMainAddress(StoreRoomInfo currentInfo)
        {
            StoreRoomInfo oldInfo = Infos.FirstOrDefault(x => x.IsMain);
            // If the item already flagged IsMain compares equal to currentInfo, no dialog is shown
            // and no request is sent.
            if (oldInfo != null && oldInfo == currentInfo)//本身就是主店
            {
                return;
            }


            if (MessageDialogView.ShowWarning(SelfView,
               ScreenViewModel.GetLanguageValue("DoOrNotCommonStoreRoom"), MessageDialogButton.OKCancel) != MessageDialogResult.OK)
            {
                return;
            }
            // The two requests are nested, so the list is fetched only after the IsMain request
            // completes. The passed RequestErrorType.Default selects how request errors are
            // handled.
            this.QuabevoRequest(() => QuabevoStoreRoomInfoRequestInfo.IsMain(currentInfo.Id), x =>
            {
                this.QuabevoRequest(() =>
                {
                    _quabevoListResponse = QuabevoStoreRoomInfoRequestInfo.GetList();
                    return _quabevoListResponse;
                }, _ =>
                {
                    MessagePopUpPanel.Show(ScreenViewModel.GetLanguageValue("CommonStoreRoomSuccessfully"));
                    // The collection is rebuilt directly rather than through LoadData.
                    // SearchString, DateRange and the cached membership state therefore keep their
                    // current values, and FilterInfos is then called with null.
                    var infos = new ObservableCollection<StoreRoomInfo>(_quabevoListResponse.Infos);
                    InitInfoCollectionView(infos);
                    FilterInfos(null);
                });
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }

        public void Renewal()
        {
            // Delegates to the shell view model that ClassFactory resolves.
            ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
        }

        /// <summary>
        /// Opens the page in the default handler. If that throws, it retries with Internet Explorer
        /// for http addresses; if the retry fails too, nothing is opened.
        /// </summary>
        public void OpenPreferentialUrl()
        {
            const string url = "http://www.quabevo.example/info/assistant-sfaq/63000.htm";
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(url);
        }
        #endregion

        /// <summary>
        /// An optional callback for other views. Delete, ChildViewCompleted and AssignChildAccount
        /// invoke it only when it is not null.
        /// </summary>
        public Action UpdateModuleListAction { get; set; }

    }
}
