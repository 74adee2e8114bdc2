/*
 * View model for the revenue and expenditure chart report, using sale-out bills as revenue and
 * purchase-in bills as expenditure. On initialize it sets a month-to-date range with day grouping,
 * and it queries at once unless a passed condition is present. On activation, a passed condition
 * widens the range to about one year, triggers one query and is then cleared. InitTableData reads
 * per-day sums from SQLite and regroups them by day, month or quarter label. It stores the result
 * both as the bound data source and in the shared tuple that ExportToXls hands to PrintDataFill.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Interface;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using System;
using System.Data;
using System.Data.SQLite;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.Warehouse;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Report.RevenueAndExpenditureChart
{
    /// <summary>
    /// RevenueAndExpenditureChart
    /// </summary>
    public class RevenueAndExpenditureChartActiveReportViewModel : PurchaseActiveReportViewModel, IRevenueAndExpenditureChartBasicActiveReportViewModel
    {

        /// <summary>
        /// 交易时间类型
        /// </summary>
        private string _selectedDateType;

        /// <summary>
        /// 查询的主表
        /// </summary>
        IList<RevenueAndExpenditureInfo> _list;

        /// <summary>
        /// 打印相关
        /// </summary>
        CommonTuple<string, IList<RevenueAndExpenditureInfo>, decimal, decimal> _currentInfo;

        /// <summary>
        /// 交易时间类型
        /// </summary>
        public IList<string> DateTimeSource { get; set; }
        /// <summary>
        /// 选中的交易时间类型
        /// </summary>
        public string SelectedDateType
        {
            get { return _selectedDateType; }
            set
            {
                _selectedDateType = value;
                // Raising the change notification lets bindings update when the grouping is set in
                // code, as OnInitialize does.
                NotifyOfPropertyChange(() => SelectedDateType);
            }
        }

        /// <summary>
        /// 数据来源
        /// </summary>
        public override string DataSources
        {
            get
            {
                return "入库单（采购）、出库单（销售）";
            }
        }
        public RevenueAndExpenditureChartActiveReportViewModel(object objects)
        {
            // When the argument is not a report record service, ReportRecordService is left
            // unassigned here.
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "RevenueAndExpenditureChart";
        }

        /// <summary>
        /// 报表路径
        /// </summary>
        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name, a dot, then the .rdlx file name;
                // GetManifestResourceStream returns null if no resource has that name.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.{1}"
                    , this.GetType().Assembly.GetName().Name, "ActiveReportRevenueAndExpenditureChart.rdlx"));
            }
        }
        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }
        /// <summary>
        /// 刷新的时候加载
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            var dateTimeNow = DateTime.Now;
            // Example: opened on the 15th of a month, the range runs from the 1st of that month to
            // today, with no time part.
            StartDate = new DateTime(dateTimeNow.Year, dateTimeNow.Month, 1);
            EndDate = dateTimeNow.Date;
            DateTimeSource = new List<string> { "日", "月", "季" };
            NotifyOfPropertyChange(() => DateTimeSource);
            SelectedDateType = "日";
            // InitTableData fills this one instance in place, and ExportToXls passes the same
            // instance, so export reflects the most recent query.
            _currentInfo = new CommonTuple<string, IList<RevenueAndExpenditureInfo>, decimal, decimal>();
            DataSourceFirst = new List<RevenueAndExpenditureInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            //与采购时的不同 这个时不需要带条件的查询因为图表有范围查询这个查询是直接跳转使用的时候直接查询
            if (PassConditionInfo == null)
            {
                Report(needQuery: true);
            }
        }
        /// <summary>
        /// 加载后隐藏显示第一个，因为查询以及导出的时候默认选择为空
        /// </summary>
        public override void HideWindow()
        {
            // The report view is hidden when no query has run yet or the last query returned no
            // grouped rows.
            HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }
        /// <summary>
        /// 初始化绑定的主表信息和打印所要求的数据，尤其是定义当前打印数据的入口方法
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<RevenueAndExpenditureInfo> infos, decimal summaryRevenue, decimal summaryExpenditure)
        {
            // Fields are overwritten on the existing tuple rather than replaced, so any holder of
            // the reference sees the new values.
            _currentInfo.First = summaryDate;
            _currentInfo.Second = infos;
            _currentInfo.Third = summaryRevenue;
            _currentInfo.Fourth = summaryExpenditure;
        }
        /// <summary>
        /// 导出excel
        /// </summary>
        public override void ExportToXls()
        {
            var moduleType = ModuleType.Report_RevenueAndExpenditureChart;
            PrintDataHelper.CheckSystemFile(moduleType);
            //根据当前选择模块得到打印模板模块
            var qpw = GetCustomPrintTemplate(moduleType.ToString());
            // When the template file chosen for this module is missing on disk, the default
            // template stored in the database is used instead.
            if (!System.IO.File.Exists(qpw.AbTemplatePath))
            {
                qpw = GetDBDefaultCustomPrintTemplate(moduleType.ToString());
            }
            //调用打印类构造文件并且往里面填充数据
            var print = new PrintBuilder(qpw, SelfView, new CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            print.LoadspreadSheet(VisibilityDictionary);
            // The export file name carries a timestamp to the second, so repeated exports do not
            // collide on a name.
            print.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// 初始化查询参数
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                var dateTimeNow = DateTime.Now;
                // Example: activated in March, the start becomes the 1st of March in the previous
                // year and the end is today.
                StartDate = new DateTime(dateTimeNow.Year - 1, dateTimeNow.Month, 1);
                EndDate = dateTimeNow.Date;
                NotifyOfPropertyChange(() => SelectedProds);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Clearing the condition makes later activations skip this block, so the range is
                // reset and the query rerun only once.
                PassConditionInfo = null;
                Report(needQuery: true);
            }
        }

        /// <summary>
        /// 查询统计区间内的收入（销售出库单金额）与支出（采购入库单金额），按所选交易时间类型（日、月、季）汇总
        /// </summary>
        public override void InitTableData()
        {
            // The union labels each sale-out amount as revenue and each purchase-in amount as
            // expenditure, with 0 in the other column, then sums per calendar day. The upper bound
            // is the day after the end date and is exclusive, so bills at any time on the end date
            // are still counted.
            const string sql = @"select t.BillDate BillDate, sum(t.Revenue) Revenue, sum(t.Expenditure) Expenditure
from
(
select date(o.OutDate) BillDate, o.AggregateAmount Revenue, 0 Expenditure from BILL_OUTWAREHOUSE o
where o.IsDeleted=0 and o.OutType=@saleOut and o.OutDate>=date(@start) and o.OutDate<date(@end,'+1 day')
union all
select date(e.EnterDate) BillDate, 0 Revenue, e.AggregateAmount Expenditure from BILL_ENTERWAREHOUSE e
where e.IsDeleted=0 and e.EnterType=@purchaseEnter and e.EnterDate>=date(@start) and e.EnterDate<date(@end,'+1 day')
) t
group by t.BillDate";
            var dataTable = new DataTable();
            using (var connection = new SQLiteConnection(SqliteHelper.ConnectionString))
            using (var command = new SQLiteCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@saleOut", (int)OutType.SellingOut);
                command.Parameters.AddWithValue("@purchaseEnter", (int)EnterType.PurchaseEnter);
                // Dates are sent as yyyy-MM-dd text, which is the form the SQLite date() function
                // compares against.
                command.Parameters.AddWithValue("@start", StartDate.ToString("yyyy-MM-dd"));
                command.Parameters.AddWithValue("@end", EndDate.ToString("yyyy-MM-dd"));
                new SQLiteDataAdapter(command).Fill(dataTable);
            }

            _list = new List<RevenueAndExpenditureInfo>();
            foreach (DataRow row in dataTable.Rows)
            {
                var date = DateTime.Parse(row["BillDate"].ToString());
                string label;
                // Any value other than month or quarter, including the default day, falls back to
                // a full-date label.
                switch (SelectedDateType)
                {
                    case "月":
                        label = date.ToString("yyyy-MM");
                        break;
                    case "季":
                        label = SysHelper.CalcSeason(date);
                        break;
                    default:
                        label = date.ToString("yyyy-MM-dd");
                        break;
                }
                // Day rows that share a label are merged into one entry. Example: in month mode,
                // two days of the same month add their sums into one yyyy-MM entry.
                var info = _list.FirstOrDefault(x => x.Date == label);
                if (info == null)
                {
                    info = new RevenueAndExpenditureInfo { Date = label };
                    _list.Add(info);
                }
                // FormatMoney is applied to each day's sum before it is added, so group values and
                // totals are sums of already formatted amounts.
                info.Revenue += FormatMoney(Convert.ToDecimal(row["Revenue"]));
                info.Expenditure += FormatMoney(Convert.ToDecimal(row["Expenditure"]));
            }
            DataSourceFirst = _list;
            // The {0:D} long-date format depends on the current culture.
            InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate), _list,
                _list.Sum(x => x.Revenue), _list.Sum(x => x.Expenditure));
        }

        /// <summary>
        /// 不查询报表的情况下生成数据
        /// </summary>
        public override void ReportWithoutQuery()
        {
            Report(needQuery: true);
        }
    }
}
