using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// Base of the downloadable report screens (Quabevo.Module.Report.{Entitle}): the date range, the
    /// query through GetData and the ActiveReports viewer, which takes its data sets through
    /// LocateDataSource.
    /// </summary>
    public abstract class BaseActiveReportViewModel : CommonBaseReportViewModel, IChartReportViewModel
    {
        private bool _isLoadingReport;
        private object _dataSourceFirst;
        private DependencyObject _view;
        private PageReport _currentPageReport;
        private Viewer _reportViewer;

        protected IReportRepository _repository;

        protected BaseActiveReportViewModel()
        {
            // Every new result set reloads the viewer, once the view has been loaded.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "DataSourceFirst" && _view != null)
                {
                    UIThread.Invoke(ActiveReportLoaded);
                }
            };
        }

        /// <summary>
        /// Object the report was opened for (a product or a supplier); InitSearchCondition turns it
        /// into the filter once and clears it.
        /// </summary>
        public object PassConditionInfo;

        public string ReportName { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public object DataSourceFirst
        {
            get { return _dataSourceFirst; }
            set
            {
                _dataSourceFirst = value;
                NotifyOfPropertyChange(() => DataSourceFirst);
            }
        }

        public string ChartText { get; set; }

        /// <summary>
        /// The period line shown under the report, e.g. "统计区间：2024年03月01日-2024年03月31日".
        /// </summary>
        public virtual string TimeSegments { get; set; }

        public List<ActiiveRePortsChartDataInfo> ArChartSource { get; set; }

        public bool IsReportViewHidden { get; private set; }

        public string IsReportViewHiddenString { get; private set; }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerReportManagerViewModel>(); }
        }

        /// <summary>
        /// Runs the statement on the client's database; the result is the first table, or null for
        /// an empty statement.
        /// </summary>
        protected DataTable GetData(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return null;
            }
            var ds = SqliteHelper.Query(string.Format("select * from ({0})", sql));
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        public void SetDefaultCondition(object prodInfo)
        {
            PassConditionInfo = prodInfo;
        }

        public void OpenReport(object prodInfo = null)
        {
            if (prodInfo != null)
            {
                SetDefaultCondition(prodInfo);
            }
            ViewManager.ShowScreen(this);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var now = DateTime.Now;
            StartDate = new DateTime(now.Year, now.Month, 1);
            EndDate = now.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);
            TimeSegments = "统计区间：暂未选择";
        }

        /// <summary>
        /// 查询报表
        /// </summary>
        public virtual void Report(bool needQuery = true)
        {
            // A query already running is not started again.
            if (_isLoadingReport)
            {
                return;
            }
            _isLoadingReport = true;
            TimeSegments = string.Format("统计区间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"));
            HideReportViewByThreeState(null);
            ViewManager.ShowLoading("系统正在努力加载报表...", () =>
            {
                if (needQuery)
                {
                    InitTableData();
                }
                return true;
            }, () =>
            {
                InitTableDataCompleted();
                HideWindow();
                _isLoadingReport = false;
            }, ex =>
            {
                _isLoadingReport = false;
                ReportHelper.SendReportError(ex);
            });
            ReportRecentlyLogHelper.WriteRecentlyLog(GetType());
        }

        /// <summary>
        /// After a query: chart, summary text, then the viewer reloads with the new data.
        /// </summary>
        protected virtual void InitTableDataCompleted()
        {
            BuildChart();
            InitParseText();
            LocateDataSource = OnLocateDataSource;
            NotifyOfPropertyChange(() => DataSourceFirst);
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            if (args.DataSourceName != "DataSource1")
            {
                return;
            }
            switch (args.DataSetName)
            {
                case "DataSet_Table1":
                    args.Data = DataSourceFirst;
                    break;
                case "DataSet_ReportInfos":
                    args.Data = new List<ActiiveRePortsReportInfo> { new ActiiveRePortsReportInfo { ChartText = ChartText, ReportText = TimeSegments } };
                    break;
                case "DataSet_Chart":
                    args.Data = ArChartSource;
                    break;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            _view = view as DependencyObject;
            ActiveReportLoaded();
        }

        /// <summary>
        /// Loads the report layout (ReportStream) into the view's viewer; the document asks for its
        /// data through LocateDataSource.
        /// </summary>
        protected virtual void ActiveReportLoaded()
        {
            _reportViewer = _reportViewer ?? (_view == null ? null : _view.FindVisualChild<Viewer>());
            var stream = ReportStream;
            if (_reportViewer == null || stream == null)
            {
                return;
            }
            if (_currentPageReport != null)
            {
                _currentPageReport.Document.LocateDataSource -= Document_LocateDataSource;
                _currentPageReport.Dispose();
            }
            _currentPageReport = new PageReport(new StreamReader(stream));
            _currentPageReport.Document.LocateDataSource += Document_LocateDataSource;
            _reportViewer.LoadDocument(_currentPageReport.Document);
        }

        private void Document_LocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            if (LocateDataSource != null)
            {
                LocateDataSource(sender, args);
            }
        }

        public void HideReportView(bool isHidden)
        {
            IsReportViewHidden = isHidden;
            NotifyOfPropertyChange(() => IsReportViewHidden);
        }

        /// <summary>
        /// null hides both the report and the no-data picture (while loading), false shows the
        /// report, true shows the no-data picture.
        /// </summary>
        public void HideReportViewByThreeState(bool? isHidden)
        {
            if (isHidden == null)
            {
                IsReportViewHiddenString = "AllHide";
            }
            else
            {
                IsReportViewHiddenString = isHidden == false ? "ShowReport" : "HideReport";
            }
            NotifyOfPropertyChange(() => IsReportViewHiddenString);
        }

        /// <summary>
        /// Converts a cell to T (a nullable type); DBNull, empty or unreadable values give default(T).
        /// </summary>
        protected T ConvertToNullable<T>(object src)
        {
            try
            {
                if (src is DateTime)
                {
                    return (T)new NullableConverter(typeof(T)).ConvertFrom(src);
                }
                return (T)new NullableConverter(typeof(T)).ConvertFromString(src.ToString());
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// "分别" when the sentence names more than one item, else empty.
        /// </summary>
        public string GetMoreAdd<T>(IEnumerable<T> objects)
        {
            return objects.Count() > 1 ? "分别" : string.Empty;
        }

        /// <summary>
        /// Quotes each name and joins them with "、", e.g. “A”、“B”.
        /// </summary>
        public string MargeStrBySign(IEnumerable<string> strs)
        {
            return string.Join("、", strs.Select(x => string.Format("“{0}”", x)));
        }
    }
}
