/*
 * Base view model for ActiveReports page reports: it queries local SQLite data, hands that data to
 * the report document by data-set name, and manages the viewer, exports, filters and column
 * visibility. OpenReport shows the screen, the first time inside the shell's loading overlay.
 * Report or InitReport then run LoadReportInfo and GenerateReportContent, where InitTableData
 * fills the sources before InitTableDataCompleted builds the chart and raises DataSourceFirst. The
 * handler added in ReportViewLoaded answers that by calling ActiveReportLoaded, which reloads the
 * page report and forwards its LocateDataSource requests. Filter lists fill asynchronously from
 * service requests and become SQL fragments or bound parameters for GetData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Export.Word.Page;
using GrapeCity.ActiveReports.Export.Word.Section;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Extensibility.Rendering.IO;
using GrapeCity.ActiveReports.Rendering.IO;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Microsoft.Win32;
using Caliburn.Micro;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.Specific;

namespace Quabevo.View.Report.ViewModels
{
    public abstract class BaseActiveReportViewModel : CommonBaseReportViewModel, IChartReportViewModel
    {
        /// <summary>
        /// True until the first LoadReportInfo run. OpenReport uses it to wrap only the first
        /// display in the shell loading overlay. LoadReportInfo uses it to run the first load
        /// directly and later loads inside the overlay.
        /// </summary>
        private bool Isfirstimeload = true;
        /// <summary>
        /// Label of the extra first entry that InitStoreRooms can add. GetFilterStoreRooms returns
        /// this label unchanged when it is selected.
        /// </summary>
        protected readonly string StoreRoomOptionAll = "全部";

        /// <summary>
        /// Filter values keyed by search name, read through GetSearchValue and written through
        /// SetSearchValue. The custom-property filters use FilterCustomPropName and
        /// FilterCustomPropValue as their keys.
        /// </summary>
        private Dictionary<string, string> _searchList = new Dictionary<string, string>();
        protected readonly string FilterCustomPropName = "CustomPropName";
        protected readonly string FilterCustomPropValue = "CustomProp";

        /// <summary>
        /// Prefix of custom-property mapping names. SetSelectedPropIndex strips it and parses the
        /// remainder as a one-based number.
        /// </summary>
        protected readonly string CustomMappingNamePrxfix = "property_value";

        /// <summary>
        /// Module codes passed to QuabevoCustomerPropRequestInfo.GetList through
        /// GetCustomPropModuleType, selecting which module's custom properties are loaded.
        /// </summary>
        protected static class CustomPropModuleType
        {
            public static string PurchasesOrder = "ORDER";
            public static string SaleOrder = "SALE";
            public static string EnterWare = "ENTER";
            public static string OutWare = "OUT";
        }

        #region Member

        private bool _isalreadyloading;

        /// <summary>
        /// Holds the condition object handed to OpenReport or SetDefaultCondition; it stays null
        /// until one is given.
        /// </summary>
        public object PassConditionInfo = null;

        /// <summary>
        /// Page report currently loaded into the viewer. It is replaced on every
        /// ActiveReportLoaded, and ModuleBack sets it to null after disposal, which is why the
        /// exports check it for null.
        /// </summary>
        private PageReport _currentPageReport;
        /// <summary>
        /// Viewer taken from the view by ActiveReportLoaded while this field is null, then reused.
        /// ModuleBack disposes it and sets it back to null.
        /// </summary>
        private Viewer _reportViewer;

        private object _dataSourceFirst;
        private object _dataSourceSecond;

        /// <summary>
        /// Cached local record of this report, matched by comparing ReportName with Entitle. Some
        /// members always refresh it; others only fill it when it is null.
        /// </summary>
        private ReportRecord _reportRecord;

        private List<string> _storeRoomNames;
        private string _storeRoomNameSelected;

        private ObservableCollection<string> _departmentNames;
        private string _selectedDepartmentName;

        private ObservableCollection<string> _employeeNames;
        /// <summary>
        /// Full employee list from InitEmployee. DropDownEmployee filters it by department and does
        /// nothing while it is still null.
        /// </summary>
        private IList<Employee> _allAmployees;
        private string _selectedEmployeeName;

        /// <summary>
        /// Child window passed to ChildViewLoaded. CloseChildView and HideOrDisplayColumnConfig
        /// need it to be set first.
        /// </summary>
        protected ChildWindow _childView;

        private bool _isLoading;
        #endregion

        #region Properties
        /// <summary>
        /// Text shown after 数据来源： in the DataSet_ReportInfos data set; it is empty unless a
        /// subclass overrides it.
        /// </summary>
        public virtual string DataSources { get { return string.Empty; } }

        public bool Isalreadyloading
        {
            get { return false; }
            set
            {
                _isalreadyloading = value;
            }
        }

        /// <summary>
        /// True from the start of ActiveReportLoaded until the viewer raises LoadCompleted.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public bool IsSearched { get; set; }

    
        #region Report

        /// <summary>
        /// Main table for the DataSet_Table1 request. Raising its change notification also drives
        /// the reload handler registered in ReportViewLoaded.
        /// </summary>
        public object DataSourceFirst
        {
            get { return _dataSourceFirst; }
            set
            {
                _dataSourceFirst = value;
                NotifyOfPropertyChange(() => DataSourceFirst);
            }
        }

        /// <summary>
        /// Data returned for the DataSet4 request.
        /// </summary>
        public object DataSourceSecond
        {
            get { return _dataSourceSecond; }
            set
            {
                _dataSourceSecond = value;
                NotifyOfPropertyChange(() => DataSourceFirst);
            }
        }

        public object DataSourceThird { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// Period bounds, written into TimeSegments and into the PDF and Word export file names.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        // 报表名称
        public string ReportName { get; set; }

        /// <summary>
        /// Resolved from ClassFactory on every access rather than stored. Back, ModuleBack and the
        /// selection child views all reach the report container through it.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerReportManagerViewModel>(); }
        }
        #endregion

        #region Report Setting/Remove

        /// <summary>
        /// Reloads the local report records on every call and returns the first whose Entitle
        /// equals name. Returns null when none matches, for example when ReportName is unknown.
        /// </summary>
        private ReportRecord GetReportRecord(string name)
        {
            var reportRecords = ReportHelper.InitLocalReports();
            return reportRecords.FirstOrDefault(x => x.Entitle == name);
        }

        /// <summary>
        /// Each read reloads the record and overwrites _reportRecord, which also refreshes the
        /// cache later used by CommonCountDisplay and the exports. True only when a record exists
        /// and its IsCommon is set.
        /// </summary>
        public bool IsSetCommonUseVisible
        {
            get
            {
                _reportRecord = GetReportRecord(ReportName);
                return _reportRecord != null && _reportRecord.IsCommon;
            }
        }

        /// <summary>
        /// Reads CommonCount by reflection, looked up by name on the record's run-time type.
        /// Returns 0 when there is no record or the type has no such property; the property must
        /// hold an int, or the cast throws.
        /// </summary>
        public int CommonCountDisplay
        {
            get
            {
                _reportRecord = _reportRecord ?? GetReportRecord(ReportName);

                if (_reportRecord != null)
                {
                    var type = _reportRecord.GetType();
                    PropertyInfo property = type.GetProperty("CommonCount");
                    if (property != null)
                    {
                        return (int)property.GetValue(_reportRecord, null);
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Hidden for report names listed in ReportHelper.ReportCannotDeleted.
        /// </summary>
        public bool IsDeleteReportButtonVisible
        {
            get
            {
                return !ReportHelper.ReportCannotDeleted.Contains(ReportName);
            }
        }
        #endregion

        #region SQL Query
        /// <summary>The values of the parameters the conditions above write into the next statement.</summary>
        private readonly Dictionary<string, object> _queryParameters = new Dictionary<string, object>();

        /// <summary>
        /// Runs sql as a subquery, select * from (sql), against SQLite with the parameters
        /// collected since the last query, and returns the first table. The pending parameters are
        /// copied and cleared before the call, so each set goes with exactly one statement and is
        /// gone even if the query throws. An empty sql returns null and leaves the parameters
        /// pending for the next call.
        /// </summary>
        protected DataTable GetData(string sql)
        {
            if (sql.IsNotNullOrEmpty())
            {
                var parameters = new Dictionary<string, object>(_queryParameters);
                _queryParameters.Clear();
                DataSet ds = SqliteHelper.Query(string.Format("select * from ({0})", sql), parameters);

                // A result with no tables also yields null, so callers must handle null from every
                // path.
                if (ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        #endregion

        #endregion

        #region Method
        /// <summary>
        /// Stores the condition without reloading. OpenReport calls it only for a non-null
        /// condition, so passing null there keeps the earlier one.
        /// </summary>
        public void SetDefaultCondition(object prodInfo)
        {
            this.PassConditionInfo = prodInfo;
        }

        /// <summary>
        /// Logs the opening under the behavior key from GetValue, which throws for a null
        /// ReportName, then shows the screen. Before the first load, the display runs inside the
        /// shell's loading overlay: the work item activates this report in the container and shows
        /// it through UIThread.Invoke, then returns true, and HideWindow is passed along with it.
        /// After the first load, the screen is simply shown again.
        /// </summary>
        public void OpenReport(object conditionInfo = null)
        {
            BehaviorLogAttribute.WriteReportBehavior(GetValue(this.ReportName));

            if (conditionInfo != null)
            {
                SetDefaultCondition(conditionInfo);
            }

            if (Isfirstimeload == false)
            {
                ViewManager.ShowScreen(this);
            }
            else
            {
                ClassFactory.GetInstance<IShellViewModel>().Loading("系统正在努力加载报表...", () =>
                {
                    UIThread.Invoke(() =>
                    {
                        ClassFactory.GetInstance<IContainerReportManagerViewModel>().ActivateItem(this);
                        ViewManager.ShowScreen(this);
                    });

                    return true;
                }, HideWindow);
            }
        }

        /// <summary>
        /// On every activation, sets ReportCloudOrLocalContainer to false and re-raises
        /// IsShowSetCommonReportGuideKnown so its binding is evaluated again.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            ClassFactory.GetInstance<IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = false;
            NotifyOfPropertyChange("IsShowSetCommonReportGuideKnown");
        }

        // 当DataTable加载完毕
        protected virtual void InitTableDataCompleted()
        {
            // Runs once the table data is ready. It builds the chart and parsed text before
            // raising DataSourceFirst and installing the data-set handler.
            BuildChart();
            InitParseText();
            // Raising DataSourceFirst reaches the handler from ReportViewLoaded, which calls
            // ActiveReportLoaded to build and load a fresh page report.
            NotifyOfPropertyChange(() => DataSourceFirst);

            // Answers the report's data-set requests by name. A request for another data source or
            // data set leaves args.Data untouched.
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName == "DataSource1")
                {
                    if (args.DataSetName == "DataSet_Table1")
                    {
                        args.Data = DataSourceFirst;
                    }
                    else if (args.DataSetName == "DataSet4")
                    {
                        args.Data = DataSourceSecond;
                    }
                    else if (args.DataSetName == "DataSet_ReportInfos")
                    {
                        // DataSet_ReportInfos gets a single row holding the chart text, plus
                        // TimeSegments followed on a new line by 数据来源： and DataSources.
                        var list = new List<ActiiveRePortsReportInfo>();
                        var item = new ActiiveRePortsReportInfo();
                        item.ChartText = ChartText;
                        item.ReportText = TimeSegments + "\r\n数据来源：" + DataSources;
                        list.Add(item);
                        args.Data = list;
                    }
                    else if (args.DataSetName == "DataSet_Chart" &&
                        ArChartSource != null)
                    {
                        // DataSet_Chart is answered only when ArChartSource is set; otherwise the
                        // request gets no data.
                        args.Data = ArChartSource;
                    }
                    else if (args.DataSetName == "DataSet_ReportRecord")
                    {
                        // Uses the cached record or looks it up. The list holds a single null when
                        // no record matches ReportName.
                        var list = new List<ReportRecord>() { _reportRecord ?? GetReportRecord(ReportName) };
                        args.Data = list;
                    }
                    else if (args.DataSetName == "DataSet_ColVisConfig")
                    {
                        // VisibilityDictionary is created in OnInitialize through
                        // GetVisibilityConfig, so it is non-null here once the screen is
                        // initialised.
                        args.Data = VisibilityDictionary.ToList();
                    }
                }
            };
        }

        /// <summary>
        /// With needQuery false, InitTableData is skipped and the current sources are reused, so
        /// only the chart, text and document are rebuilt. InitReport takes that path; Report takes
        /// the querying one.
        /// </summary>
        protected virtual void GenerateReportContent(bool needQuery = true)
        {
            if (needQuery)
            {
                InitTableData();
            }
            InitTableDataCompleted();
        }

        /// <summary>
        /// After the base handling, connects the report viewer through ReportViewLoaded.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ReportViewLoaded();
        }

        /// <summary>
        /// Builds a new PageReport from ReportStream on each call, routes its LocateDataSource
        /// through Document_LocateDataSource and loads it into the viewer. IsLoading stays true
        /// until LoadCompleted fires. The viewer is cached and its sidebar toggled only when no
        /// viewer is cached yet, so later calls keep the sidebar state.
        /// </summary>
        protected virtual void ActiveReportLoaded()
        {
            var reportViewer = SelfView.FindVisualChild<Viewer>();

            if (this._reportViewer == null)
            {
                this._reportViewer = reportViewer;
                this._reportViewer.Sidebar.ToggleVisibility();
            }

            if (this._reportViewer != null)
            {
                IsLoading = true;
                this._currentPageReport = new PageReport(new StreamReader(ReportStream));
                this._currentPageReport.Document.LocateDataSource += Document_LocateDataSource;

                this._reportViewer.LoadDocument(this._currentPageReport.Document);
                this._reportViewer.LoadCompleted += _reportViewer_LoadCompleted;
            }
        }

        /// <summary>
        /// Ends the loading state started in ActiveReportLoaded.
        /// </summary>
        void _reportViewer_LoadCompleted(object sender, EventArgs e)
        {
            IsLoading = false;
        }

        /// <summary>
        /// Forwards document requests to LocateDataSource, whose handler InitTableDataCompleted
        /// installs. Requests made before that get no data.
        /// </summary>
        private void Document_LocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            if (this.LocateDataSource != null)
            {
                this.LocateDataSource(sender, args);
            }
        }

        /// <summary>
        /// Subscribes to DataSourceFirst changes, so each later InitTableDataCompleted reloads the
        /// report. If the view already holds a Viewer, it also loads once now. Without a Viewer
        /// nothing loads, now or later, because the captured reportViewer stays null inside the
        /// handler.
        /// </summary>
        protected virtual void ReportViewLoaded()
        {
            var reportViewer = SelfView.FindVisualChild<Viewer>();

            PropertyChanged += delegate(object src, PropertyChangedEventArgs args)
            {
                if (args.PropertyName == "DataSourceFirst" && reportViewer != null)
                {
                    ActiveReportLoaded();
                }
            };
            if (reportViewer != null)
            {
                ActiveReportLoaded();
            }
        }
        #endregion

        #region Action

        /// <summary>
        /// Sets the default period, display name, time-segment placeholder and stored column
        /// visibility before any query runs.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // 初始化时间
            var date = DateTime.Now;
            // The default period runs from the first day of the current month through today, both
            // at midnight.
            StartDate = new DateTime(date.Year, date.Month, 1);
            EndDate = date.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);

            // The cache is only filled when empty, so the title comes from whichever record was
            // cached first.
            _reportRecord = _reportRecord ?? GetReportRecord(ReportName);

            // DisplayName comes from the record's Cntitle; without a record it keeps its base
            // value.
            if (_reportRecord != null)
            {
              this.DisplayName = _reportRecord.Cntitle;
            }

            // Placeholder shown until InitReport or Report writes the chosen period.
            TimeSegments = "统计区间：" + "暂未选择";

            // Loads the saved column visibility now, so VisibilityDictionary exists before the
            // first data-set request.
            GetVisibilityConfig();
        }

        // 初始化仓库
        public List<string> StoreRoomNames
        {
            get { return _storeRoomNames; }
            set
            {
                _storeRoomNames = value;
                NotifyOfPropertyChange(() => StoreRoomNames);
            }
        }

        public string StoreRoomSelected
        {
            get { return _storeRoomNameSelected; }
            set
            {
                _storeRoomNameSelected = value;
                NotifyOfPropertyChange(() => StoreRoomSelected);
            }
        }

        /// <summary>
        /// Requests the store-room list and, in the SaftyInvoke callback, replaces StoreRoomNames,
        /// optionally puts 全部 first, and selects the first entry. For example, isAddOptionAll with
        /// rooms [A, B] gives [全部, A, B] with 全部 selected. An empty response leaves the selection
        /// null, or set to 全部 when that option is added.
        /// </summary>
        protected virtual void InitStoreRooms(bool isAddOptionAll = false)
        {
            this.QuabevoRequest(QuabevoStoreRoomInfoRequestInfo.GetList, x =>
            {
                x.SaftyInvoke<QuabevoStoreRoomInfoListResponse>(quabevoResponse =>
                {
                    StoreRoomNames = quabevoResponse.Infos.Select(p => p.StoreRoomName).ToList();

                    if (isAddOptionAll)
                    {
                        StoreRoomNames.Insert(0, StoreRoomOptionAll);
                    }
                    StoreRoomSelected = StoreRoomNames.FirstOrDefault();
                });
            });
        }

        /// <summary>
        /// Returns the selection as it is. Unlike departments and employees, 全部 is not mapped to an
        /// empty string here.
        /// </summary>
        protected string GetFilterStoreRooms()
        {
            return StoreRoomSelected;
        }


        // 部门名称
        public ObservableCollection<string> DepartmentNames
        {
            get { return _departmentNames; }
            set
            {
                _departmentNames = value;
                NotifyOfPropertyChange(() => DepartmentNames);
            }
        }

        /// <summary>
        /// Setting a department narrows EmployeeNames through DropDownEmployee, but leaves
        /// SelectedEmployeeName as it was.
        /// </summary>
        public string SelectedDepartmentName
        {
            get { return _selectedDepartmentName; }
            set
            {
                _selectedDepartmentName = value;
                NotifyOfPropertyChange(() => SelectedDepartmentName);
                DropDownEmployee();
            }
        }

        /// <summary>
        /// Loads department names, puts 全部 first and selects it. That selection runs
        /// DropDownEmployee, which returns early if employees have not arrived yet. If they have,
        /// no employee's Department equals 全部, so it falls back to the full list. Either order of
        /// arrival ends with all employees listed.
        /// </summary>
        protected virtual void InitDepartment()
        {
            this.QuabevoRequest(QuabevoDepartmentRequestInfo.GetList, x =>
            {
                x.SaftyInvoke<QuabevoDepartmentListResponse>(quabevoResponse =>
                {
                    DepartmentNames = (from d in quabevoResponse.Infos select d.DepartmentName).ToList().ToObservableCollection();
                    DepartmentNames.Insert(0, "全部");
                    NotifyOfPropertyChange(() => DepartmentNames);
                    SelectedDepartmentName = DepartmentNames.FirstOrDefault();
                });
            });
        }

        /// <summary>
        /// 全部 means no department filter and becomes an empty string; any other name is returned
        /// unchanged.
        /// </summary>
        protected string GetFilterDepartments()
        {
            if (SelectedDepartmentName == "全部")
            {
                return string.Empty;
            }

            return SelectedDepartmentName;
        }

        // 员工名
        public ObservableCollection<string> EmployeeNames
        {
            get { return _employeeNames; }
            set
            {
                _employeeNames = value;
                NotifyOfPropertyChange(() => EmployeeNames);
            }
        }

        public string SelectedEmployeeName
        {
            get { return _selectedEmployeeName; }
            set
            {
                _selectedEmployeeName = value;
                NotifyOfPropertyChange(() => SelectedEmployeeName);
            }
        }

        /// <summary>
        /// Keeps the full employee list for DropDownEmployee and shows all names, with 全部 first and
        /// selected, whatever department is chosen at that moment.
        /// </summary>
        protected virtual void InitEmployee()
        {
            this.QuabevoRequest(QuabevoEmployeeRequestInfo.GetList, x =>
            {
                x.SaftyInvoke<QuabevoEmployeeListResponse>(quabevoResponse =>
                {
                    _allAmployees = quabevoResponse.Infos;
                    EmployeeNames = (from d in _allAmployees select d.EmployeeName).ToList().ToObservableCollection();
                    EmployeeNames.Insert(0, "全部");
                    NotifyOfPropertyChange(() => EmployeeNames);
                    SelectedEmployeeName = EmployeeNames.FirstOrDefault();
                });
            });
        }

        /// <summary>
        /// Rebuilds EmployeeNames from the cached employees whose Department equals the selected
        /// department; when none match, every employee is listed instead. Either way 全部 is
        /// prepended. For example, employees [A:Sales, B:Ops] with Sales selected give [全部, A],
        /// while 全部 or an unknown department gives [全部, A, B].
        /// </summary>
        public virtual void DropDownEmployee()
        {
            if (_allAmployees == null)
            {
                return;
            }

            EmployeeNames = (from x in _allAmployees where x.Department == SelectedDepartmentName select x.EmployeeName).ToList().ToObservableCollection();

            if (EmployeeNames.Count == 0) // 如果联动查询为空，则重置
            {
                EmployeeNames = (from x in _allAmployees select x.EmployeeName).ToList().ToObservableCollection();
            }

            EmployeeNames.Insert(0, "全部");
            NotifyOfPropertyChange(() => EmployeeNames);
        }

        /// <summary>
        /// Works like GetFilterDepartments: 全部 becomes an empty string and other names pass
        /// through.
        /// </summary>
        protected string GetFilterEmployees()
        {
            if (SelectedEmployeeName == "全部")
            {
                return string.Empty;
            }

            return SelectedEmployeeName;
        }

        // 设为常用报表
        public virtual void SetCommonUse()
        {
            // Looks the record up afresh instead of using the cache. Nothing happens when
            // ReportName has no local record.
            _reportRecord = GetReportRecord(ReportName);

            if (_reportRecord != null)
            {
                // The callback run by ReportHelper.SetCommonUse increments the in-memory
                // CommonCount, refreshes both bindings, marks the set-common guide as known,
                // confirms to the user and has the home report list reload.
                ReportHelper.SetCommonUse(SelfView, _reportRecord, () =>
                {
                    SetReportCommonCount(_reportRecord, true);
                    NotifyOfPropertyChange(() => CommonCountDisplay);
                    NotifyOfPropertyChange(() => IsSetCommonUseVisible);
                    GuideKnown("SetCommonReportGuideKnown");
                    MessagePopUpPanel.Show("已成功设置。");
                    ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();
                });
            }
        }

        /// <summary>
        /// Mirror of SetCommonUse: it decrements CommonCount, never below zero, and refreshes the
        /// same bindings, but does not touch the guide.
        /// </summary>
        public virtual void UnsetCommonUse()
        {
            _reportRecord = GetReportRecord(ReportName);

            if (_reportRecord != null)
            {
                ReportHelper.UnsetCommonUse(SelfView, _reportRecord, () =>
                {
                    SetReportCommonCount(_reportRecord, false);
                    NotifyOfPropertyChange(() => CommonCountDisplay);
                    NotifyOfPropertyChange(() => IsSetCommonUseVisible);

                    MessagePopUpPanel.Show("已成功取消。");
                    ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();
                });
            }
        }

        /// <summary>
        /// Adjusts CommonCount by reflection on the record's run-time type. Adding increments it;
        /// removing decrements it but stops at zero, so 3 becomes 2 and 0 stays 0. A type without
        /// CommonCount is left as it is.
        /// </summary>
        private void SetReportCommonCount(ReportRecord record, bool isAdd)
        {
            var type = record.GetType();
            PropertyInfo property = type.GetProperty("CommonCount");
            if (property != null)
            {
                var usedCount = (int)property.GetValue(record, null);

                if (isAdd)
                {
                    usedCount++;
                }
                else
                {
                    if (usedCount > 0)
                    {
                        usedCount--;
                    }
                }

                property.SetValue(record, usedCount, null);
            }
        }

        /// <summary>
        /// Clears the view cache first, then lets ReportHelper delete the report, passing this
        /// type's assembly. Afterwards the home list reloads, Back returns to the home report
        /// filter and a message confirms. _reportRecord may still be null here if no record
        /// matches.
        /// </summary>
        public virtual void DeleteReport()
        {
            ViewManager.ClearCacheContainer();

            _reportRecord = _reportRecord ?? GetReportRecord(ReportName);

            ReportHelper.DeleteReport(SelfView, _reportRecord, this.GetType().Assembly, () =>
            {
                ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();
                Back();
                MessagePopUpPanel.Show("已成功卸载。");
            });
        }

        /// <summary>
        /// 主界面调用 关闭报表界面
        /// </summary>
        public virtual void Back()
        {
            // Clears cached views, then switches the report container's filter to HomeReport. The
            // page report and viewer stay loaded.
            ViewManager.ClearCacheContainer();

            ContainerViewModel.SaftyInvoke<IContainerReportManagerViewModel>(x =>
            {
                x.FilterSelectedItemChanged("HomeReport");
            });
        }

        //不是主界面 调用下层界面 关闭报表界面
        public virtual void ModuleBack()
        {
            // Returns to the previous model when the container has one. Otherwise it handles two
            // cases where another screen is the target, and only then closes this report, releases
            // its page report and viewer, and switches to the home report filter.
            var frontViewModel = ClassFactory.GetInstance<IContainerReportManagerViewModel>().GetPrevioseModel();
            if (frontViewModel != null)
            {
                // On this path the report is neither closed nor released.
                ViewManager.ShellViewModel.ShowScreenInMe(frontViewModel);
            }
            else
            {
                // 从明细单据跳到经营分析查看订单,back到明细界面
                if (ViewManager.TargetModel is IReportShopDetailViewModel)
                {
                    // Reopens the record's detail in Modify mode, so _reportRecord must be set at
                    // this point.
                    ReportHelper.ShowReportDetail(SelfView, _reportRecord.Entitle, DetailViewModelMode.Modify, _reportRecord);
                    return;
                }

                // 从库存监管跳到明细界面，back
                if (ViewManager.TargetModel is IReportShopListManagerViewModel)
                {
                    // A shop list target leaves this report open and loaded.
                    return;
                }

                this.TryClose();
                // Handlers are removed before disposal and both fields are set to null. The next
                // ActiveReportLoaded then finds and caches a viewer again, and the exports see no
                // report.
                this._currentPageReport.Document.LocateDataSource -= Document_LocateDataSource;
                this._currentPageReport.Document.Dispose();
                this._currentPageReport.Dispose();
                this._currentPageReport = null;

                this._reportViewer.LoadCompleted -= _reportViewer_LoadCompleted;
                this._reportViewer.Dispose();
                this._reportViewer = null;

                ContainerViewModel.SaftyInvoke<IContainerReportManagerViewModel>(x =>
                {
                    x.FilterSelectedItemChanged("HomeReport");
                });
            }
        }

        /// <summary>
        /// Makes a deep copy through an in-memory DataContractSerializer round trip, so T and
        /// everything it references must be serializable by that serializer. ProdNameHandler uses
        /// it to rename items without changing the caller's list.
        /// </summary>
        public T Clone<T>(T realObject)
        {
            using (Stream objectStream = new MemoryStream())
            {
                //利用 System.Runtime.Serialization序列化与反序列化完成引用对象的复制
                var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                serializer.WriteObject(objectStream, realObject);
                // The stream must be rewound before ReadObject, which would otherwise start
                // reading at the end of the written data.
                objectStream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(objectStream);
            }
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        protected virtual void LoadReportInfo(bool needQuery = true)
        {
            // On the first load, hides all report views, builds the content synchronously, clears
            // the loading flag, marks the first load done and hides the window. Later loads do the
            // same work inside the shell's loading overlay, and clear the flag and hide the window
            // in the second callback given to Loading.
            if (this.Isfirstimeload)
            {
                // Null selects the AllHide state while the content is rebuilt.
                HideReportViewByThreeState(null);

                GenerateReportContent(needQuery); 

                this.Isalreadyloading = false;

                this.Isfirstimeload = false;

                HideWindow();
            }
            else
            {
                ClassFactory.GetInstance<IShellViewModel>().Loading("系统正在努力加载报表...", () =>
                {
                    HideReportViewByThreeState(null);

                    GenerateReportContent(needQuery);
                    return true;
                }, () =>
                {
                    HideWindow();
                    Isalreadyloading = false;
                }, null);
            }
        }

        // 点击报表查询
        public virtual void InitReport()
        {
            //防止用户点击查询不查业务数据
            if (Isalreadyloading)
            {
                return;
            }

            this.Isalreadyloading = true;

            // Writes the chosen period as 统计区间：yyyy年MM月dd日-yyyy年MM月dd日 for the report info data
            // set. It then reloads without a query, so InitTableData does not run and the current
            // sources are redrawn.
            TimeSegments = string.Format("统计区间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"));
            LoadReportInfo(false);
            // Records this report type in the recently used log.
            ReportRecentlyLogHelper.WriteRecentlyLog(this.GetType());
        }

        /// <summary>
        /// Same as InitReport, except that LoadReportInfo runs with its default needQuery, so
        /// InitTableData queries fresh data before the redraw.
        /// </summary>
        public virtual void Report(bool needQuery = true)
        {
            //防止用户点击查询不查业务数据
            if (Isalreadyloading)
            {
                return;
            }

            this.Isalreadyloading = true;

            TimeSegments = string.Format("统计区间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"));
            LoadReportInfo();
            ReportRecentlyLogHelper.WriteRecentlyLog(this.GetType());
        }

        public virtual void ReportWithoutQuery()
        {
            Report();
        }
        #endregion

        #region Export

        /// <summary>
        /// Shows a save dialog that prompts before overwriting and restores the working directory.
        /// Returns the chosen file, or null when the user cancels, which makes every export stop
        /// without output.
        /// </summary>
        private FileInfo GetSavePath(string exportExcelDefaultName = "", string defaultExt = "", string filter = "")
        {
            var dialog = new SaveFileDialog
            {
                FileName = exportExcelDefaultName,
                OverwritePrompt = true,
                RestoreDirectory = true,
                DefaultExt = defaultExt,
                Filter = filter
            };

            if (dialog.ShowDialog() == true)
            {
                return new FileInfo(dialog.FileName);
            }

            return null;
        }

        /// <summary>
        /// Both template getters resolve ICustomOutPutService from ClassFactory on each call and
        /// pass the key straight through.
        /// </summary>
        public virtual PrintTemplateInfo GetCustomPrintTemplate(string str)
        {
            return ClassFactory.GetInstance<ICustomOutPutService>().GetCustomPrintTemplate(str);
        }

        public virtual PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string str)
        {
            return ClassFactory.GetInstance<ICustomOutPutService>().GetDBDefaultCustomPrintTemplate(str);
        }

        /// <summary>
        /// Renders the current page report to a single-sheet .xls at the chosen path; the default
        /// name is Evdevex_ plus a yyyyMMddHHmmss stamp. Nothing happens if the dialog is cancelled
        /// or no report is loaded.
        /// </summary>
        public virtual void ExportToXls()
        {
            var savePath = GetSavePath(string.Format("Evdevex_{0}.xls", DateTime.Now.ToString("yyyyMMddHHmmss")), ".xls", "Excel 工作簿|*.xls");

            if (savePath != null && _currentPageReport != null)
            {
                var xlsRenderSettings = new ExcelRenderingExtensionSettings
                {
                    FileFormat = FileFormat.Xls,
                    MultiSheet = false,
                };

                var xlsDevice = new ExcelRenderingExtension();
                try
                {
                    _currentPageReport.Document.Render(
                    xlsDevice,
                    new FileStreamProvider(savePath.Directory, savePath.Name),
                    xlsRenderSettings.GetSettings());

                    MessagePopUpPanel.Show("文件已经成功导出！");
                }
                catch (Exception ex)
                {
                    // An IOException shows the file-referenced warning. A ReportException triggers
                    // one retry into the directory from UrlHelper.GetReportToExcelTempPath under a
                    // fresh stamp, and a failure of that retry is swallowed. Other exception types
                    // end the export without a message.
                    if (ex is IOException)
                    {
                        MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                    }

                    // 导出失败直接存到桌面
                    if (ex is ReportException)
                    {
                        try
                        {
                            var newSavePath = new FileInfo(string.Format("{0}/Evdevex_{1}.xls", UrlHelper.GetReportToExcelTempPath(), DateTime.Now.ToString("yyyyMMddHHmmss")));
                            _currentPageReport.Document.Render(
                            xlsDevice,
                            new FileStreamProvider(newSavePath.Directory, newSavePath.Name),
                            xlsRenderSettings.GetSettings());

                            MessageDialogView.ShowDialog(SelfView, string.Format("恭喜，已成功导出！   \r\n\r\n您的保存路径可能存在问题，系统自动帮您保存到【电脑桌面】，文件名为：{0} 。", newSavePath.Name));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The default file name joins a fixed prefix, the record's Cntitle (or ReportName when
        /// there is no record) and the period as yyyyMMdd-yyyyMMdd. Only IOException is caught;
        /// other export errors propagate to the caller.
        /// </summary>
        public virtual void ExportToPdf()
        {
            _reportRecord = _reportRecord ?? GetReportRecord(ReportName);

            var date = string.Format("示例公司_{0}_{1}-{2}", _reportRecord != null ? _reportRecord.Cntitle : ReportName, StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
            var savePath = GetSavePath(date, ".pdf", "Pdf 文档|*.pdf");

            if (savePath != null && _currentPageReport != null)
            {
                var pdfRenderSettings = new PdfExport();

                try
                {
                    pdfRenderSettings.Export(_currentPageReport.Document, savePath.FullName);
                    MessagePopUpPanel.Show("文件已经成功导出！");
                }
                catch (IOException)
                {
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                }
            }
        }

        /// <summary>
        /// Renders the document once through the Word rendering extension, with MHT output, into an
        /// in-memory stream provider. RtfExport then writes the file chosen under the same name
        /// pattern as ExportToPdf. Only IOException is caught.
        /// </summary>
        public virtual void ExportToWord()
        {
            _reportRecord = _reportRecord ?? GetReportRecord(ReportName);

            var date = string.Format("示例公司_{0}_{1}-{2}", _reportRecord != null ? _reportRecord.Cntitle : ReportName, StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"));
            var savePath = GetSavePath(date, ".doc", "Word 文档|*.doc");

            if (savePath != null && _currentPageReport != null)
            {
                var rtfRenderSettings = new RtfExport();
                var render = new WordRenderingExtension();

                var dictionary = new Settings();
                dictionary.UseMhtOutput = true;

                try
                {
                    _currentPageReport.Document.Render(render, new MemoryStreamProvider(), dictionary);
                    rtfRenderSettings.Export(_currentPageReport.Document, savePath.FullName);

                    MessagePopUpPanel.Show("文件已经成功导出！");
                }
                catch (IOException)
                {
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                }
            }
        }
        #endregion

        #region new ChildView
        public bool IsReportViewHidden { get; private set; }

        public string IsReportViewHiddenString { get; private set; }

        /// <summary>
        /// Keeps the child window and re-raises IsReportViewHidden whenever the window's visibility
        /// changes.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
            _childView.IsVisibleChanged += delegate { 
                this.NotifyOfPropertyChange(() => IsReportViewHidden);
            };
        }

        /// <summary>
        /// Requires ChildViewLoaded to have run; otherwise _childView is null and this throws.
        /// </summary>
        public virtual void CloseChildView()
        {
            this._childView.WindowState = ChildViewState.Closed;
        }

        public void HideReportView(bool isHidden)
        {
            IsReportViewHidden = isHidden;
            NotifyOfPropertyChange(() => IsReportViewHidden);
        }

        /// <summary>
        /// Maps null to AllHide, false to ShowReport and true to HideReport, raising
        /// IsReportViewHiddenString each time. LoadReportInfo passes null while the content is
        /// rebuilt.
        /// </summary>
        public void HideReportViewByThreeState(bool? isHidden)
        {
            if (isHidden == null)
            {
                IsReportViewHiddenString = "AllHide";
                NotifyOfPropertyChange(() => IsReportViewHiddenString);
            }
            else
            {
                if (isHidden == false)
                {
                    IsReportViewHiddenString = "ShowReport";
                }
                else
                {
                    IsReportViewHiddenString = "HideReport";
                }
             
                NotifyOfPropertyChange(() => IsReportViewHiddenString);
            }
        }
        #endregion

        #region TryParse

        /// <summary>
        /// Converts src to T, which must be a Nullable type, through NullableConverter: DateTime
        /// values go through ConvertFrom and everything else through its string form. Any failure
        /// yields default(T), including a null src, whose ToString throws, and a non-nullable T.
        /// For example, T = int? gives 12 for "12" and null for "abc".
        /// </summary>
        protected T ConvertToNullable<T>(object src)
        {
            try
            {
                // NOTE: DateTime / DateTime? only works with ConvertFrom() (from locale format). 
                //       And DateTimeOffset  DateTimeOffset? only works with ConvertFromString() (from Iso 8601 format)

                if (src is DateTime || src is DateTime?)
                {
                    return (T)new NullableConverter(typeof(T)).ConvertFrom(src);
                }
                else
                {
                    return (T)new NullableConverter(typeof(T)).ConvertFromString(src.ToString());
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when src cannot be converted.
        /// </summary>
        protected DateTime? ConvertDateTimeToNullable(object src)
        {
            try
            {
                return (DateTime?)new NullableConverter(typeof(DateTime?)).ConvertFrom(src);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// A value that does not convert to a date is formatted as the current time, so null gives
        /// today's date in yyyy-MM-dd.
        /// </summary>
        protected string FormatDate(object dateTime, string format = "yyyy-MM-dd")
        {
            return FormatDate(ConvertDateTimeToNullable(dateTime) ?? DateTime.Now, format);
        }

        protected string FormatDate(DateTime dateTime, string format = "yyyy-MM-dd")
        {
            return dateTime.ToString(format);
        }

        /// <summary>
        /// The Format helpers delegate rounding to Round. FormatAveragePrice always uses three
        /// decimals.
        /// </summary>
        protected decimal FormatQuantity(decimal value)
        {
            return Round.Quantity(value);
        }

        protected decimal FormatMoney(decimal value)
        {
            return Round.Amount(value);
        }

        protected decimal FormatDecimal(decimal value, int decimals)
        {
            return Round.Decimal(value, decimals);
        }

        protected decimal FormatAveragePrice(decimal value)
        {
            return Round.Decimal(value, 3);
        }

        protected double FormatQuantity(double value)
        {
            return Round.Quantity(value);
        }

        /// <summary>
        /// The nullable overloads keep null as null and round only present values.
        /// </summary>
        protected double? FormatQuantity(double? value)
        {
            if (value.HasValue)
            {
                return Round.Quantity(value.Value);
            }
            return null;
        }

        protected double FormatMoney(double value)
        {
            return Round.Amount(value);
        }

        protected double? FormatMoney(double? value)
        {
            if (value.HasValue)
            {
                return Round.Amount(value.Value);
            }
            return null;
        }

        protected double FormatDouble(double value, int digits)
        {
            return Round.Double(value, digits);
        }

        /// <summary>
        /// Doubles every single quote for use inside a quoted SQL literal, so O'Neil becomes
        /// O''Neil. A null str throws.
        /// </summary>
        protected string DbEscape(string str)
        {
            return str.Replace("'", "''");
        }

        /// <summary>
        /// Replacing the dictionary raises SearchList. SetSearchValue changes entries in place and
        /// raises it explicitly.
        /// </summary>
        public Dictionary<string, string> SearchList
        {
            get { return _searchList; }
            set
            {
                this._searchList = value;
                this.NotifyOfPropertyChange(() => SearchList);
            }
        }

        /// <summary>
        /// Missing keys and null values both read as an empty string.
        /// </summary>
        public string GetSearchValue(string searchKey)
        {
            var empty = string.Empty;
            if (!this.SearchList.ContainsKey(searchKey))
            {
                return empty;
            }

            return this.SearchList[searchKey] ?? empty;
        }

        //页面查询自定义列名集合
        private ObservableCollection<CustomPropInfo> _customPropInfos;
        public ObservableCollection<CustomPropInfo> CustomPropInfos
        {
            get { return _customPropInfos; }
            set
            {
                this._customPropInfos = value;
                this.NotifyOfPropertyChange(() => CustomPropInfos);
            }
        }

        /// <summary>
        /// When the selected custom-property key exists, sets SelectedPropIndex to its position in
        /// the enumeration order of CustomPropNames and clears the entered value. For example, keys
        /// [property_value1, property_value3] with property_value3 selected give index 1. Unknown
        /// keys change nothing. CustomPropNames must already be loaded.
        /// </summary>
        public virtual void SelectCustomProp()
        {
            if (!this.CustomPropNames.ContainsKey(this.GetSearchValue(FilterCustomPropName)))
            {
                return;
            }
            var selectedIndex = this.CustomPropNames.TakeWhile(prop => prop.Key != this.GetSearchValue(FilterCustomPropName)).Count();
            this.SelectedPropIndex = selectedIndex;
            this.NotifyOfPropertyChange(() => this.SearchList);
            this.SetSearchValue(FilterCustomPropValue, null);
        }

        /// <summary>
        /// True only when the loaded list has no entry with a property name. While nothing is
        /// loaded, it is false.
        /// </summary>
        public bool HaveNoCustomProp
        {
            get
            {
                if (CustomPropInfos != null)
                {
                    return !CustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
                }
                else
                {
                    return false;

                }
            }
        }

        /// <summary>
        /// Position of the selected custom property. SelectCustomProp derives it from dictionary
        /// order, while SetSelectedPropIndex derives it from the number in the mapping name.
        /// </summary>
        private int _selectedPropIndex = 0;
        public Dictionary<string, string> CustomPropNames
        {
            get { return _customPropNames; }
            set
            {
                this._customPropNames = value;
                this.NotifyOfPropertyChange(() => CustomPropNames);
            }
        }

        private Dictionary<string, string> _customPropNames;

        public int SelectedPropIndex
        {
            get { return this._selectedPropIndex; }
            set
            {
                this._selectedPropIndex = value;
                this.NotifyOfPropertyChange(() => SelectedPropIndex);
            }
        }
        /// <summary>
        /// Keeps only entries with a property name and maps MappingName to PropName; a repeated
        /// MappingName makes ToDictionary throw. When any entries remain, the first key becomes the
        /// selected filter and its index is derived from that name. CustomPropInfos must be set
        /// first.
        /// </summary>
        protected void InitCustomPropNamesInner()
        {
            CustomPropNames = CustomPropInfos.Where(x => x.PropName.IsNotNullOrEmpty()).ToDictionary<CustomPropInfo, string, string>(x => x.MappingName, y => y.PropName);
            this.NotifyOfPropertyChange(() => HaveNoCustomProp);
            if (this.CustomPropNames.Any())
            {
                SetSearchValue(FilterCustomPropName, CustomPropNames.FirstOrDefault().Key);

                this.SetSelectedPropIndex();
            }
        }

        protected void SetSelectedPropIndex()
        {
            if (!this.CustomPropNames.Any())
            {
                return;
            }
            var selected = GetSearchValue(FilterCustomPropName);
            // The index comes from the numeric suffix, not the dictionary position, so
            // property_value3 gives 2. A key without a numeric suffix makes int.Parse throw.
            SelectedPropIndex = int.Parse(selected.Replace(CustomMappingNamePrxfix, string.Empty)) - 1;
        }

        public void SetSearchValue(string searchKey, string searchValue)
        {
            this.SearchList[searchKey] = searchValue;
            this.NotifyOfPropertyChange(() => SearchList);
        }

        /// <summary>
        /// Module code for the custom-property request: the purchase order code unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual string GetCustomPropModuleType
        {
            get { return CustomPropModuleType.PurchasesOrder; }
        }

        /// <summary>
        /// Reloads the module's custom properties synchronously, which resets the selection to the
        /// first key. It then writes back the earlier name and value and recomputes the index,
        /// provided the earlier name was non-empty and the currently selected key exists in
        /// CustomPropNames.
        /// </summary>
        public void InitCustomPropNames()
        {
            var name = this.GetSearchValue(FilterCustomPropName);
            var value = this.GetSearchValue(FilterCustomPropValue);

            // Synchronous service call. Its Infos list must be non-null, because the
            // ObservableCollection constructor rejects null.
            var infos = QuabevoCustomerPropRequestInfo.GetList(GetCustomPropModuleType);

            CustomPropInfos = new ObservableCollection<CustomPropInfo>(infos.Infos);

            this.InitCustomPropNamesInner();

            if (name.IsNullOrEmpty())
                return;
            if (this.CustomPropNames.ContainsKey(this.GetSearchValue(FilterCustomPropName)))
            {
                this.SetSearchValue(FilterCustomPropName, name);
                this.SetSearchValue(FilterCustomPropValue, value);
                this.SetSelectedPropIndex();
            }
        }
        #endregion


        public ICollectionView SearchProjectTipCollectionView { get; set; }

        /// <summary>
        /// Requests the projects through QuabevoRequestIgnoreLoadingAndException and wraps their
        /// names as QuabevoSearchTipResponse tips.
        /// </summary>
        protected virtual void InitProjects()
        {
            this.QuabevoRequestIgnoreLoadingAndException(QuabevoProjectRequestInfo.GetList, x =>
            {
                x.SaftyInvoke<QuabevoProjectListResponse>(quabevoResponse =>
                {
                    List<QuabevoSearchTipResponse> list = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info.ProjectName }).ToList();

                    // A new default view replaces the old one, and the auto-property has no
                    // notification of its own, so the change is raised by hand.
                    SearchProjectTipCollectionView = CollectionViewSource.GetDefaultView(list);
                    NotifyOfPropertyChange(() => SearchProjectTipCollectionView);
                });
            });
        }

        /// <summary>
        /// Reads the ProjectName search entry: a null dictionary, a missing key or 全部 gives an
        /// empty string, and a null value is returned as null.
        /// </summary>
        protected string GetFilterProjects()
        {
            if (SearchList == null || !SearchList.ContainsKey("ProjectName") || SearchList["ProjectName"] == "全部")
            {
                return string.Empty;
            }
            return SearchList["ProjectName"];
        }

    
        #region The behavior of the log
        /// <summary>
        /// 记录报表行为
        /// 经营分析
        /// 供应商采购和供应商发货
        /// 供应商采购和供应商退货
        /// 供应商采购和供应商不及时
        /// </summary>
        private Dictionary<string, string> _logDic;

        /// <summary>
        /// Maps report names to the keys written by the behavior log. GetValue fills it once, on
        /// first use.
        /// </summary>
        private void InitLogDic()
        {
            _logDic = new Dictionary<string, string>();

            _logDic["SupplyProdAggregate"] = "Report_Supplier_Delivery_Summary";
            _logDic["SupplyProdDetail"] = "Report_Supplier_Delivery_Detail";
            _logDic["PurchaseProdAggregate"] = "Report_Prod_Purchase_Summary";
            _logDic["PurchaseProdDetail"] = "Report_Prod_Purchase_Detail";
            _logDic["SupplierPurchaseOrderAggregate"] = "Report_Supplier_Order_Summary";
            _logDic["ProductPurchaseOrderAggregate"] = "Report_Prod_Order_Summary";
            _logDic["ProductPurchaseOrderDetail"] = "Report_Prod_Order_Detail";
            _logDic["SupplyProdJournalAccount"] = "Report_Supplier_Delivery_WaterSchedule";
            _logDic["PurchaseProdJournalAccount"] = "Report_Prod_Purchase_WaterSchedule";
            _logDic["SupplierOTDContrastTable"] = "Report_Supplier_OnTime_Delivery_Rate_Comparison";

            _logDic["SupplierReturnedDetail"] =  "Report_Supplier_Return_Summary";
            _logDic["ProductReturnedDetail"] =  "Report_Prod_Return_Detail";
            _logDic["SupplierReturnRateContrastTable"] =  "Report_Supplier_Return_Rate_Comparison";
            _logDic["SupplierOrderJournalAccount"] =  "Report_Supplier_Order_WaterSchedule";
            _logDic["ProductOrderJournalAccount"] = "Report_Prod_Order_WaterSchedule";

            _logDic["RequisitionDepartmentDetail"] = "Report_Department_Requisition_Detail";
            _logDic["RequisitionProdAggregate"] = "Report_Prod_Requisition_Summary";
            _logDic["RequisitionProdDetail"] = "Report_Prod_Requisition_Detail";
            _logDic["WarehouseProdAggregate"] = "Report_Prod_Warehouse_Summary";
            _logDic["WarehouseProdDetail"] = "Report_Prod_Warehouse_Detail";
            _logDic["WarehouseProdJournalAccount"] = "Report_Prod_Warehouse_WaterSchedule";

            _logDic["PaymentrecordAggregate"] = "Report_Supplier_PaymentRecord_Summary";
            _logDic["SupplierPaymentRecordJournalAccount"] = "Report_Supplier_PaymentRecord_WaterSchedule";

            _logDic["ProjectAggregate"] = "Report_Project_Summary";
            _logDic["ProjectProdDetail"] = "Report_Prod_Project_Detail";

        }

        /// <summary>
        /// Returns the log key for a report name, or the name itself when it is not mapped. A null
        /// key makes ContainsKey throw.
        /// </summary>
        private string GetValue(string key)
        {
            if (_logDic == null)
            {
                InitLogDic();
            }

            if (_logDic.ContainsKey(key))
            {
                return _logDic[key];
            }

            return key;
        }
        #endregion

    
        /// <summary>
        /// Chart caption passed to the report in the DataSet_ReportInfos row.
        /// </summary>
        public string ChartText { get; set; }

        /// <summary>
        /// 纯粹的显示在下方，而不是不参与报表打印的标识 例如：统计区间如下
        /// </summary>
        public virtual string TimeSegments { get; set; }

        /// <summary>
        /// Chart rows for DataSet_Chart; while null, the report gets no chart data.
        /// </summary>
        public List<ActiiveRePortsChartDataInfo> ArChartSource { get; set; }

        #region 格式化产品和型号
        /// <summary>
        /// Makes repeated product names distinguishable. Distinct (ProdNo, ProdName, DescItem,
        /// Unit) combinations are grouped by name. If any name occurs in more than one combination,
        /// a cloned list is returned in which those items get the name plus DescItem, or plus
        /// DescItem and Unit when the description alone is shared. For example, Bolt with (M6, pcs)
        /// and (M8, pcs) becomes Bolt/M6 and Bolt/M8, while (M6, pcs) and (M6, box) become
        /// Bolt/M6/pcs and Bolt/M6/box. Without repeats, the original list is returned.
        /// </summary>
        public IList<T> ProdNameHandler<T>(IList<T> list) where T : ProdReportInfo
        {
            var tempLIst = (from c in list select new { c.ProdNo, c.ProdName, c.DescItem, c.Unit }).Distinct().ToList();

            //产品名称 如果重复标识
            var prodNames =
                tempLIst.GroupBy(c => c.ProdName).Where(g => g.Count() > 1);

            if (prodNames.Any())
            {
                var toList = Clone(list.ToList());
                foreach (var item in toList)
                {
                    var tempinfo = prodNames.FirstOrDefault(x => x.Key == item.ProdName);

                    if (tempinfo != null)
                    {
                        if (tempinfo.Count(c => c.ProdName == item.ProdName && c.DescItem == item.DescItem) == 1)
                            item.ProdName = MargeProAllName(item.ProdName, item.DescItem, string.Empty);
                        else
                            item.ProdName = MargeProAllName(item.ProdName, item.DescItem, item.Unit);
                    }
                }

                return toList;
            }
            return list;
        }

        /// <summary>
        /// Joins the parts with slashes, collapses the double slash left by an empty middle part
        /// and trims slashes at both ends. So Bolt, M6 and an empty unit give Bolt/M6; Bolt, an
        /// empty DescItem and pcs give Bolt/pcs; and Bolt alone gives Bolt.
        /// </summary>
        public string MargeProAllName(string proName, string descItem, string unit)
        {
            return string.Format("{0}/{1}/{2}", proName, descItem, unit).Replace("//", "/").Trim(new char[] { '/' });
        }

        /// <summary>
        /// Returns 分别 when more than one object is given, otherwise an empty string.
        /// </summary>
        public string GetMoreAdd<T>(IEnumerable<T> objects)
        {
            if (objects.Count() > 1)
            {
                return "分别";
            }
            return string.Empty;
        }

        /// <summary>
        /// Wraps each string in Chinese quotation marks and joins them with 、, so [A, B] gives
        /// “A”、“B”.
        /// </summary>
        public string MargeStrBySign(IEnumerable<string> strs)
        {
            return string.Join("、", strs.Select(x => string.Format("“{0}”", x)));
        }

        public string MargeStrBySign(string strs)
        {
            return string.Format("“{0}”", strs);
        }
        #endregion

        private ObservableCollection<ReportVisibilityConfig> _visibilityDictionary;

        /// <summary>
        /// Column visibility entries for this report. InitialBaseVisibilityDictionary rebuilds them
        /// and GetVisibilityConfig then overlays the saved values.
        /// </summary>
        public ObservableCollection<ReportVisibilityConfig> VisibilityDictionary
        {
            get { return _visibilityDictionary; }
            set
            {
                this._visibilityDictionary = value;
                this.NotifyOfPropertyChange(() => VisibilityDictionary);
            }
        }

        /// <summary>
        /// The base list is empty, so without an override no column is configurable.
        /// GetVisibilityConfig and ResetVisibilityConfig start from whatever this builds.
        /// </summary>
        protected virtual void InitialBaseVisibilityDictionary()
        {
            VisibilityDictionary = new ObservableCollection<ReportVisibilityConfig>();
        }

        /// <summary>
        /// Starts from the defaults and overwrites the Value of each entry whose key, prefixed with
        /// ReportName and +, is stored in the file. Stored keys for other reports or unknown
        /// columns are ignored, and an unreadable file keeps the defaults. For example, ReportName
        /// R1 with a stored R1+Amount = false sets the Amount entry to false.
        /// </summary>
        public void GetVisibilityConfig()
        {
            InitialBaseVisibilityDictionary();

            var colVisConfigDictionary = ReportColumnHelper.GetColVisibilityDictionary();
            if (colVisConfigDictionary == null)
            {
                return;
            }

            foreach (var colVisConfig in colVisConfigDictionary)
            {
                var key = colVisConfig.Key;//“reportname+keyname”
                var isHidden = colVisConfig.Value;

                var matchItem =
                            _visibilityDictionary.FirstOrDefault(
                                x => key == this.ReportName + "+" + x.Key);

                if (matchItem != null)
                    matchItem.Value = isHidden;
            }
        }

        /// <summary>
        /// Reloads the report with a query first, then stores this report's entries and toggles the
        /// column menu. A duplicate key makes ToDictionary throw, and write errors from
        /// ReportColumnHelper reach the caller.
        /// </summary>
        public void SaveVisibilityConfig()
        {
            this.Report();

            var dictionary = VisibilityDictionary.ToDictionary(reportVisibilityConfig => reportVisibilityConfig.Key,
                reportVisibilityConfig => reportVisibilityConfig.Value);
            ReportColumnHelper.SaveVisilibityConfig(dictionary, ReportName);

            HideOrDisplayColumnConfig();
        }

        /// <summary>
        /// Rebuilds the defaults and saves them, overwriting this report's stored values for the
        /// current keys. Stored keys absent from the defaults stay in the file.
        /// </summary>
        public void ResetVisibilityConfig()
        {
            InitialBaseVisibilityDictionary();
            SaveVisibilityConfig();
        }

        /// <summary>
        /// Finds ColumnConfigMenuGrid under the child window's parent, then animates it hidden when
        /// it is visible and shown otherwise. Nothing happens if the grid is not found. _childView
        /// must be set, or the Parent access throws.
        /// </summary>
        public void HideOrDisplayColumnConfig()
        {
            var displayContentControl = (_childView as FrameworkElement).Parent;

            var grid = CommonVisualTreeHelper.GetVisualChildByName(displayContentControl, "ColumnConfigMenuGrid") as Grid;

            if (grid == null)
            {
                return;
            }

            var hideStoryboard = GetHideStoryboard(grid);
            var displayStoryboard = GetDisplayStoryboard(grid);

            if (grid.Visibility == Visibility.Visible)
            {
                if (hideStoryboard != null)
                {
                    hideStoryboard.Begin();
                }
            }
            else
            {
                if (displayStoryboard != null)
                {
                    displayStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// Over half a second, fades the control from opacity 1 to 0 and slides it 160 units to the
        /// right, collapsing it at the end. The slide path needs a RenderTransform that is a
        /// TransformGroup with a TranslateTransform at index 3.
        /// </summary>
        private Storyboard GetHideStoryboard(FrameworkElement control)
        {
            //隐藏
            Storyboard storyBoard = new Storyboard();
            ObjectAnimationUsingKeyFrames oa = new ObjectAnimationUsingKeyFrames();
            oa.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Collapsed, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            storyBoard.Children.Add(oa);
            Storyboard.SetTarget(oa, control);
            Storyboard.SetTargetProperty(oa, new PropertyPath("(UIElement.Visibility)"));
            //透明度1~0动画
            DoubleAnimationUsingKeyFrames opacityKeyFrames = new DoubleAnimationUsingKeyFrames();
            opacityKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            opacityKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            storyBoard.Children.Add(opacityKeyFrames);
            Storyboard.SetTarget(opacityKeyFrames, control);
            Storyboard.SetTargetProperty(opacityKeyFrames, new PropertyPath("(UIElement.Opacity)"));
            //动画
            DoubleAnimationUsingKeyFrames translationKeyFrames = new DoubleAnimationUsingKeyFrames();
            translationKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            translationKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(160, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            storyBoard.Children.Add(translationKeyFrames);
            Storyboard.SetTarget(translationKeyFrames, control);
            Storyboard.SetTargetProperty(translationKeyFrames, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));

            return storyBoard;
        }

        /// <summary>
        /// Reverse of the hide storyboard: the control becomes visible at once, then fades in and
        /// slides from 160 back to 0 over half a second. It has the same transform requirement.
        /// </summary>
        private Storyboard GetDisplayStoryboard(FrameworkElement control)
        {
            //显式
            Storyboard storyBoard = new Storyboard();
            ObjectAnimationUsingKeyFrames oa = new ObjectAnimationUsingKeyFrames();
            oa.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Visible, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            storyBoard.Children.Add(oa);
            Storyboard.SetTarget(oa, control);
            Storyboard.SetTargetProperty(oa, new PropertyPath("(UIElement.Visibility)"));
            //透明度0~1动画
            DoubleAnimationUsingKeyFrames opacityKeyFrames = new DoubleAnimationUsingKeyFrames();
            opacityKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            opacityKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            storyBoard.Children.Add(opacityKeyFrames);
            Storyboard.SetTarget(opacityKeyFrames, control);
            Storyboard.SetTargetProperty(opacityKeyFrames, new PropertyPath("(UIElement.Opacity)"));
            //动画
            DoubleAnimationUsingKeyFrames translationKeyFrames = new DoubleAnimationUsingKeyFrames();
            translationKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(160, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            translationKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            storyBoard.Children.Add(translationKeyFrames);
            Storyboard.SetTarget(translationKeyFrames, control);
            Storyboard.SetTargetProperty(translationKeyFrames, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));

            return storyBoard;
        }

        #region 多选客户
        /// <summary>
        /// Customers chosen in the multi-selection child view; the list manager callbacks set up in
        /// OpenMultiSelectionCustomerChildView keep it in sync.
        /// </summary>
        private readonly ObservableCollection<CustomerInfo> _selectedCustomers = new ObservableCollection<CustomerInfo>();
        public ObservableCollection<CustomerInfo> SelectedCustomers
        {
            get { return _selectedCustomers; }
        }

        /// <summary>
        /// Numbers of the selected customers, skipping blank ones; recomputed on every read.
        /// </summary>
        private List<string> SelectedCustomerNos
        {
            get
            {
                return
                    SelectedCustomers.Where(c => !string.IsNullOrWhiteSpace(c.CustomerNo)).Select(c => c.CustomerNo).ToList();
            }
        }

        /// <summary>
        /// Connects the customer multi-selection list to SelectedCustomers and opens it in the
        /// container's selection area. Each delivered page re-ticks customers already chosen,
        /// matched by number. Single toggles add an item or remove it through RemoveByCode.
        /// Select-all replaces the whole collection, while unselect-all removes only the given
        /// customers, matched by number.
        /// </summary>
        public void OpenMultiSelectionCustomerChildView()
        {
            var customerMultiListManagerViewModel = ClassFactory.GetInstance<ICustomerMultiSelectionListManagerViewModel>();

            customerMultiListManagerViewModel.PageChanged = (infos =>
            {
                foreach (var info in infos)
                {
                    // Compares against the numbers current when each page arrives, since
                    // SelectedCustomerNos is recomputed on every read.
                    if (SelectedCustomerNos.Any(x => (x == info.CustomerNo)))
                    {
                        info.IsSelected = true;
                    }
                }
            });

            customerMultiListManagerViewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                if (billInfo.IsSelected)
                {
                    SelectedCustomers.Add(billInfo);
                }
                else
                {
                    SelectedCustomers.RemoveByCode(billInfo);
                }
            };

            customerMultiListManagerViewModel.AllSelectedAction = ((infos, isAdd) =>
            {
                if (infos == null)
                    return;

                if (isAdd)
                {
                    SelectedCustomers.Clear();
                    foreach (var info in infos)
                    {
                        SelectedCustomers.Add(info);
                    }
                }
                else
                {
                    var selectedNos = infos.Select(x => x.CustomerNo).ToList();
                    var selectedTwos = SelectedCustomers.Where(x => selectedNos.Contains(x.CustomerNo)).ToList();
                    foreach (var selectedTwo in selectedTwos)
                    {
                        SelectedCustomers.RemoveByCode(selectedTwo);
                    }
                }
            });

            // Initial tick states come from the current numbers before the view is activated.
            customerMultiListManagerViewModel.InitDefaultSelectStates(SelectedCustomerNos);
            ContainerViewModel.ActivateItem2(customerMultiListManagerViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }


        public void RemoveCustomer(CustomerInfo info)
        {
            SelectedCustomers.Remove(info);
        }

        /// <summary>
        /// Joins the selected customers' names, each with single quotes doubled, into a comma list
        /// without a trailing comma, so A and O'B give A,O''B. Returns an empty string when none
        /// are selected.
        /// </summary>
        protected string GetFilterCustomers()
        {
            if (SelectedCustomers == null || SelectedCustomers.Count <= 0)
            {
                return string.Empty;
            }

            var nos = string.Empty;
            nos = SelectedCustomers.Aggregate(nos, (current, info) => current + info.CustomerName.Replace("'","''") + ",");
            if (nos.IsNotNullOrEmpty())
            {
                nos = nos.Substring(0, nos.Length - 1);
            }
            return nos;
        }

        protected string GetCustomerConditionOfNameEmptyToAll()
        {
            return string.Empty;
        }
        #endregion

        #region 多选供应商
        /// <summary>
        /// Suppliers chosen in the supplier multi-selection child view.
        /// </summary>
        private readonly ObservableCollection<SupplierInfo> _selectedSuppliers = new ObservableCollection<SupplierInfo>();
        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
        }

        private List<string> SelectedSupplierNos
        {
            get
            {
                return
                    SelectedSuppliers.Where(c => !string.IsNullOrWhiteSpace(c.SupplierNo)).Select(c => c.SupplierNo).ToList();
            }
        }

        /// <summary>
        /// Same wiring as the customer view, except that unselect-all matches the suppliers to
        /// remove by SupplierName rather than by number.
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var multiListManagerViewModel = ClassFactory.GetInstance<ISupplierMultiSelectionListManagerViewModel>();

            multiListManagerViewModel.PageChanged = (infos =>
            {
                foreach (var info in infos)
                {
                    if (SelectedSupplierNos.Any(x => (x == info.SupplierNo)))
                    {
                        info.IsSelected = true;
                    }
                }
            });

            multiListManagerViewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                if (billInfo.IsSelected)
                {
                    SelectedSuppliers.Add(billInfo);
                }
                else
                {
                    SelectedSuppliers.RemoveByCode(billInfo);
                }
            };

            multiListManagerViewModel.AllSelectedAction = ((infos, isAdd) =>
            {
                if (infos == null)
                    return;

                if (isAdd)
                {
                    SelectedSuppliers.Clear();
                    foreach (var info in infos)
                    {
                        SelectedSuppliers.Add(info);
                    }
                }
                else
                {
                    var selectedNos = infos.Select(x => x.SupplierName).ToList();
                    var selectedTwos = SelectedSuppliers.Where(x => selectedNos.Contains(x.SupplierName)).ToList();
                    foreach (var selectedTwo in selectedTwos)
                    {
                        SelectedSuppliers.RemoveByCode(selectedTwo);
                    }
                }
            });

            multiListManagerViewModel.InitDefaultSelectStates(SelectedSupplierNos);
            ContainerViewModel.ActivateItem2(multiListManagerViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        public void RemoveSupplier(SupplierInfo info)
        {
            SelectedSuppliers.Remove(info);
        }

        /// <summary>
        /// Joins the selected suppliers' SupplierName values with commas, keeping single quotes as
        /// they are, so A and B give A,B. Returns an empty string when none are selected.
        /// </summary>
        protected string GetFilterSupplierNos()
        {
            if (SelectedSuppliers == null || SelectedSuppliers.Count <= 0)
            {
                return string.Empty;
            }

            var result = SelectedSuppliers.Aggregate(string.Empty, (current, info) => current + info.SupplierName + ",");
            if (result.IsNotNullOrEmpty())
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// The parameters of an SQL "in (...)" list of the selected suppliers' names (@SupplierName0, @SupplierName1, ...),
        /// whose values the next GetData passes with its statement; empty when none is selected.
        /// </summary>
        protected string GetSupplierConditionOfName()
        {
            var names = new List<string>();
            foreach (var info in SelectedSuppliers)
            {
                // The running count numbers the parameters: suppliers A and B give @SupplierName0
                // = A and @SupplierName1 = B, and the method returns
                // @SupplierName0,@SupplierName1.
                var name = "@SupplierName" + names.Count;
                _queryParameters[name] = info.SupplierName;
                names.Add(name);
            }

            return string.Join(",", names);
        }

        /// <summary>
        /// Builds a comma list of quoted SQL literals with single quotes doubled, so A and O'B give
        /// 'A','O''B'. Returns an empty string when no supplier is selected.
        /// </summary>
        protected string GetSupplierConditionOfNameEmptyToAll()
        {
            var suppliers = SelectedSuppliers;
            var result = string.Empty;
            result = suppliers.Aggregate(result, (current, info) => current + ("'" + info.SupplierName.Replace("'", "''") + "',"));

            if (result.IsNotNullOrEmpty())
            {
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }
        #endregion
    }
}
