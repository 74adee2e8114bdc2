/*
 * Backs the report center screen: it lists the installed reports as a common collection plus
 * categorized collections, and tracks which of four report tabs is active. It also steps through
 * that tab's reports that are not yet downloaded, and downloads, verifies and unpacks a report
 * package. Loading starts in OnInitialize after a ReportCenter authority check; NetworkAvailable
 * then issues a request whose reply triggers RefreshLocalReport and a UI-thread refresh of the
 * bound lists. Tab state lives in _currentTab, set by tab control events or by a report queued
 * with SetReportToSelected, and NextBtnEnabled, PreBtnEnabled and NavigateTo all read it.
 * Downloading shares _webClient, _currentReportRecord, the temp paths and _downloadStatus across
 * Download, the web client handlers and WebClientCancel, and needs ChildViewLoaded to have
 * supplied the child window first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Repository.Interface;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.Specific;

namespace Quabevo.View.Report.ViewModels
{
    /// <summary>
    ///     报表中心视图模型。
    /// </summary>
    public class HomeReportManagerViewModel : ListManagerViewModel<ReportRecord>, IHomeReportManagerViewModel
    {
        /// <summary>
        /// Child window that hosts the download progress; set by ChildViewLoaded and used by
        /// Download, the completion handler and WebClientCancel, so those must not run before it is
        /// set.
        /// </summary>
        protected ChildWindow _childView;
        private IList<ReportRecord> _commonReports;
        /// <summary>
        /// Tab view model that the navigation buttons and NavigateTo work on. It is one of the four
        /// report properties below, chosen by tab index or by a report's ReportType, and stays as
        /// it was when neither matches.
        /// </summary>
        private ReportBaseViewModel _currentTab;
        private ReportBaseViewModel _purchaseAggregatReport;
        private ReportBaseViewModel _purchaseDetailReport;
        private ReportBaseViewModel _purchaseTraceReport;
        /// <summary>
        /// Report queued by SetReportToSelected; OpenSelectedReport consumes it and GetTabControl
        /// clears it, so it applies to one tab-control hand-off only.
        /// </summary>
        private ReportRecord _reportToSelected;
        private ReportBaseViewModel _themeReport;

        /// <summary>
        ///     采购统计表
        /// </summary>
        public ReportBaseViewModel PurchaseAggregatReport
        {
            get
            {
                return _purchaseAggregatReport;
            }
            set
            {
                _purchaseAggregatReport = value;
                NotifyOfPropertyChange(() => PurchaseAggregatReport);
            }
        }

        /// <summary>
        ///     采购明细表
        /// </summary>
        public ReportBaseViewModel PurchaseDetailReport
        {
            get
            {
                return _purchaseDetailReport;
            }
            set
            {
                _purchaseDetailReport = value;
                NotifyOfPropertyChange(() => PurchaseDetailReport);
            }
        }

        /// <summary>
        ///     采购追踪表
        /// </summary>
        public ReportBaseViewModel PurchaseTraceReport
        {
            get
            {
                return _purchaseTraceReport;
            }
            set
            {
                _purchaseTraceReport = value;
                NotifyOfPropertyChange(() => PurchaseTraceReport);
            }
        }

        /// <summary>
        ///     主题分析表
        /// </summary>
        public ReportBaseViewModel ThemeReport
        {
            get
            {
                return _themeReport;
            }
            set
            {
                _themeReport = value;
                NotifyOfPropertyChange(() => ThemeReport);
            }
        }

        /// <summary>
        ///     常用报表集合
        /// </summary>
        public IList<ReportRecord> CommonReports
        {
            get
            {
                return _commonReports;
            }
            set
            {
                _commonReports = value;
                NotifyOfPropertyChange(() => CommonReports);
            }
        }
        /// <summary>
        /// Last tab control seen from GetTabControl or ReportCenterTabChanged; OpenSelectedReport
        /// writes its SelectedIndex.
        /// </summary>
        public TabControl CurTabControl { get; set; }

        public bool NextBtnEnabled
        {
            get
            {
                // True when some report after Current in CollapsedReports is not downloaded.
                // Example: [A downloaded, B current, C downloaded, D not] finds D, so true; if D
                // were downloaded it would be false. The value is computed on read, so callers
                // raise NotifyOfPropertyChange after changing the tab or Current.
                if (_currentTab != null && _currentTab.CollapsedReports.FirstOrDefault(x =>
                                                _currentTab.CollapsedReports.IndexOf(x) > _currentTab.CollapsedReports.IndexOf(_currentTab.Current) && !x.IsDownloaded) != null)
                    return true;
                else
                    return false;
            }
        }

        public bool PreBtnEnabled
        {
            get
            {
                // Mirror of NextBtnEnabled looking backward: LastOrDefault picks the nearest
                // earlier report that is not downloaded. With [A downloaded, B current, ...]
                // nothing qualifies, so the button is disabled.
                if (_currentTab != null && _currentTab.CollapsedReports.LastOrDefault(x =>
                                                   _currentTab.CollapsedReports.IndexOf(x) < _currentTab.CollapsedReports.IndexOf(_currentTab.Current) && !x.IsDownloaded) != null)
                    return true;
                else
                    return false;
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from ClassFactory on every read rather than cached in a field.
                return ClassFactory.GetInstance<IContainerReportManagerViewModel>();
            }
        }

        #region Reportsheetlist

        /// <summary>
        /// Installed reports that are also in the common-report set; rebuilt by RefreshLocalReport.
        /// </summary>
        private ReportRecordCollection _commonRecordCollections;

        private IList<ReportRecordCollection> _recordCloudCollections;
        /// <summary>
        /// Installed reports that are not common, grouped by ReportHelper.CategoryRepords.
        /// </summary>
        private IList<ReportRecordCollection> _recordCollections;

        public ReportRecordCollection CommonRecordCollections
        {
            get
            {
                return _commonRecordCollections;
            }
            set
            {
                _commonRecordCollections = value;
                NotifyOfPropertyChange(() => CommonRecordCollections);
            }
        }

        public IList<ReportRecordCollection> RecordCollections
        {
            get
            {
                return _recordCollections;
            }
            set
            {
                _recordCollections = value;
                NotifyOfPropertyChange(() => RecordCollections);
            }
        }

        public IList<ReportRecordCollection> RecordCloudCollections
        {
            get
            {
                return _recordCloudCollections;
            }
            set
            {
                _recordCloudCollections = value;
                NotifyOfPropertyChange(() => RecordCloudCollections);
            }
        }
        /// <summary>
        /// Starts true so the view shows loading until the first RetryLoadData callback clears it.
        /// </summary>
        private bool _isLoading = true;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public bool IsNetworkAvailable
        {
            get
            {
                // True only when the cloud list is non-null and has at least one entry;
                // NetworkAvailable passes this value to its callback.
                return _cloudCollections != null && _cloudCollections.Any();
            }
        }

        /// <summary>
        ///     Gets云端报表的集合。
        /// </summary>
        private IList<ReportRecord> _cloudCollections;

        public IList<ReportRecord> CloudCollections
        {
            get
            {
                return _cloudCollections;
            }
            set
            {
                _cloudCollections = value;
                NotifyOfPropertyChange(() => CloudCollections);
            }
        }

        /// <summary>
        ///     网络是否正常
        /// </summary>
        /// <param name="afterAction">请求完成后执行的动作。</param>
        public void NetworkAvailable(Action<bool> afterAction = null)
        {
            // Requests the customer property list. The typed handler stores the reply, rebuilds
            // the local lists, and then hands IsNetworkAvailable to afterAction, which may be
            // null.
            this.QuabevoRequest(() => QuabevoCustomerPropRequestInfo.GetList(null),
                x => x.SaftyInvoke((QuabevoCustomPropListResponse quabevoResponse) =>
                {
                    _quabevoCustomPropResponse = quabevoResponse;
                    RefreshLocalReport();
                    if (afterAction != null)
                        afterAction(IsNetworkAvailable);
                }));
        }

        /// <summary>
        ///     刷新报表中心本地报表的显示。
        /// </summary>
        public void RefreshLocalReport()
        {
            // Only the installed reports are listed: those whose build is in the report folder (an
            // uninstalled one has lost its folder, a built-in one no part builds never had one).
            var localReports = ReportHelper.InitLocalReports().Where(r => File.Exists(UrlHelper.GetReleaseReportAssemblyPath(r.Entitle, r.EntitleLanguageName))).ToList();
            // A null from the repository becomes an empty list, so the lookups below need no null
            // checks.
            var commonReports = ClassFactory.GetInstance<IReportRecordRepository>().GetCommonReports() ??
                                new List<ReportRecord>();
            // Example: installed [A, B, C] and common [B, X] give a common collection of [B]; X is
            // not installed, so it is not shown.
            _commonRecordCollections = new ReportRecordCollection
            {
                ReportRecords =
                    localReports.Where(
                        r => commonReports.Any(x => x.Entitle == r.Entitle)).ToList(),
            };
            // Copy of the installed list from which common entries are removed, leaving what gets
            // categorized.
            var list = localReports.ToList();
            // Flags every common record and its installed match as IsCommon. Continuing the
            // example, B and X are flagged, B leaves the copy, and [A, C] remain.
            commonReports.Foreach(r =>
            {
                r.IsCommon = true;
                var local = localReports.FirstOrDefault(x => x.Entitle == r.Entitle);
                if (local != null)
                {
                    local.IsCommon = true;
                    list.Remove(local);
                }
            });
            // The fields are assigned directly, so the two notifications after this are what
            // update the bindings.
            _recordCollections = ReportHelper.CategoryRepords(list);
            NotifyOfPropertyChange(() => CommonRecordCollections);
            NotifyOfPropertyChange(() => RecordCollections);
        }

        /// <summary>
        /// 打开报表商店
        /// </summary>
        /// <param name="recordCollection"></param>
        /// <param name="type"></param>
        public void OpenReportShop(ReportRecordCollection recordCollection = null, string type = "CollectionType")
        {
            // A null collection opens the shop on "AllManager". An empty type string falls back to
            // "ReportType"; otherwise the given type ("CollectionType" by default) is passed on.
            ClassFactory.GetInstance<IReportShopListManagerViewModel>().OpenReportShop(recordCollection == null ? "AllManager"
                : recordCollection.ReportType, type.IsNullOrEmpty() ? "ReportType" : type);
        }
        private QuabevoCustomPropListResponse _quabevoCustomPropResponse;
        public QuabevoCustomPropListResponse QuabevoCustomPropListResponse
        {
            get { return _quabevoCustomPropResponse; }
        }
        #endregion

        /// <summary>
        /// Only stores the report; it takes effect when GetTabControl later runs
        /// OpenSelectedReport.
        /// </summary>
        public void SetReportToSelected(ReportRecord report)
        {
            _reportToSelected = report;
        }

        /// <summary>
        /// 当业务人员从账款提醒打开未下载的报表时，把选中的报表置首，呈现给用户。
        /// </summary>
        /// <param name="report"></param>
        public void OpenCurrentUndownloadedReport(ReportRecord report)
        {
            // Null reports are ignored without refreshing the buttons.
            if (report == null)
                return;
            // Picks the tab by ReportType text. An unmatched type keeps whatever tab was current
            // before, and the report is then made Current there.
            switch (report.ReportType)
            {
                case "采购统计汇总表":
                    _currentTab = PurchaseAggregatReport;
                    break;
                case "采购流水明细表":
                    _currentTab = PurchaseDetailReport;
                    break;
                case "采购追踪表":
                    _currentTab = PurchaseTraceReport;
                    break;
                case "主题分析表":
                    _currentTab = ThemeReport;
                    break;
            }
            if (_currentTab != null)
            {
                // Clears IsSelected on the tab's reports first, so only the given report shows as
                // selected.
                _currentTab.CollapsedReports.Foreach(x => x.IsSelected = false);
                report.IsSelected = true;
                _currentTab.Current = report;
            }
            // Both button states depend on _currentTab and its Current, so they are re-raised
            // after every change.
            NotifyOfPropertyChange(() => NextBtnEnabled);
            NotifyOfPropertyChange(() => PreBtnEnabled);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // IsNoMsg is set on the ReportCenter check; without the authority the screen only sets
            // IsNoAuthority and loads nothing.
            var at = new AuthorityAttribute(ModuleAuthority.ReportCenter) { IsNoMsg = true };
            var reean = at.Execute();
            if (reean)
            {
                RetryLoadData();
            }
            else IsNoAuthority = true;
        }

        public override void RetryLoadData()
        {
            // Resets the container's ReportCloudOrLocalContainer flag to false before reloading.
            ClassFactory.GetInstance<IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = false;
            // The binding updates are marshalled through UIThread.Invoke. The bool passed in is
            // not used; IsNetworkAvailable is raised instead, so the view re-reads it.
            NetworkAvailable(x => UIThread.Invoke(() =>
            {
                IsLoading = false;
                NotifyOfPropertyChange(() => CommonRecordCollections);
                NotifyOfPropertyChange(() => RecordCollections);
                NotifyOfPropertyChange(() => RecordCloudCollections);
                NotifyOfPropertyChange(() => IsNetworkAvailable);
            }));
        }

        /// <summary>
        /// 记录报表分类选项卡，并定位到选中的报表
        /// </summary>
        /// <param name="tabControl"></param>
        public void GetTabControl(TabControl tabControl)
        {
            // A null control keeps the previous CurTabControl, so an earlier tab control can still
            // be used.
            if (tabControl != null)
                CurTabControl = tabControl;
            // Selection is attempted once, and then the queued report is dropped whether or not a
            // tab matched.
            OpenSelectedReport();
            _reportToSelected = null;
        }

        /// <summary>
        /// 如果有选中的报表，就把tab定位到该报表所在的tab
        /// </summary>
        public void OpenSelectedReport()
        {
            // Needs both a queued report and a tab control; otherwise nothing changes, not even
            // the button states.
            if (_reportToSelected == null || CurTabControl == null)
                return;
            // Tab indices 0 to 3 map to the aggregate, detail, trace and theme reports, the same
            // order ReportCenterTabChanged uses. Changing the tab order in the view means changing
            // both switches.
            switch (_reportToSelected.ReportType)
            {
                case "采购统计汇总表":
                    _currentTab = PurchaseAggregatReport;
                    CurTabControl.SelectedIndex = 0;
                    break;
                case "采购流水明细表":
                    _currentTab = PurchaseDetailReport;
                    CurTabControl.SelectedIndex = 1;
                    break;
                case "采购追踪表":
                    _currentTab = PurchaseTraceReport;
                    CurTabControl.SelectedIndex = 2;
                    break;
                case "主题分析表":
                    _currentTab = ThemeReport;
                    CurTabControl.SelectedIndex = 3;
                    break;
            }
            if (_currentTab != null)
            {
                // Unlike OpenCurrentUndownloadedReport, this leaves the other reports' IsSelected
                // flags as they are.
                _reportToSelected.IsSelected = true;
                _currentTab.Current = _reportToSelected;
            }
            NotifyOfPropertyChange(() => NextBtnEnabled);
            NotifyOfPropertyChange(() => PreBtnEnabled);
        }

        public void OpenReport(object obj)
        {
            // Only a ReportRecord gets behavior logging and the sale check; any other non-null
            // object goes straight to ReportHelper.OpenReport.
            if (obj != null && obj is ReportRecord)
            {
                var report = obj as ReportRecord;
                // Each listed Entitle writes its own behavior log code, and unlisted ones write
                // none. The checks are separate ifs, but at most one can match a given Entitle.
                if (report.Entitle == "FetchOutwareDetail")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90001");
                }

                if (report.Entitle == "ProductOrderJournal")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90002");
                }

                if (report.Entitle == "WarehouseProdJournal")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90003");
                }

                if (report.Entitle == "WarehouseAggregate")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90004");
                }

                if (report.Entitle == "ProductPurchaseAggregate")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90005");
                }

                if (report.Entitle == "FetchOutwareAggregate")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90006");
                }

                if (report.Entitle == "ProdPriceTrendAnalysis")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90007");
                }

                if (report.Entitle == "EnterOutWarehouseDetail")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90008");
                }

                if (report.Entitle == "PurchaseOrderTraceBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90009");
                }

                if (report.Entitle == "PurchasePayInvoiceAggregateBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90010");
                }

                if (report.Entitle == "PurchasePayInvoiceDetailBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90011");
                }

                if (report.Entitle == "PurchaseOrderAggregateBySupplierBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90012");
                }

                if (report.Entitle == "PurchaseEnterwarehousePriceTrendBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90013");
                }

                if (report.Entitle == "PurchaseEnterwarehouseTraceBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90014");
                }

                if (report.Entitle == "SaleOutwareDetailBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90015");
                }

                if (report.Entitle == "PurchaseEnterwarehouseAggregateBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90016");
                }

                if (report.Entitle == "WarehouseAmountAggregateBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90017");
                }

                if (report.Entitle == "SaleProfitBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90018");
                }

                if (report.Entitle == "SaleAggregateByCustomerBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90019");
                }

                if (report.Entitle == "SaleAggregateByProductBasic")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90020");
                }

                if (report.Entitle == "PurchaseAggregateByProdChart")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90021");
                }

                if (report.Entitle == "PurchaseAggregateBySupplierChart")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90022");
                }

                if (report.Entitle == "RevenueAndExpenditureChart")
                {
                    BehaviorLogAttribute.WriteLogInMemery("90023");
                }

                // For sale-module reports, a true result from
                // CheckWebCustomPropAttribute.ExecuteEx stops here, and the report is not opened.
                if (report.ModuleName == "sale" && CheckWebCustomPropAttribute.ExecuteEx())
                    return;
            }
            ReportHelper.OpenReport(obj, SelfView);
        }

        public void ReportCenterTabChanged(object obj)
        {
            if (obj is TabControl)
            {
                var tabControl = obj as TabControl;
                CurTabControl = tabControl;
                // The index order must match OpenSelectedReport; an index outside 0 to 3 keeps the
                // previous tab.
                switch (tabControl.SelectedIndex)
                {
                    case 0:
                        _currentTab = PurchaseAggregatReport;
                        break;
                    case 1:
                        _currentTab = PurchaseDetailReport;
                        break;
                    case 2:
                        _currentTab = PurchaseTraceReport;
                        break;
                    case 3:
                        _currentTab = ThemeReport;
                        break;
                }
                NotifyOfPropertyChange(() => NextBtnEnabled);
                NotifyOfPropertyChange(() => PreBtnEnabled);
            }
        }

        public void NavigateTo(string to)
        {
            // Needs a current tab whose Current is already set, since Current is dereferenced
            // before anything else.
            if (_currentTab == null)
                return;
            
            _currentTab.Current.IsSelected = false;

            // "Pre" moves back and any other value moves forward. Both skip downloaded reports the
            // same way the button properties do, and when none is found Current becomes null.
            if (to == "Pre")
            {
                _currentTab.Current = _currentTab.CollapsedReports.LastOrDefault(x =>_currentTab.CollapsedReports.IndexOf(x) < _currentTab.CollapsedReports.IndexOf(_currentTab.Current) && !x.IsDownloaded);
            }
            else
            {
                _currentTab.Current = _currentTab.CollapsedReports.FirstOrDefault(x =>_currentTab.CollapsedReports.IndexOf(x) > _currentTab.CollapsedReports.IndexOf(_currentTab.Current) && !x.IsDownloaded);
            }
            if (_currentTab.Current != null)
            {
                _currentTab.Current.IsSelected = true;
            }
            // Once the new Current sits at index 15 or later, the tab's IsCollapsed is set to
            // true.
            if (_currentTab.CollapsedReports.IndexOf(_currentTab.Current) > 14)
                _currentTab.IsCollapsed = true;
            NotifyOfPropertyChange(() => NextBtnEnabled);
            NotifyOfPropertyChange(() => PreBtnEnabled);
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
            // Closing the child window while a download runs cancels it through ChildViewClosed.
            _childView.Closed += ChildViewClosed;
        }


        private void ChildViewClosed(object sender, EventArgs e)
        {
            // Only an active download is cancelled; closing at other stages, such as after
            // installing has begun, does nothing here.
            if (_downloadStatus == DownloadStatus.下载中)
                WebClientCancel();
        }

        public void SendCustomReport()
        {
            ViewManager.ShowDialog<ISendCustomReportViewModel>();
        }

        private string _quabevoDataPathTemp;
        private string _binFullTempPath;
        private long _bytesLength;
        private ReportRecord _currentReportRecord;
        private IDownLoadingProgressViewModel _dlProgress;
        private DownloadStatus _downloadStatus;
        private QuabevoWebClient _webClient;

        [LoginAuthor]
        public void Download(object obj)
        {
            // Ignored during installation, so a second install cannot overlap the unpack of the
            // first.
            if (obj == null || _downloadStatus == DownloadStatus.安装中)
                return;
            // A tab view model supplies its Current report, and a ReportRecord is used as is. Any
            // other type leaves _currentReportRecord from the previous download.
            if (obj is ReportBaseViewModel)
            {
                var vm = obj as ReportBaseViewModel;
                _currentReportRecord = vm.Current;
            }

            else if (obj is ReportRecord)
                _currentReportRecord = obj as ReportRecord;

            BehaviorLogAttribute.WriteReportBehavior("Download_" + _currentReportRecord.Entitle);

            try
            {
                // Both paths start at the release report folder. Example: Entitle SaleProfitBasic
                // gives that folder + "SaleProfitBasic.rar" for the package and that folder +
                // "SaleProfitBasic" for the unpack target.
                _binFullTempPath = UrlHelper.GetReleaseReportPath();
                _quabevoDataPathTemp = UrlHelper.GetReleaseReportPath();

                _binFullTempPath = _binFullTempPath + _currentReportRecord.Entitle + ".rar";
                _quabevoDataPathTemp = _quabevoDataPathTemp + _currentReportRecord.Entitle;
                try
                {
                    //删除已存在的rar包和dll
                    if (File.Exists(_binFullTempPath))
                        File.Delete(_binFullTempPath);

                    // The report assembly inside the unpack folder. The whole folder is deleted
                    // only when this file exists; a folder without it is left for the unzip to
                    // write into.
                    string fileName = _quabevoDataPathTemp + "\\Quabevo.View.Report." + _currentReportRecord.Entitle + ".dll";

                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);

                        Directory.Delete(_quabevoDataPathTemp, true);
                    }
                }
                catch
                {
                    // A delete failure, such as a locked assembly, is treated as needing a
                    // restart: the user is warned and the shell restarts instead of downloading.
                    MessageDialogView.ShowWarning(SelfView, "系统需要重启后才能安装该报表，立即重启软件。",
                        MessageDialogButton.OK);
                    ClassFactory.GetInstance<IShellViewModel>().ReStart(null);
                    return;
                }

                // Shows the progress view in the child window before the transfer starts.
                _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
                ActivateItem(_dlProgress);
                _childView.WindowState = ChildViewState.Restored;

                // Size is taken as kilobytes: 200 gives 204800 bytes, which becomes the divisor
                // for the progress percentage.
                _bytesLength = _currentReportRecord.Size * 1024;
                // A new client is used per download and wired to the progress and completion
                // handlers before the async start.
                _webClient = new QuabevoWebClient(0);
                _webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
                _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;
                _webClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);
                // Status becomes 下载中 after the start call; ChildViewClosed and the completion
                // handler read it.
                _downloadStatus = DownloadStatus.下载中;
            }
            catch (Exception e)
            {
                // Any failure while preparing or starting is reported. It marks the status 下载失败,
                // shows a warning and closes the child window.
                ReportHelper.SendReportError(e);
                _downloadStatus = DownloadStatus.下载失败;
                MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000 转1",
                    MessageDialogButton.OK);
                _childView.Close();
            }
        }

        private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // An error counts as failure only if the user did not cancel. A cancelled transfer
            // also completes through here and is dropped by the next check.
            if (e.Error != null && _downloadStatus != DownloadStatus.用户取消)
            {
                _downloadStatus = DownloadStatus.下载失败;
                UIThread.Invoke(() => _childView.Close());
                MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000 转1",
                    MessageDialogButton.OK);
                return;
            }

            if (_downloadStatus == DownloadStatus.用户取消)
                return;

            // Verification and unpacking run on a worker thread; status 安装中 makes Download ignore
            // new requests meanwhile.
            WpfTask.ThreadStart(() =>
            {
                try
                {
                    _downloadStatus = DownloadStatus.安装中;
                    UIThread.Invoke(() => _childView.Close());

                    //CRC完整性验证
                    byte[] bufferLocal;
                    // The whole package is read into memory for the checksum.
                    using (var openFile = new FileStream(_binFullTempPath, FileMode.Open, FileAccess.Read))
                    {
                        bufferLocal = new byte[openFile.Length];
                        openFile.Read(bufferLocal, 0, (int) openFile.Length);
                    }
                    var uint32Crc = CRC.GetKey(bufferLocal);
                    // The CRC.GetKey result, as text, must equal the record's CRCCode. A mismatch
                    // or a missing record throws, and the catch below turns that into 下载失败 with a
                    // warning.
                    if (_currentReportRecord == null || _currentReportRecord.CRCCode != uint32Crc.ToString())
                    {
                        throw new Exception("CrcException");
                    }

                    // Unpacks into the per-report folder that Download cleared beforehand.
                    FileHelper.UnzipFile(
                        _binFullTempPath,
                        _quabevoDataPathTemp);

                    // IsDownloaded is set only after a matching checksum and a finished unzip;
                    // from then on the navigation buttons skip this report.
                    _currentReportRecord.IsDownloaded = true;
                    _downloadStatus = DownloadStatus.已下载;
                    MessageDialogView.ShowSuccess(SelfView, "安装成功，快体验一下吧！");
                }
                catch (Exception ex)
                {
                    ReportHelper.SendReportError(ex);
                    _downloadStatus = DownloadStatus.下载失败;
                    MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000 转1",
                        MessageDialogButton.OK);
                    return;
                }

                // If the builder cannot load the unpacked report, the user can choose to overwrite
                // it. That runs Download again for the same record, which deletes the old files
                // first.
                if (!ClassFactory.GetInstance<IReportBuilder>().LoadReport(_currentReportRecord))
                {
                    UIThread.Invoke(() =>
                    {
                        if (MessageDialogView.ShowWarning(SelfView, "抱歉，该报表遇异常情况暂无法使用，建议您重新覆盖该报表。", "一键覆盖", "") ==
                            MessageDialogResult.OK)
                            Download(_currentReportRecord);
                    });
                }
            });
        }

        private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Progress is BytesReceived * 100 / the expected byte count, capped at 100. Example:
            // 102400 of 204800 bytes gives 50, and receiving more bytes than expected still shows
            // 100.
            var percent = (int) ((e.BytesReceived*100)/_bytesLength);
            UIThread.Invoke(() =>
            {
                _dlProgress.ValueChanged(percent > 100 ? 100 : percent);
            });
        }

        public void WebClientCancel()
        {
            // Stops and disposes the client and marks 用户取消 before asking, so the completion
            // handler ignores the cancelled transfer.
            _webClient.CancelAsync();
            _webClient.Dispose();
            _downloadStatus = DownloadStatus.用户取消;
            // Cancel in the dialog means the user wants to keep downloading, so the download
            // restarts from the beginning on a fresh client. OK leaves it cancelled.
            if (MessageDialogResult.Cancel ==
                MessageDialogView.ShowWarning(SelfView, "确认要取消吗？", MessageDialogButton.OKCancel))
            {
                WpfTask.ThreadStart(() =>
                {
                    // Short pause before restarting, after which the progress view is shown again
                    // on the UI thread.
                    Thread.Sleep(50);

                    UIThread.Invoke(() =>
                    {
                        _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
                        ActivateItem(_dlProgress);
                        _childView.WindowState = ChildViewState.Restored;
                    });

                    // Removes the partial package so the new transfer writes a fresh file.
                    if (File.Exists(_binFullTempPath))
                        File.Delete(_binFullTempPath);

                    _webClient = new QuabevoWebClient(0);
                    _webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
                    _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;
                    _webClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);

                    _downloadStatus = DownloadStatus.下载中;
                });
            }
        }

        public virtual void SetCommonUse(object obj)
        {
            var report = obj as ReportRecord;
            if (report != null)
            {
                // In the callback passed to ReportHelper, the lists are rebuilt so the report
                // moves into the common collection, and the SetCommonReportGuideKnown guide is
                // marked.
                ReportHelper.SetCommonUse(SelfView, report, () =>
                                                                {
                                                                    RefreshLocalReport();
                                                                    GuideKnown("SetCommonReportGuideKnown");
                                                                    MessagePopUpPanel.Show("已成功设置。");
                                                                });
            }
        }

        public virtual void UnsetCommonUse(object obj)
        {
            var report = obj as ReportRecord;
            if (report != null)
            {
                // Same flow as SetCommonUse without the guide step; the rebuild moves the report
                // back into its category list.
                ReportHelper.UnsetCommonUse(SelfView, report, () =>
                {
                    RefreshLocalReport();
                    MessagePopUpPanel.Show("已成功取消。");
                });
            }
        }
    }
}
