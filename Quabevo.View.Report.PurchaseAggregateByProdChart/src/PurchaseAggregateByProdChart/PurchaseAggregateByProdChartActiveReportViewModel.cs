/*
 * Builds a per-product, per-period purchase amount report and its spreadsheet export from purchase
 * order lines. InitTableData queries monthly sums per product, pads the top-amount product with
 * zero rows for months that have none, then regroups the rows by month, quarter or year according
 * to SelectedDateType and publishes them as DataSourceFirst. It also stores the period label and
 * rows in _currentInfo, a tuple that ExportToXls hands to the print pipeline. InitSheetColumns
 * then builds one spreadsheet column per period of that top product. Initial load runs the report
 * from OnInitialize only when no PassConditionInfo is set; otherwise OnActivate resets the dates
 * and runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Report.ViewModels;
using System.Data;
using System.IO;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common.Helpers;
using Caliburn.Micro;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic.CustomOutput;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.PurchaseAggregateByProdChart
{
    public class PurchaseAggregateByProdChartActiveReportViewModel : PurchaseActiveReportViewModel, IPurchaseOrderAggregateBySupplierBasicActiveReportViewModel
    {
        /// <summary>
        /// Rows from the last query after padding; in month mode it is also replaced by the
        /// month-sorted list.
        /// </summary>
        private IList<PurchaseAggregateByProdChartInfo> _list;
        /// <summary>
        /// Created once in OnInitialize and only mutated afterwards, so the PrintDataFill built in
        /// ExportToXls always reads the latest label and rows.
        /// </summary>
        private CommonTuple<string, IList<PurchaseAggregateByProdChartInfo>> _currentInfo;
        /// <summary>
        /// The highest-amount row of the last non-empty query; its product's periods define the
        /// export columns.
        /// </summary>
        private PurchaseAggregateByProdChartInfo _firstProd;

        public IList<string> DateTimeSource { get; set; }

        private string _selectedDateType;
        public string SelectedDateType
        {
            get { return _selectedDateType; }
            set
            {
                _selectedDateType = value;
                NotifyOfPropertyChange(() => SelectedDateType);
            }
        }

        public override string DataSources
        {
            get { return "采购订单"; }
        }

        /// <summary>
        /// Only an argument that implements IReportRecordService is kept; any other object is
        /// ignored.
        /// </summary>
        public PurchaseAggregateByProdChartActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "PurchaseAggregateByProdChart";
        }

        public override Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource whose name is prefixed with this assembly's
                // name, so the .rdlx file must stay embedded in this assembly.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportPurchaseAggregateByProdChart.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation, but it does nothing unless PassConditionInfo has been set.
            InitSearchCondition();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DateTime now = DateTime.Now;
            // Default range runs from the first day of the current month one year back through
            // today; for example, if today falls in month 5, the range starts on day 1 of month 5
            // of the previous year.
            StartDate = new DateTime(now.Year - 1, now.Month, 1);
            EndDate = now.Date;
            DateTimeSource = new List<string>
                          {
                              "月","季", "年"
                          };
            NotifyOfPropertyChange(() => DateTimeSource);
            SelectedDateType = "月";
            _currentInfo = new CommonTuple<string, IList<PurchaseAggregateByProdChartInfo>>();
            DataSourceFirst = new List<PurchaseAggregateByProdChartInfo>();
            NotifyOfPropertyChange(() => this.DataSourceFirst);
            // When a passed condition exists, the query is left to InitSearchCondition on
            // activation so the report is not run twice.
            if (PassConditionInfo == null)
            {
                this.Report(true);
            }
        }


        public override void HideWindow()
        {
            // Passes true when the query produced no rows or has not run yet.
            HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }

        private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseAggregateByProdChartInfo> infos)
        {
            _currentInfo.First = summaryDate;
            _currentInfo.Second = infos;
        }


        public override void ExportToXls()
        {
            ModuleType moduleType = ModuleType.Report_PurchaseAggregateByProdChart;
            PrintData.PrintDataHelper.CheckSystemFile(moduleType);
            PrintTemplateInfo tempInfo = GetCustomPrintTemplate(moduleType.ToString());
            // If the custom template file is missing on disk, the default template from the
            // database is used instead.
            if (!File.Exists(tempInfo.AbTemplatePath))
            {
                tempInfo = GetDBDefaultCustomPrintTemplate(moduleType.ToString());
            }
            var builder = new PrintBuilder(tempInfo, SelfView, new PrintDataFill(moduleType, _currentInfo, this.MessagePopUpPanel));
            var spreadSheet = builder.LoadspreadSheet(VisibilityDictionary);
            // The columns must be expanded on the loaded sheet before ExportExcel writes it out;
            // the file name gets a timestamp suffix.
            InitSheetColumns(spreadSheet);
            builder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        private void InitSheetColumns(GcSpreadSheet spreadSheet)
        {
            var list = DataSourceFirst as List<PurchaseAggregateByProdChartInfo>;
            // Nothing is added to the sheet until a query has returned at least one row.
            if (_firstProd == null) return;
            // Because the top product was padded to every month, its rows in DataSourceFirst give
            // the full list of periods in display order.
            var fields = list.Where(x => x.ProdNo == _firstProd.ProdNo).ToList();
            // Template column 4 is repeatedly copied rightward and each copy becomes the next
            // period. With 3 periods, headers land in columns 4, 5 and 6, and the leftover copy in
            // column 7 is removed below.
            for (int i = 0; i < fields.Count; i++)
            {
                spreadSheet.ActiveSheet.AddColumns(5 + i, 1);
                spreadSheet.ActiveSheet.CopyTo(-1, 4 + i, -1, 5 + i, -1, 1, (CopyToOption)507);
                spreadSheet.ActiveSheet.SetValue(2, 4 + i, fields[i].PurchaseMonth);
            }
            spreadSheet.ActiveSheet.RemoveColumns(4 + fields.Count, 1);
            // The title rows 0 and 1 are merged across the 4 fixed columns plus one column per
            // period.
            spreadSheet.ActiveSheet.AddSpanCell(new CellRange(0, 0, 1, fields.Count + 4), SheetArea.Cells);
            spreadSheet.ActiveSheet.AddSpanCell(new CellRange(1, 0, 1, fields.Count + 4), SheetArea.Cells);
            List<string> prods = new List<string>();
            int r = 0;
            Dictionary<string, decimal> totals = new Dictionary<string, decimal>();
            // Each product is written once, in order of first appearance, starting at row 3;
            // missing periods are written as 0.
            foreach (var info in list)
            {
                if (!prods.Any(x => x == info.ProdNo))
                {
                    prods.Add(info.ProdNo);
                    r++;
                    for (int i = 0; i < fields.Count; i++)
                    {
                        var findInfo = list.FirstOrDefault(x => x.ProdNo == info.ProdNo && x.PurchaseMonth == fields[i].PurchaseMonth);
                        decimal amount = findInfo == null ? 0 : findInfo.Amount;
                        spreadSheet.ActiveSheet.SetValue(2 + r, 4 + i, amount);
                        if (!totals.ContainsKey(fields[i].PurchaseMonth))
                            totals[fields[i].PurchaseMonth] = 0;
                        totals[fields[i].PurchaseMonth] += amount;
                    }
                }
            }
            // The totals row goes directly under the last product row, one value per period in the
            // order the periods were first added.
            int a = 0;
            foreach (var pair in totals)
            {
                spreadSheet.ActiveSheet.SetValue(2 + r + 1, 4 + a++, pair.Value);
            }
        }

        private void InitSearchCondition()
        {
            // Any passed condition is consumed once: the dates are reset to the default range, the
            // condition is cleared and the report is rerun.
            if (PassConditionInfo != null)
            {
                DateTime now = DateTime.Now;
                StartDate = new DateTime(now.Year - 1, now.Month, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => this.SelectedProds);
                NotifyOfPropertyChange(() => this.StartDate);
                NotifyOfPropertyChange(() => this.EndDate);
                PassConditionInfo = null;
                this.Report(true);
            }
        }

        public override void InitTableData()
        {
            string prodCondition = GetProdCondition();
            string condition = string.Empty;
            // With no product selection, the query covers every product.
            if (prodCondition.IsNotNullOrEmpty())
            {
                condition =
                    string.Format("and FK_PROD_NO in ({0})", prodCondition);
            }
            // The inner query drops deleted lines, orders and products, and reduces each order
            // date to year-month. The outer query sums amounts per product per month. The end
            // bound is EndDate plus one day, exclusive, so orders on the whole last day are
            // included.
            string sql = string.Format(@"select b.[ProdNo] ProdNo,b.[ProdCustomNo] ProdCustomNo,b.[ProdName] ProdName,b.[Unit] Unit,b.DescItem DescItem,
sum(b.Amount) Amount,
b.PurchaseOrderDate PurchaseMonth
from
(
select a.[ProdNo] ProdNo,a.[ProdCustomNo] ProdCustomNo,a.[ProdName] ProdName,a.[Unit] Unit,a.DescItem DescItem,
strftime('%Y-%m',p.[PurchaseOrderDate]) PurchaseOrderDate,
t.[Amount] Amount
from 
(select * from BILL_PROD_INFO_OF_PURCHASE_ORDER  where IsDeleted=0 {0}) t
inner join BILL_PURCHASE_ORDER p on t.FK_BILL_NO=p.[BillNo]
inner join PROD_INFO a on a.ProdNo=t.FK_PROD_NO
where p.PurchaseOrderDate>=date('{1}') and p.PurchaseOrderDate<date('{2}','+1 day') and p.isDeleted=0 and a.isDeleted=0	
) b
group by b.PurchaseOrderDate,b.ProdNo", condition, StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
            var list = GetData(sql);
            _list = new List<PurchaseAggregateByProdChartInfo>();
            // If no table comes back, the list stays empty and neither DataSourceFirst nor the
            // export tuple is updated.
            if (list == null) return;
            foreach (DataRow row in list.Rows)
            {
                PurchaseAggregateByProdChartInfo info = new PurchaseAggregateByProdChartInfo
                    {
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        Unit = row["Unit"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Amount = FormatMoney(Convert.ToDecimal(row["Amount"])),
                        PurchaseMonth = row["PurchaseMonth"].ToString()
                    };
                _list.Add(info);
            }
            // The descending sort puts the largest monthly amount first, which picks _firstProd
            // below.
            _list = _list.OrderByDescending(x => x.Amount).ToList();
            // An empty result still refreshes the display and the export tuple so that stale rows
            // disappear.
            if (_list.Count == 0)
            {
                DataSourceFirst = _list;
                InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate),
                                    DataSourceFirst as List<PurchaseAggregateByProdChartInfo>);
                return;
            }
            // Each month from the start month through EndDate gets checked; the top product gains
            // a zero-amount copy for every month it lacks, so every period exists for at least one
            // product.
            DateTime startMonth = new DateTime(StartDate.Year, StartDate.Month, 1);
            _firstProd = _list.FirstOrDefault();
            if (_firstProd == null) return;
            var firstProds = _list.Where(x => x.ProdNo == _firstProd.ProdNo).ToList();
            DateTime endMonth = EndDate.AddDays(1);
            while (startMonth < endMonth)
            {
                if (!firstProds.Any(x =>
                {
                    // Parsing a year-month text yields the first day of that month.
                    var date = DateTime.Parse(x.PurchaseMonth);
                    return date.Year == startMonth.Year && date.Month == startMonth.Month;
                }))
                {
                    var copyInfo = PurchaseAggregateByProdChartInfo.Copy(_firstProd);
                    copyInfo.PurchaseMonth = startMonth.ToString("yyyy-MM");
                    copyInfo.Amount = 0;
                    _list.Add(copyInfo);
                }
                startMonth = startMonth.AddMonths(1);
            }
            // A value outside the three list entries leaves DataSourceFirst unchanged from the
            // previous run.
            switch (SelectedDateType)
            {
                case "年":
                    {
                        // Year grouping: for each product, amounts are summed over consecutive
                        // 12-month spans starting on January 1 of the start year until the span
                        // start passes EndDate. Each span becomes one copied row labelled with its
                        // year.
                        List<PurchaseAggregateByProdChartInfo> sections = new List<PurchaseAggregateByProdChartInfo>();
                        List<string> localPurchase = _list.Select(x => x.ProdNo).Distinct().ToList();
                        DateTime s = new DateTime(StartDate.Year, 1, 1);
                        foreach (var localNo in localPurchase)
                        {
                            var firstInfo = _list.FirstOrDefault(x => x.ProdNo == localNo);
                            if (firstInfo == null)
                                throw new Exception("物品匹配失败！");
                            DateTime calcMonth = new DateTime(s.Year, 1, 1);
                            DateTime endDate = EndDate.AddDays(1);
                            while (calcMonth < endDate)
                            {
                                var result = _list.Where(x => x.ProdNo == localNo)
                                    .ToList().Where(
                                    x => { var date = DateTime.Parse(x.PurchaseMonth); return date >= calcMonth && date < calcMonth.AddMonths(12); }).Sum(x => x.Amount);
                                // The copy keeps the product's descriptive fields; only the period
                                // label and amount are replaced.
                                PurchaseAggregateByProdChartInfo copyInfo = PurchaseAggregateByProdChartInfo.Copy(firstInfo);
                                copyInfo.PurchaseMonth = calcMonth.Year.ToString();
                                copyInfo.Amount = result;
                                sections.Add(copyInfo);
                                calcMonth = calcMonth.AddMonths(12);
                            }
                        }
                        DataSourceFirst = sections.OrderBy(x => x.PurchaseMonth).ToList();
                    }
                    break;
                case "季":
                    {
                        List<PurchaseAggregateByProdChartInfo> sections = new List<PurchaseAggregateByProdChartInfo>();
                        List<string> localPurchase = _list.Select(x => x.ProdNo).Distinct().ToList();
                        DateTime s = new DateTime(StartDate.Year, 1, 1);
                        // The first quarter boundary is the quarter start at or before StartDate;
                        // for example, a StartDate in month 5 gives April 1.
                        if (StartDate.Month <= 3)
                        {
                            s = new DateTime(StartDate.Year, 1, 1);
                        }
                        else if (StartDate.Month <= 6)
                        {
                            s = new DateTime(StartDate.Year, 4, 1);
                        }
                        else if (StartDate.Month <= 9)
                        {
                            s = new DateTime(StartDate.Year, 7, 1);
                        }
                        else
                        {
                            s = new DateTime(StartDate.Year, 10, 1);
                        }
                        foreach (var localNo in localPurchase)
                        {
                            var firstInfo = _list.FirstOrDefault(x => x.ProdNo == localNo);
                            if (firstInfo == null)
                                throw new Exception("物品匹配失败！");
                            DateTime calcMonth = new DateTime(s.Year, s.Month, 1);
                            DateTime endDate = EndDate.AddDays(1);
                            // Each product gets one row per 3-month span, including spans with no
                            // purchases, whose sum is 0.
                            while (calcMonth < endDate)
                            {
                                var result = _list.Where(x => x.ProdNo == localNo)
                                    .ToList().Where(
                                    x => { var date = DateTime.Parse(x.PurchaseMonth); return date >= calcMonth && date < calcMonth.AddMonths(3); }).Sum(x => x.Amount);
                                PurchaseAggregateByProdChartInfo copyInfo = PurchaseAggregateByProdChartInfo.Copy(firstInfo);
                                // Rows are later ordered by this label, so its text form decides
                                // the column order.
                                copyInfo.PurchaseMonth = SysHelper.CalcSeason(calcMonth);
                                copyInfo.Amount = result;
                                sections.Add(copyInfo);
                                calcMonth = calcMonth.AddMonths(3);
                            }
                        }
                        DataSourceFirst = sections.OrderBy(x => x.PurchaseMonth).ToList();
                    }
                    break;
                case "月":
                    {
                        // Year-month text sorts chronologically, so ordering by the label gives
                        // month order.
                        var arrange = _list.OrderBy(p => p.PurchaseMonth).ToList();
                        DataSourceFirst = _list = arrange;
                    }
                    break;
            }
            // The label is shared by every grouping mode, and both dates use the long date format.
            InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate), DataSourceFirst as List<PurchaseAggregateByProdChartInfo>);
        }


        public override void ReportWithoutQuery()
        {
            this.Report(true);
        }
    }
}
