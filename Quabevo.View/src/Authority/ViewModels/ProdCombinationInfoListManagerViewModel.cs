/*
 * Manages the list screen for combination products: it loads the list and VIP status from the
 * service, filters it by a keyword, and opens a detail view model to create, copy or edit an
 * entry. LoadData is the central step, storing the response and the VIP info. New, Copy and Modify
 * first pass through CheckVipAction, which runs their work only when VIP info is present and its
 * state is neither not-open nor expired. Detail views report back through NewCompleted or
 * ModifyCompleted, which close the child view and reload after a successful save. Delete and the
 * search-tip lookup call the service directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;

namespace Quabevo.View.Authority.ViewModels
{
    /// <summary>
    /// 组合商品信息列表ViewModel
    /// </summary>
    public class ProdCombinationInfoListManagerViewModel : ListManagerViewModel<ProdCombinationInfo>, IProdCombinationInfoListManagerViewModel
    {
        /// <summary>
        /// 列表返回
        /// </summary>
        private QuabevoProdCombinationInfoListResponse _quabevoListResponse;
        /// <summary>
        ///    vip信息
        /// </summary>
        private VipSimpleInfo _vipInfo;

        #region 属性

        /// <summary>
        /// Product sets belong to the product container; its detail and product pickers open there.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on every get rather than cached, so New, Copy and Modify
            // each hand the detail view model whatever instance the factory returns at that
            // moment.
            get { return ClassFactory.GetInstance<Interface.IContainerProductManagerViewModel>(); }
        }

        private bool _isFilterInfos;
        /// <summary>
        ///     过滤关键字
        /// </summary>
        protected string _filterKey;

        /// <summary>
        ///     可用期限
        /// </summary>
        private string _dateRange;
        /// <summary>
        /// The shown VIP availability period; it is set only in LoadData's callback when the
        /// response carries VIP info, so otherwise it keeps its last value.
        /// </summary>
        public string DateRange
        {
            get { return _dateRange; }
            set
            {
                _dateRange = value;
                NotifyOfPropertyChange(() => DateRange);
            }
        }
        #endregion

        /// <summary>
        /// The list loads as soon as the screen initializes, which also fills _vipInfo that
        /// CheckVipAction depends on.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadData();
        }

        #region Load
        /// <summary>
        ///     加载数据
        /// </summary>
        public void LoadData()
        {
            // Clears the search box text and drops the previous response before requesting; the
            // callback then reads the response stored by the request lambda.
            SearchString = string.Empty;
            _quabevoListResponse = null;
            this.QuabevoRequest(() =>
            {
                // _filterKey is null until Filter runs, so the first load passes null; after that
                // it holds the "KeyWords" search value.
                _quabevoListResponse = QuabevoProdCombinationRequestInfo.GetList(_filterKey);
                return _quabevoListResponse;
            },
                (_) =>
                {
                    // Wraps the returned infos in a new collection and rebuilds the collection
                    // view, replacing the previous list rather than merging into it.
                    var infoCollection = new ObservableCollection<ProdCombinationInfo>(_quabevoListResponse.Infos);
                    InitInfoCollectionView(infoCollection);
                    // When the response has no VIP info, _vipInfo and DateRange keep their
                    // previous values.
                    if(_quabevoListResponse.VipInfo != null)//获取vip信息
                    {
                        _vipInfo = _quabevoListResponse.VipInfo;
                        DateRange = _vipInfo.DateRange;
                                      
                    }              
                });
        }
        #endregion
        #region vip
        /// <summary>
        /// vip判断
        /// </summary>
        public void CheckVipAction(Action action)
        {
            // A missing _vipInfo, for example before the first load has finished, is handled like
            // a not-opened account: a warning is shown and the action is dropped.
            if (_vipInfo == null || _vipInfo.VipState == VipState.NOT_OPEN)
            {
                /*未开通*/
                MessageDialogView.ShowWarning(SelfView, "如需试用bom功能，请访问高级版：<a href=erp.vendor.example/home>https://erp.vendor.example/home</a> 客服：400-000-0000", MessageDialogButton.OK);
                return;
            }
            else if (_vipInfo.VipState == VipState.EXPIRED)
            {
                /*过期*/
                var result = MessageDialogView.ShowDialogEx(SelfView, string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, GetLanguageValue("ValueAddedExpiredMsg")), MessageDialogButton.OK, MessageDialogImage.Warning, GetLanguageValue("RenewNow"), null, GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);
                // Only the OK result, the renew button, opens this link; any exception from
                // starting the process is swallowed. In the expired case the action itself is
                // never run.
                string url = "http://wpa.qq.com/msgrd?v=3&uin=10000&site=qq&menu=yes";
                try
                {
                    if (result == MessageDialogResultEx.OK)
                    { System.Diagnostics.Process.Start(url); }

                }
                catch (Exception) { }
            }
            else if (action != null)
            {
                // The action runs only for states other than NOT_OPEN and EXPIRED, and a null
                // action is ignored.
                action();
            }
        }
        #endregion
        #region New
        /// <summary>
        ///     新增
        /// </summary>
        public override void New()
        {
            CheckVipAction(() =>
            {
                // The detail view model gets the product container before Init, then is activated
                // and shown as a child view; NewCompleted runs when it closes.
                var detailViewModel = ClassFactory.GetInstance<IProdCombinationInfoDetailViewModel>();
                detailViewModel.ContainerViewModel = ContainerViewModel;
                detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
                detailViewModel.Init(null, NewCompleted);
                ActivateItem(detailViewModel);
                OpenChildView();
            });
        }
        #endregion
        #region Copy
        /// <summary>
        ///     复制
        /// </summary>
        public override void Copy()
        {
            CheckVipAction(() =>
            {
                var detailViewModel = ClassFactory.GetInstance<IProdCombinationInfoDetailViewModel>();
                detailViewModel.ContainerViewModel = ContainerViewModel;
                detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
                // Copy uses New mode but seeds the detail with the selected entry, so saving
                // creates a new record rather than editing the selected one.
                detailViewModel.Init(GetCurrentInfo(), NewCompleted);
                ActivateItem(detailViewModel);
                OpenChildView();
            });
        }
        #endregion
        #region Modify
        /// <summary>
        ///     更改
        /// </summary>
        public override void Modify()
        {
            CheckVipAction(() =>
            {
                var currentInfo = GetCurrentInfo();
                // Editing needs a selected entry; without one nothing opens.
                if (currentInfo == null)
                    return;
                var detailViewModel = ClassFactory.GetInstance<IProdCombinationInfoDetailViewModel>();
                detailViewModel.ContainerViewModel = ContainerViewModel;
                detailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
                // The closure keeps the selected entry so ModifyCompleted receives it along with
                // the saved object.
                detailViewModel.Init(currentInfo, x => ModifyCompleted(x, currentInfo));
                ActivateItem(detailViewModel);
                OpenChildView();
                // The list is reloaded right after the child view opens, before the edit has
                // completed.
                LoadData();
            });
        }
        #endregion
        #region Delete
        /// <summary>
        ///     删除
        /// </summary>
        public override void Delete()
        {
            // Deleting skips the VIP check; it needs only a selected entry and the confirmation
            // below.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
                return;

            //进行确认
            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后无法再恢复！", MessageDialogButton.YesNo) == MessageDialogResult.Cancel)
                return;

            // Deletes by product number; the list is reloaded and the success message shown only
            // in the success callback.
            this.QuabevoRequest(() => QuabevoProdCombinationRequestInfo.Delete(currentInfo.ProdNo),
                x =>
                {
                    //设置
                    SearchString = null;
                    LoadData();
                    MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                });
        }
        #endregion
        #region NewCompleted
        /// <summary>
        ///     新增/复制完成
        /// </summary>
        /// <param name="obj"></param>
        public void NewCompleted(object obj)
        {
            // The child view is closed first in every case, including a cancelled or failed save;
            // the list is reloaded only when obj is a ProdCombinationInfo with IsSaveSuccess set.
            CloseChildView();
            var infoServiceAgreement = obj as ProdCombinationInfo;
            if (infoServiceAgreement == null || !infoServiceAgreement.IsSaveSuccess)
            {
                return;
            }
            SearchString = null;
            LoadData();
            //信息弹出
            MessagePopUpPanel.Show("AddedSuccessfully");
        }
        #endregion
        #region ModifyCompleted
        /// <summary>
        ///     更改完成
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="currentInfo"></param>
        public void ModifyCompleted(object obj, ProdCombinationInfo currentInfo)
        {
            // Same rule as NewCompleted: the child view always closes, and the reload and message
            // happen only for a successful save.
            CloseChildView();
            var infoServiceAgreement = obj as ProdCombinationInfo;
            if (infoServiceAgreement == null || !infoServiceAgreement.IsSaveSuccess)
            {
                return;
            }
            SearchString = null;
            LoadData();
            //信息弹出
            MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }
        #endregion
        #region SearchTextPopulating
        /// <summary>
        ///     菜单搜索，开始输入事件
        /// </summary>
        /// <param name="sender"></param>
        public void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // The throttle is restarted and old tips are cleared before the new request, which
            // receives throttleCancelToken.
            SearchTextThrottle();
            SearchTipCollectionView = null;
            if (sender == null)
                return;
            // The text is captured now, so the request uses the value typed at this moment.
            var key = sender.Text;
            //请求
            this.QuabevoRequestIgnoreLoadingAndException(
                () => QuabevoProdCombinationRequestInfo.GetSearchTip(key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    // Each returned tip is wrapped in a QuabevoSearchTipResponse for binding, and
                    // PopulateComplete is called only after the new view has been set and
                    // notified.
                    var responseInfos = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse() { Tip = info})
                        .ToList();

                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(responseInfos);
                    NotifyOfPropertyChange(() => SearchTipCollectionView);
                    sender.PopulateComplete();
                }),
                throttleCancelToken);
        }
        #endregion
        public override void FilterInfos(KeyEventArgs e = null)
        {

            // The base handling runs for every key; the query itself runs only when there is no
            // key event or the key is Return.
            base.FilterInfos(e);
            //如果按键有指定，但不是回车键时，不进行查询
            if (e != null && e.Key != Key.Return)
                return;
            //进行过滤
            Filter();
        }
        /// <summary>
        /// 过滤
        /// </summary>
        private void Filter()
        {
            // Copies the current search fields into a new UsingSearchList dictionary, so later
            // edits to SearchList do not change the active filter until the next query.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            // The "KeyWords" entry becomes the filter that LoadData sends to GetList.
            _filterKey = GetUsingSearchValue("KeyWords");
            LoadData();
        }
        /// <summary>
        /// 续费
        /// </summary>
        public void Renewal()
        {
            // Renewal is handed to the shell view model's group operation.
            ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
        }
        /// <summary>
        /// 跳转优惠页面
        /// </summary>
        public void OpenPreferentialUrl()
        {
            string url = "http://www.vendor.example/info/problem/63017.htm";
            // Opens a fixed external page through HttpHelper.
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(url);
        }
    }

}
