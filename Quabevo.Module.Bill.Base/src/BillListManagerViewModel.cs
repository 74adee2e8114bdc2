/*
 * Provides the base list view model for bill lists. It sets up the sorted collection view through
 * the base class, sums AggregateAmount over the visible rows, and filters rows when Return is
 * pressed or a filter is requested without a key event. FilterInfos copies SearchList into
 * UsingSearchList and installs FilterItem as the row predicate, which derived classes override.
 * ResetSearchCondition keeps that copy in step when a chosen key is no longer offered. Deleting a
 * bill marks it IsDeleted and closes its New and Modify detail views, and PreviewSearchDeleted
 * prompts according to the membership state it reads from the request service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Special.Theme.Views;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using System.Windows.Input;
using Quabevo.Special.Theme;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 单据视图模型列表管理ViewModel
    /// </summary>
    /// <typeparam name="T">单据类型</typeparam>
    /// <typeparam name="TViewModel">单据视图模型类型</typeparam> 
    public abstract class BillListManagerViewModel<T, TViewModel> : ListManagerViewModel<T>
        where T : BillInfo
        where TViewModel : IDetailViewModel
    {
        /// <summary>
        /// Backing field for IsSearchDeleted, raised through property change so the search window's
        /// check box stays bound.
        /// </summary>
        private bool _isSearchDeleted;//搜索窗口中的是否搜索作废

        /// <summary>
        /// 初始化infoCollectionView并监控列表集合的指定属性(当兄弟或子ViewModel中的列表集合属性发生变化时，也会刷新infoCollectionView)
        /// </summary>
        /// <param name="infos">单据信息集合</param>
        /// <param name="sortField">排序字段</param>
        /// <param name="sortDirection">排序方向</param>
        public override void InitInfoCollectionView(IList<T> infos, string sortField, ListSortDirection sortDirection = ListSortDirection.Descending)
        {
            base.InitInfoCollectionView(infos, sortField, sortDirection);
            InitSearchProject();
        }

        /// <summary> 初始化InfoCollectionView
        /// 
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="sortFields"></param>
        public override void InitInfoCollectionView(IList<T> infos, params Tuple<string, ListSortDirection>[] sortFields)
        {
            base.InitInfoCollectionView(infos, sortFields);
            //先更新一把合计数，以免没有搜索时合计显示为0
            NotifyOfPropertyChange(() => TotalAmount);
            InitSearchProject();
        }

        /// <summary>
        /// 合计金额
        /// </summary>
        public override decimal TotalAmount
        {
            get
            {
                // Before InitInfoCollectionView has run there is no view, so a bound total shows
                // zero instead of failing.
                if (InfoCollectionView == null)
                {
                    return 0;
                }
                decimal totalAmount = 0;
                // The view is iterated rather than Infos, so only rows passing the current filter
                // are summed; for example, visible amounts of 100 and 250 give 350. Summing stops
                // at the first item that is not a BillInfo.
                foreach (var info in InfoCollectionView)
                {
                    var billInfo = info as BillInfo;
                    if (billInfo == null)
                        break;
                    totalAmount = totalAmount + billInfo.AggregateAmount;
                }
                return totalAmount;
            }
        }



        /// <summary>
        /// 初始化业务关联关键字
        /// </summary>
        public void InitSearchProject()//业务关联关键字
        {
        }

        private Dictionary<string, string> _billStatuses;
        public Dictionary<string, string> BillStatuses
        {
            get { return _billStatuses; }
            set
            {
                this._billStatuses = value;
                NotifyOfPropertyChange(() => BillStatuses);
            }
        }

        private Dictionary<string, string> _projectNames;
        public Dictionary<string, string> ProjectNames
        {
            get { return _projectNames; }
            set
            {
                this._projectNames = value;
                NotifyOfPropertyChange(() => ProjectNames);
            }
        }

        /// <summary>
        /// 项目改名后，把列表中各单据该属性的旧值改为新值
        /// </summary>
        protected void ModifyCollectionInfo(string projectOldName, string projectNewName, string propertyName = "ProjectName")
        {
            // The property is found on T by reflection, and a missing property or an empty list
            // leaves everything unchanged. Matches use object Equals against the old name, so with
            // old "A" and new "B" every row holding "A" becomes "B" and the others stay. The
            // refresh makes the view re-sort and re-filter on the new values.
            var property = typeof(T).GetProperty(propertyName);
            if (property == null || Infos == null) return;
            foreach (var info in Infos.Where(r => Equals(property.GetValue(r, null), projectOldName)))
                property.SetValue(info, projectNewName, null);
            if (InfoCollectionView != null) InfoCollectionView.Refresh();
        }

        /// <summary>
        /// 项目没有被单据引用时才可删除
        /// </summary>
        protected bool CanDeleteProject(string projectName)
        {
            // The project service is resolved from the container on each call, and its answer is
            // returned unchanged.
            return Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.Data.Service.IProjectService>().CanDeleteProject(projectName);
        }

        protected virtual string FilterAllManagerKeyEn { get { return null; } }

        protected virtual string FilterAllKeyEn { get { return null; } }

        protected virtual string FilterMonthKeyEn { get { return null; } }

        protected virtual string FilterTodayKeyEn { get { return null; } }

        /// <summary>
        /// 当搜索关键字不在搜索条件中时重置搜索关键字
        /// </summary>
        /// <param name="prev"></param>
        /// <param name="collections"></param>
        /// <param name="propName"></param>
        protected void ResetSearchCondition(string prev, IDictionary<string, string> collections, string propName)
        {
            // A non-empty previous key that is missing from the offered choices is cleared both in
            // the search fields and in the active UsingSearchList copy, and the view is refreshed.
            // Otherwise the previous value is put back, with null becoming an empty string. For
            // example, prev "P1" with choices {"P2"} is cleared, while prev "P2" is kept.
            if (prev.IsNotNullOrEmpty() && !(collections.ContainsKey(prev)) && InfoCollectionView != null)
            {
                SetSearchValue(propName, string.Empty);
                if (UsingSearchList.ContainsKey(propName))
                {
                    UsingSearchList[propName] = string.Empty;
                }
                this.InfoCollectionView.Refresh();
            }
            else
            {
                SetSearchValue(propName, prev.IsNullOrEmpty() ? "" : prev);
            }
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Because && binds tighter than ||, this reads as (a key other than Return was
            // pressed) or (there is no view). A null event therefore always filters once the view
            // exists.
            if (e != null && e.Key != Key.Return || InfoCollectionView == null) return;
            // Re-entry guard, so a second call made while filtering is in progress returns at
            // once.
            if (this._isStartedSearchInfos) return;
            _isStartedSearchInfos = true;
            // The current criteria are copied into a new dictionary, so they stay fixed until the
            // next search.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            // The predicate is installed only when at least one criterion has a value. With all
            // values empty, the filter is removed and every row shows.
            if (UsingSearchList.Values.Any(x => x.IsNotNullOrEmpty()))
            {
                //这种写法是为了修复bug:库存余额报表查询
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(FilterItem));
            }
            else
            {
                InfoCollectionViewFilter(null);
            }
            base.FilterInfos(e);
            _isStartedSearchInfos = false;
        }

        /// <summary>
        /// The default accepts every row, and derived lists override it with their own criteria.
        /// </summary>
        public virtual bool FilterItem(BillInfo info)
        {
            return true;
        }

        /// <summary>
        /// 删除当前单据
        /// </summary> 
        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            // The bill is flagged as deleted first, and then any open editor for it is closed.
            currentInfo.SaftyInvoke(e => e.IsDeleted = true);
            CloseDetailViewModels(currentInfo);
        }

        /// <summary>
        /// 关闭详细视图模型
        /// </summary>
        /// <param name="currentInfo">当前信息</param>
        protected virtual void CloseDetailViewModels(T currentInfo)
        {
            // New and Modify views for the same bill are looked up separately, and either may be
            // absent.
            var newBillModel = ViewManager.GetViewModel<TViewModel>(DetailViewModelMode.New, currentInfo);
            var modifyBillModel = ViewManager.GetViewModel<TViewModel>(DetailViewModelMode.Modify, currentInfo);

            if (newBillModel != null) //关闭新增页面
                newBillModel.TryClose();
            if (modifyBillModel != null) //关闭修改页面
                modifyBillModel.TryClose();
        }

        public void LoadRelativeInfo(T info)
        {
        }

        /// <summary>
        /// 查看供应商（只读打开单据上已载入的供应商信息）
        /// </summary>
        /// <param name="currentInfo">当前信息</param>
        public virtual void ReadSupplier(T currentInfo)
        {
            // The supplier already attached to the bill is shown read-only without being loaded
            // again, so currentInfo must not be null.
            ViewManager.ShowDetailDialog<Quabevo.View.Interface.IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo.SupplierInfo);
        }


        #region Saas 相关

        public bool IsSearchDeleted
        {
            get { return _isSearchDeleted; }
            set
            {
                _isSearchDeleted = value;
                NotifyOfPropertyChange(() => IsSearchDeleted);
            }
        }

        /// <summary>
        /// 预览搜索框中的作废信息
        /// </summary>
        /// <param name="e">路由事件</param>
        /// <param name="info">产品信息</param>
        public void PreviewSearchDeleted(RoutedEventArgs e, ProdInfo info)
        {
            // The membership detail is fetched and its Result is read directly.
            var result = QuabevoSaftyManageRequestInfo.GetDetail();
            //会员版本
            var vipInfo = result.Result;
            // A missing detail is handled the same as a membership that was never opened: the user
            // is warned, and then an opening request is sent.
            if ((vipInfo == null) || (vipInfo.VipState == VipState.NOT_OPEN))//未开通会员
            {
                QuabevoResponseInfoBase quabevoResponse = null;
                MessageDialogView.ShowDialogEx(SelfView, ScreenViewModel.GetLanguageValue("SaftyManageNotOpenMsg"), MessageDialogButton.OKCancel, MessageDialogImage.Warning, null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
                ((ScreenViewModel)this).QuabevoRequest(() =>
                {
                    // The response is stored in the captured variable so the completion callback
                    // can inspect it.
                    quabevoResponse = QuabevoSaftyManageRequestInfo.CreateVipMess();
                    return quabevoResponse;
                }, c =>
                {
                    // A null response or ReturnCode "1" is taken as failure and produces the
                    // network-error prompt.
                    if (quabevoResponse == null || quabevoResponse.ReturnCode == "1")
                        MessageDialogView.ShowDialogEx(SelfView, ScreenViewModel.GetLanguageValue("NetworkErrorThenTryMsg"), MessageDialogButton.OKCancel, MessageDialogImage.Warning, null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
                });
            }
            else if ((vipInfo != null) && (vipInfo.VipState == VipState.Expiring || vipInfo.VipState == VipState.EXPIRED))
            {
                // For an expiring or expired membership, the OK button is relabelled with the
                // renew text.
                var result1 = MessageDialogView.ShowDialogEx(SelfView, ScreenViewModel.GetLanguageValue("SaftyManageExpiredMsg"), MessageDialogButton.OKCancel, MessageDialogImage.Warning, ScreenViewModel.GetLanguageValue("RenewNow"), null, ScreenViewModel.GetLanguageValue("PromptingMessage"));

                string url = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";
                try
                {
                    // The renewal page opens only when the user chooses OK, and a failure to start
                    // it is ignored.
                    if (result1 == MessageDialogResultEx.OK)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
