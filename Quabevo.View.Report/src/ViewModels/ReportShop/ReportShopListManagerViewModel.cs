/*
 * Drives a report shop list: it loads cloud report records into a collection view, filters them by
 * a report-type or collection key picked in a left-hand tree, and sorts them by title, score or
 * usage count. ReloadData checks the network through the home report view model and, on the UI
 * thread, rebuilds the view and the category lists. FilterSelectedItemChanged, OpenReportShop and
 * FilterInfos all end in filter and selection updates, and DisplaySelectedStatus keeps the
 * container's two mark names in step. The static _isLoaded flag and the pending _action let a key
 * requested before the tree view loads be applied once a matching tree appears. Download creates a
 * ReportDownLoadHelper, and closing the child window cancels a download still in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.Specific;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Quabevo.View.Report.ViewModels.ReportShop
{
    public class ReportShopListManagerViewModel : ListManagerViewModel<ReportRecord>, IReportShopListManagerViewModel
    {
        /// <summary>
        /// Key in SearchList that holds the chosen sort code, which SortCollections reads.
        /// </summary>
        private const string SortType = "SortType";
        /// <summary>
        /// Tree-type tags compared with TreeViewEx.TreeViewType and with the type argument given to
        /// OpenReportShop.
        /// </summary>
        private const string ReportType = "ReportType";
        private const string CollectionType = "CollectionType";
        protected IReportRecordService ReportRecordService;
        /// <summary>
        /// Static, so once any instance has seen its tree view load, OpenReportShop on every
        /// instance runs its action at once instead of waiting.
        /// </summary>
        private static bool _isLoaded;
        private bool _isLoading = true;
        /// <summary>
        /// Selection requested by OpenReportShop, kept until a tree view of the matching type loads
        /// if no view has loaded yet.
        /// </summary>
        private Action _action;
        protected ChildWindow _childView;
        /// <summary>
        /// Tree type given by OpenReportShop; it is used when the selection event carries a plain
        /// key instead of a tree item.
        /// </summary>
        private string _collectionType;
        /// <summary>
        /// Set while FilterInfos runs, so a nested call returns at once.
        /// </summary>
        private bool _isFilterInfos;
        private bool _isNetworkAvailable;
        private ReportDownLoadHelper _reportDownLoadHelper;
        private IList<ReportRecordCollection> _reportRecordCollectionTypes;
        private IList<ReportRecordCollection> _reportRecordTypes;
        private string _selectedTypeName;
        private Dictionary<string, string> _sortTypes;
        public ReportShopListManagerViewModel(IReportRecordService _reportRecordService)
        {
            ReportRecordService = _reportRecordService;
            DisplayName = "报表商店";
        }

        public void SetcollectionType(string collectionType)
        {
            _collectionType = collectionType;
        }

        public IList<ReportRecordCollection> ReportRecordTypes
        {
            get { return _reportRecordTypes; }
            set
            {
                _reportRecordTypes = value;
                NotifyOfPropertyChange(() => ReportRecordTypes);
            }
        }

        public IList<ReportRecordCollection> ReportRecordCollectionTypes
        {
            get { return _reportRecordCollectionTypes; }
            set
            {
                _reportRecordCollectionTypes = value;
                NotifyOfPropertyChange(() => ReportRecordCollectionTypes);
            }
        }

        public Dictionary<string, string> SortTypes
        {
            get { return _sortTypes; }
            set
            {
                _sortTypes = value;
                NotifyOfPropertyChange(() => SortTypes);
            }
        }

        public bool IsNetworkAvailable
        {
            get { return _isNetworkAvailable; }
            set
            {
                _isNetworkAvailable = value;
                NotifyOfPropertyChange(() => IsNetworkAvailable);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public string SelectedTypeName
        {
            get { return _selectedTypeName; }
            set
            {
                _selectedTypeName = value;
                NotifyOfPropertyChange(() => SelectedTypeName);
            }
        }

        /// <summary>
        /// Returns 0 when Infos is null; a null count is never returned.
        /// </summary>
        public long? InfosCount
        {
            get { return (Infos == null ? 0 : Infos.Count); }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on each access, so every call works against the same shop
            // container the factory supplies.
            get { return ClassFactory.GetInstance<IContainerReportShopManagerViewModel>(); }
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            var treeViewName = string.Empty;
            var treeViewType = string.Empty;
            if (e != null && e.NewValue != null)
            {
                var selectItem = e.NewValue as TreeViewItemEx;

                if (null != selectItem)
                {
                    treeViewName = selectItem.SelectMark;
                    var tree = selectItem.GetParentTreeView();
                    if (null != tree)
                    {
                        treeViewType = selectItem.GetParentTreeView().TreeViewType;
                    }
                    else
                    {
                        treeViewType = ReportType;
                    }
                }
                else
                {
                    treeViewType = _collectionType.IsNullOrEmpty() ? ReportType : _collectionType;
                }
            }
            else
            {
                treeViewName = null;
            }
            IScreenViewModel containerViewModel = ContainerViewModel.GetActiveItem() as IScreenViewModel;
            // && binds tighter than ||, so the test is true only when the chosen tree is the side
            // now shown and the key equals LeftFilterKey. The report side is shown when
            // SelectMarkName is not "-1"; the collection side is shown when it is "-1".
            var equalTag = (ContainerViewModel.SelectMarkName != "-1" &&
                            treeViewType == ReportType ||
                            ContainerViewModel.SelectMarkName == "-1" &&
                            treeViewType == CollectionType) &&
                           LeftFilterKey == treeViewName;
            // Re-selecting the current node does nothing while the active detail view is in any
            // mode other than Modify.
            if (equalTag && (containerViewModel as IDetailViewModel) != null && (containerViewModel as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.Modify)
            {
                return;
            }

            // A non-empty treeViewName can only come from a tree item in a non-null e, so
            // e.Handled below cannot be reached with a null e.
            if (treeViewName.IsNotNullOrEmpty() && containerViewModel != null && containerViewModel is IDetailViewModel)
            {
                // If the open detail view refuses to close, the event is marked handled and the
                // filter stays unchanged.
                if (!containerViewModel.SaftyGetProperty<bool, IDetailViewModel>(detailViewModel => detailViewModel.CanLeaveWithClose()))
                {
#pragma warning disable 168
                    e.Handled = true;
#pragma warning restore 168
                    return;
                }
            }

            if (treeViewName.IsNullOrEmpty() && e != null && e.NewValue != null)
            {
                treeViewName = e.NewValue.ToString();
            }
            LeftFilterKey = treeViewName;
            // Clears the text search so that only the tree key filters the list.
            SearchString = null;
            NotifyOfPropertyChange(() => LeftFilterKey);
            ContainerViewModel.ShowScreenInMe(this);
            ViewManager.ClearCacheContainer();
            DisplaySelectedStatus(treeViewType, treeViewName);
        }

        /// <summary>
        /// Example: if no tree view has loaded yet, the action is stored and OnViewLoaded runs it
        /// when a tree of the given type, ReportType by default, loads. If a view has already
        /// loaded, the action runs at once. afterAction runs only when key is not empty.
        /// </summary>
        public void OpenReportShop(string key, string type = "", Action afterAction = null)
        {
            _collectionType = type;
            ViewManager.ShowScreen<IReportShopListManagerViewModel>();
            _action = () =>
            {
                if (key.IsNotNullOrEmpty())
                {
                    FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, key));
                    if (afterAction != null)
                    {
                        afterAction();
                    }
                }
            };

            if (_isLoaded)
            {
                _action();
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // "AllManager" is the key that means no type filter; DisplaySelectedStatus checks for
            // it.
            LeftFilterKey = "AllManager";

            DealWithLeftCategories();

            // Maps display labels to the sort codes "0" to "2" that SortCollections switches on.
            SortTypes = new Dictionary<string, string> { { "默认排序", "0" }, { "按评分排序", "1" }, { "按使用人数排", "2" } };

            SetSearchValue(SortType, "0");

            SelectedTypeName = "所有报表";
        }

        /// <summary>
        /// 处理左边分类  联网 本地
        /// </summary>
        private void DealWithLeftCategories()
        {
            // The categories are rebuilt only while IsNetworkAvailable is false. In ReloadData's
            // callback the flag is still false when this runs, because the new value is stored
            // afterwards.
            if (IsNetworkAvailable)
            {
                return;
            }

            IList<ReportRecord> reportRecords = null;
            _reportRecordTypes = new List<ReportRecordCollection>();
            // Prefers the home view model's cloud records and falls back to the service's local
            // view list when that is null or empty. Only started records are kept for either
            // category list.
            reportRecords = ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections;

            if (reportRecords == null || !reportRecords.Any())
            {
                reportRecords = ReportRecordService.GetViewList().Where(report => report.IsStarted == (int)IsStarted.Started).ToList();
            }
            _reportRecordTypes = ReportHelper.CategoryRepords(reportRecords.Where(report => report.IsStarted == (int)IsStarted.Started).ToList());
            _reportRecordCollectionTypes = new List<ReportRecordCollection>();
            if (reportRecords == null || !reportRecords.Any())
            {
                reportRecords = ReportRecordService.GetViewList().Where(report => report.IsStarted == (int)IsStarted.Started).ToList();
            }
            _reportRecordCollectionTypes = ReportHelper.CategoryRepordsByCollections(reportRecords.Where(report => report.IsStarted == (int)IsStarted.Started).ToList());
            // The fields were assigned directly, so the bound properties are notified here.
            NotifyOfPropertyChange(() => ReportRecordTypes);
            NotifyOfPropertyChange(() => ReportRecordCollectionTypes);
            NotifyOfPropertyChange(() => InfosCount);
        }

        /// <summary>
        /// On the first load, and while the flag is still false, the network check runs
        /// asynchronously and IsLoading stays true until the callback ends. Once the flag is true,
        /// only an empty view is created if none exists, and DealWithLeftCategories returns at
        /// once, so the earlier categories remain.
        /// </summary>
        public void ReloadData()
        {
            if (!_isNetworkAvailable)
            {
                IsLoading = true;
                Action<bool> networkCallback = (network) =>
                {
                    // The callback may come from another thread, so the view and the bound
                    // properties are replaced on the UI thread.
                    UIThread.Invoke(() =>
                    {
                        if (network)
                        {
                            // Cloud records are ordered by Cntitle, which matches the "0" sort
                            // code.
                            var observableCollection = new ObservableCollection<ReportRecord>(ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections
                                .OrderBy(report => report.Cntitle).ToList());
                            InfoCollectionView = CollectionViewSource.GetDefaultView(observableCollection);
                            if (Infos.Any())
                            {
                                // Clears the selection on the current item before moving to the
                                // first item, so two items are not left marked as selected.
                                InfoCollectionView.CurrentItem.SaftyInvoke<NotifyEntity>(e => { e.IsSelected = false; });
                                InfoCollectionView.MoveCurrentToFirst();
                                InfoCollectionView.Refresh();
                            }

                            DealWithLeftCategories();
                            AfterLoadData();
                        }
                        else
                        {
                            // Without a network, an empty view replaces the list.
                            var observableCollection = new ObservableCollection<ReportRecord>();
                            InfoCollectionView = CollectionViewSource.GetDefaultView(observableCollection);
                            InfoCollectionView.Refresh();
                        }
                        IsNetworkAvailable = network;
                        IsLoading = false;
                    });
                };
                ClassFactory.GetInstance<IHomeReportManagerViewModel>().NetworkAvailable(networkCallback);
            }
            else
            {
                if (InfoCollectionView == null)
                {
                    var observableCollection = new ObservableCollection<ReportRecord>();
                    InfoCollectionView = CollectionViewSource.GetDefaultView(observableCollection);
                    InfoCollectionView.Refresh();
                }

                DealWithLeftCategories();
            }
        }

        /// <summary>
        /// Re-applies the container's stored selection to the new view. A SelectMarkName other than
        /// "-1" means the report-type side; otherwise the collection mark is used. Nothing happens
        /// before a tree view has loaded.
        /// </summary>
        private void AfterLoadData()
        {
            if (_isLoaded)
            {
                var treeViewName = ContainerViewModel.SelectMarkName != "-1" ? ReportType : CollectionType;
                var selectName = treeViewName == ReportType
                    ? ContainerViewModel.SelectMarkName
                    : (ContainerViewModel as IContainerReportShopManagerViewModel).SelectCollectionMarkName;
                DisplaySelectedStatus(treeViewName, selectName);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Marks the report container as showing the cloud/local side before the data reloads.
            ClassFactory.GetInstance<IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = true;
            ReloadData();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Only a TreeViewEx counts as a load; other views leave _isLoaded and _action
            // unchanged.
            var viewModel = view as TreeViewEx;
            if (viewModel != null)
            {
                if (!_isLoaded)
                {
                    _isLoaded = true;
                }
                _collectionType = _collectionType.IsNullOrEmpty() ? ReportType : _collectionType;
                // The pending action runs once, and only when the loaded tree's type matches the
                // requested one, then it is cleared.
                if (viewModel.TreeViewType == (string)_collectionType)
                {
                    if (_action != null)
                    {
                        _action();
                        _action = null;
                    }
                }
            }
        }

        /// <summary>
        /// Each branch sets the other side's mark to "-1", so AfterLoadData and
        /// FilterSelectedItemChanged can tell which tree is active. Example: report key "X" stores
        /// SelectMarkName "X" and collection mark "-1", filters on ReportType == "X", and sorts by
        /// SortNum in descending order.
        /// </summary>
        private void DisplaySelectedStatus(string treeViewType, string key)
        {
            if (treeViewType == ReportType)
            {
                (ContainerViewModel as IContainerReportShopManagerViewModel).SelectCollectionMarkName = "-1";
                ContainerViewModel.SelectMarkName = key;
                if (InfoCollectionView != null)
                {
                    if (key == "AllManager")
                    {
                        // "AllManager" removes the filter and applies the user's chosen sort
                        // instead of SortNum.
                        InfoCollectionViewFilter(null);
                        SortCollections();
                    }
                    else
                    {
                        InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ReportRecord>(info => info.ReportType == key));
                        InfoCollectionView.SortDescriptions.Clear();
                        InfoCollectionView.SortDescriptions.Add(new SortDescription("SortNum", ListSortDirection.Descending));
                        InfoCollectionView.Refresh();
                    }
                }
                if (key == "AllManager")
                {
                    SelectedTypeName = "所有报表";
                    return;
                }
                // The label changes only when the key is found in the category list; otherwise the
                // previous label stays.
                if (_reportRecordTypes != null)
                {
                    var typeName = _reportRecordTypes.FirstOrDefault(report => report.ReportType == key);
                    if (typeName != null)
                    {
                        SelectedTypeName = typeName.ReportTypeName;
                    }
                }
            }
            else if (treeViewType == CollectionType)
            {
                (ContainerViewModel as IContainerReportShopManagerViewModel).SelectCollectionMarkName = key;
                ContainerViewModel.SelectMarkName = "-1";
                if (InfoCollectionView != null)
                {
                    // A record matches when its collection list contains the key; records with a
                    // null list never match.
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ReportRecord>(info => info.CollectionNameTypeList != null && info.CollectionNameTypeList.Contains(key)));
                    InfoCollectionView.SortDescriptions.Clear();
                    InfoCollectionView.SortDescriptions.Add(new SortDescription("SortNum", ListSortDirection.Descending));
                    InfoCollectionView.Refresh();
                }

                if (_reportRecordCollectionTypes != null)
                {
                    var typeName = _reportRecordCollectionTypes.FirstOrDefault(report => report.ReportType == key);
                    if (typeName != null)
                    {
                        SelectedTypeName = typeName.ReportTypeName;
                        // A behaviour log entry is written only for collection keys found in the
                        // collection categories.
                        WriteBehavior(key);
                    }
                }
            }
        }

        /// <summary>
        /// 提交报表建议
        /// </summary>
        public void SendCustomReport()
        {
            new ReportHelper().SendCustomReport();
        }

        public void WriteBehavior(string strBehavior)
        {
            // Prefixes the key with fixed text before writing it to the behaviour log.
            var strBehavior1 = String.Format("报表专辑{0}", strBehavior);
            BehaviorLogAttribute.Write(strBehavior1);
        }
        public void SortCollections()
        {
            var value = SearchList[SortType];
            // Codes not in SortTypes leave the current order and sort descriptions untouched.
            if (!_sortTypes.ContainsValue(value))
            {
                return;
            }
            if (InfoCollectionView == null)
            {
                return;
            }
            InfoCollectionView.SortDescriptions.Clear();
            switch (value)
            {
                // Code "0" sets no sort description. Instead it reorders Infos in place by
                // clearing it and re-adding the items ordered by Cntitle, so the view shows that
                // source order.
                case "0":
                    if (Infos != null)
                    {
                        var reportRecordCollection =
                            Infos.OrderBy(report => report.Cntitle).ToList();
                        Infos.Clear();
                        reportRecordCollection.Foreach(report =>
                        {
                            Infos.Add(report);
                        });
                    }
                    break;

                case "1":
                    InfoCollectionView.SortDescriptions.Add(new SortDescription("Score", ListSortDirection.Descending));
                    break;

                case "2":
                    InfoCollectionView.SortDescriptions.Add(new SortDescription("UsingCount", ListSortDirection.Descending));
                    break;

                default:
                    return;
            }
            InfoCollectionView.Refresh();
        }

        public void OpenDetail(object obj)
        {
            var report = (obj as ReportRecord);
            if (report != null)
            {
                ReportHelper.ShowReportDetail(SelfView, report.Entitle, DetailViewModelMode.ReadOnly, obj);
            }
        }

        [LoginAuthorAttribute]
        public void Download(ReportRecord reportRecord)
        {
            if (null == reportRecord)
            {
                return;
            }
            // A new helper is made for every download, so ChildViewClosed always acts on the most
            // recent one.
            InitDownLoadHelper(reportRecord);
            _reportDownLoadHelper.Download(reportRecord);
        }

        private void InitDownLoadHelper(object obj)
        {
            _reportDownLoadHelper = new ReportDownLoadHelper(SelfView, this, _childView);
        }

        public void OpenReport(object obj)
        {
            ReportHelper.OpenReport(obj, SelfView, null, false);
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Only Return, or a call with no key event, applies the search, and only once a
            // collection view exists.
            if ((e != null && e.Key != System.Windows.Input.Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            if (_isFilterInfos)
            {
                return;
            }

            _isFilterInfos = true;

            // A text search resets the selection to all reports on both sides before filtering by
            // Cntitle.
            SelectedTypeName = "所有报表";
            (ContainerViewModel as IContainerReportShopManagerViewModel).SelectCollectionMarkName = "-1";
            ContainerViewModel.SelectMarkName = "AllManager";
            if (string.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ReportRecord>(info => info != null && info.Cntitle.CompareContains(SearchString)));
            }
            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        /// <summary>
        /// Stores the window that later helpers receive, and cancels their download when it closes.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
            _childView.Closed += ChildViewClosed;
        }

        private void ChildViewClosed(object sender, EventArgs e)
        {
            if (null == _reportDownLoadHelper)
            {
                return;
            }

            // Closing the window cancels a download only while it is in progress; finished or
            // other states are left alone.
            if (_reportDownLoadHelper.DownloadStatus == DownloadStatus.已下载)
            {
                return;
            }
            if (_reportDownLoadHelper.DownloadStatus == DownloadStatus.下载中 && null != _reportDownLoadHelper)
            {
                _reportDownLoadHelper.WebClientCancel();
            }
        }

        /// <summary>
        /// Read, Modify and New are overridden with empty bodies, so none of these actions does
        /// anything for this list.
        /// </summary>
        public override void Read()
        {
        }

        public override void Read(ReportRecord info)
        {
        }

        public override void Modify()
        {
        }

        public override void New()
        {
        }
    }
}
