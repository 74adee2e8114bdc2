/*
 * Builds a supplier return-rate comparison report for the selected products and date range.
 * GenerateReportContent runs InitTableData, BuildChart and InitParseText in that order, because
 * the last two read the _list field that InitTableData refills. The results are stored in
 * DataSourceFirst, ArChartSource and ChartText. The LocateDataSource handler set up in
 * OnInitialize hands those values to the embedded report definition by data set name. Report stops
 * before any of this runs when no product is selected, and HideWindow uses the same _list to
 * decide whether the report view has anything to show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autofac;
using Caliburn.Micro;
using Quabevo.View.Report.Specific;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using GrapeCity.ActiveReports;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;


namespace Quabevo.View.Report.SupplierReturnRateContrastTable
{
    /// <summary>
    /// 供应商退货率对比表
    /// </summary>
    public class SupplierReturnRateContrastTableActiveReportViewModel : PurchaseActiveReportViewModel, ISupplierReturnRateContrastTableActiveReportViewModel
    {
        /// <summary>
        /// 供应商退货率
        /// </summary>
        private IList<SupplierReturnRateInfo> _list;
        /// <summary>
        /// Initializes a new instance of the <see cref="SupplierReturnRateContrastTableActiveReportViewModel"/> class.
        /// </summary>
        /// <param name="objects">参数</param>
        public SupplierReturnRateContrastTableActiveReportViewModel(object objects)
        {
            // The constructor takes an untyped argument and keeps it as ReportRecordService only
            // when it implements IReportRecordService; any other argument leaves the property
            // unassigned here.
            if (objects is Quabevo.Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Quabevo.Data.Service.Interface.IReportRecordService;
            }

            // 报表名称
            this.ReportName = "SupplierReturnRateContrastTable";
            // ReportName is also the key passed to GetReportRecord when the report asks for the
            // DataSet_ReportRecord data set.
            this.DisplayName = "供应商退货率对比表";
        }

        /// <summary>
        /// 报表流
        /// </summary>
        /// <value>The report stream.</value>
        public override Stream ReportStream
        {
            get
            {
                var assem = GetType().Assembly;
                // The resource name is the assembly's simple name plus a fixed file name, so an
                // assembly named X yields "X.ActiveReportSupplierReturnRateContrastTable.rdlx";
                // renaming the assembly or moving the .rdlx changes the name and the lookup finds
                // nothing.
                return assem.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierReturnRateContrastTable.rdlx", assem.GetName().Name));
            }
        }

        /// <summary>
        /// 过滤器
        /// </summary>
        /// <value>The filter.</value>
        public object Filter { get; set; }

        /// <summary>
        /// Called when [initialize].
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Seeds a single filter entry whose texts say that no period and no products have been
            // chosen yet.
            this.Filter = new ReportFilter[]
            {
                new ReportFilter()
                {
                    Time = "汇总期间：暂未选择",
                    SelectedProdName = string.Format("已选物品：{0}", string.Empty),
                    IsHideSearchTips = false
                }
            };

            // Empty lists are assigned and announced so the report has data to bind to before the
            // first query runs.
            DataSourceFirst = new List<SupplierReturnRateInfo>();

            NotifyOfPropertyChange(() => DataSourceFirst);

            ArChartSource = new List<ActiiveRePortsChartDataInfo> { };
            NotifyOfPropertyChange(() => ArChartSource);
            // The handler is attached once here and reads the fields at the moment the report asks
            // for data, so later reassignments of DataSourceFirst, ArChartSource or ChartText are
            // picked up without re-subscribing.
            this.LocateDataSource += (sender, args) =>
            {
                // Only requests for DataSource1 are answered; other source names and unknown data
                // set names leave args.Data untouched.
                if (args.DataSourceName == "DataSource1")
                {
                    switch (args.DataSetName)
                    {
                        case "DataSet_Table1":

                            args.Data = DataSourceFirst;

                            break;
                        case "DataSet_ReportInfos":

                            // The report-info data set is rebuilt on every request as a one-item
                            // list carrying the current ChartText and TimeSegments.
                            args.Data = new List<ActiiveRePortsReportInfo>
                            {
                                new ActiiveRePortsReportInfo
                                {
                                  ChartText  = this.ChartText ,
                                  ReportText = this.TimeSegments
                                }
                            };

                            break;

                        case "DataSet_Chart":

                            args.Data = ArChartSource;

                            break;

                        case "DataSet_ReportRecord":

                            // The record is fetched from the service on every request and wrapped
                            // in a one-item list.
                            var reportRecord = new List<Quabevo.Data.Entity.Report.ReportRecord>() { ReportRecordService.GetReportRecord(ReportName) };
                            args.Data = reportRecord;

                            break;

                        default:

                            break;
                    }
                }
            };
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierReturnRateContrastTableActiveReportViewModel>().As<ISupplierReturnRateContrastTableActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// 生成报表内容
        /// </summary>
        /// <param name="needQuery">if set to <c>true</c> [need query].</param>
        protected override void GenerateReportContent(bool needQuery)
        {
            // Order matters: BuildChart and InitParseText both read _list, which only
            // InitTableData fills.
            this.InitTableData();

            this.BuildChart();

            this.InitParseText();

            NotifyOfPropertyChange(() => DataSourceFirst);
        }

        /// <summary>
        /// Hides the window.
        /// </summary>
        public override void HideWindow()
        {
            // The flag is true when no rows have been loaded, including before the first query,
            // when _list is still null.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        /// <summary>
        /// 报表统计
        /// </summary>
        /// <param name="needQuery">if set to <c>true</c> [need query].</param>
        public override void Report(bool needQuery = true)
        {
            // Without a selected product the user gets a warning and base.Report is not called, so
            // SelectedProds.First() in InitParseText only runs with at least one product.
            if (this.SelectedProds.Count == 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "抱歉，您需要先选择物品再进行报表统计！");
                return;
            }

            base.Report(needQuery);
        }

        /// <summary>
        /// 初始化表格形数据源（DataSource1）
        /// </summary>
        public override void InitTableData()
        {
            StringBuilder sb = new StringBuilder();
            string prodCondition = GetProdCondition();
            sb.AppendLine("--供应商退货率对比表");

            // The outer query sums each supplier's two inner rows by BillType: type 1 gives
            // received quantity, type 2 gives returned quantity and return bill count. RateValue
            // is returned over received, and the +0.0 forces fractional division. For example, 3
            // returned against 40 received gives 0.075.
            sb.AppendLine("select a.SupplierName,");
            sb.AppendLine("cast(sum(case a.BillType when 1 then a.Quantity else 0 end) as float) ReceiveQuantity,");
            sb.AppendLine("cast(sum(case a.BillType when 2 then a.Quantity else 0 end) as float) ReturnQuantity,");
            sb.AppendLine("cast(sum(case a.BillType when 2 then a.BillCount else 0 end) as float) ReturnCount,");
            sb.AppendLine("cast((sum(case a.BillType when 2 then a.Quantity else 0 end)+0.0)/(sum(case a.BillType when 1 then a.Quantity else 0 end)+0.0) as float) RateValue");
            sb.AppendLine("from ");
            sb.AppendLine("(");

            // The first branch totals ActualReceivedQuantity from receiving bills and counts
            // distinct bill numbers per supplier, tagged BillType 1.
            sb.AppendLine("\t\tselect b.SupplierName,");
            sb.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,");
            sb.AppendLine("\t\tsum(c.[ActualReceivedQuantity]) Quantity,1 BillType");
            sb.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The end bound is the day after EndDate, exclusive, so the whole end day is included;
            // for example 2020-01-01 to 2020-01-31 takes dates from 2020-01-01 up to but not
            // including 2020-02-01.
            sb.AppendLine(string.Format("\t\tinner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0\t", this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            sb.AppendLine("\t\tinner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            // The product filter is added only when GetProdCondition returns text; otherwise every
            // product on matching bills is counted.
            if (prodCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("where a.ProdNo in ({0})", prodCondition));
            }

            sb.AppendLine("\t\tgroup by b.SupplierName");
            sb.AppendLine("\t\tunion all ");
            // The second branch does the same for returned bills using the line Quantity, tagged
            // BillType 2.
            sb.AppendLine("\t\tselect b.SupplierName, ");
            sb.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,");
            sb.AppendLine("\t\tsum(a.[Quantity]) Quantity,2 BillType");
            sb.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            sb.AppendLine(string.Format("\t\tinner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));

            if (prodCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("where a.ProdNo in ({0})", prodCondition));
            }

            sb.AppendLine("\t\tgroup by b.SupplierName");
            sb.AppendLine(") a");
            sb.AppendLine("group by a.SupplierName");

            var dt = this.GetData(sb.ToString());

            this._list = new List<SupplierReturnRateInfo>();

            if (dt != null)
            {
                // Quantities are rounded to 3 decimals, and RateValue is turned into a percentage
                // with 2 decimals, so 0.075 becomes 7.50; midpoints round away from zero.
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    this._list.Add(new SupplierReturnRateInfo
                    {
                        SupplierName = row["SupplierName"].ToString(),
                        ReceiveQuantity = Math.Round(row["ReceiveQuantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero),
                        ReturnQuantity = Math.Round(row["ReturnQuantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero),
                        ReturnCount = row["ReturnCount"].SafelyConvertTo<int>(),
                        RateValue = Math.Round(row["RateValue"].SafelyConvertTo<decimal>() * 100, 2, MidpointRounding.AwayFromZero),
                    });
                }

                // The table is sorted by rate ascending. This assignment is skipped when GetData
                // returns null, which leaves the earlier DataSourceFirst in place while _list is
                // now empty.
                this.DataSourceFirst = this._list.OrderBy(x => x.RateValue).ToList();
            }
        }

        /// <summary>
        /// 构建图表
        /// </summary>
        public override void BuildChart()
        {
            // The chart uses the lowest rates: entries are sorted ascending and only the first 10
            // are kept. With 14 suppliers, RemoveRange(10, 4) drops the 4 highest.
            List<KeyValuePair<string, decimal>> dataSource = this._list
                  .Select(c => new KeyValuePair<string, decimal>(c.SupplierName, c.RateValue))
                  .OrderBy(x => x.Value)
                  .ToList();

            if (dataSource.Count > 10)
            {
                dataSource.RemoveRange(10, dataSource.Count - 10);
            }

            this.ArChartSource = new List<ActiiveRePortsChartDataInfo>();

            if (dataSource != null)
                foreach (var ele in dataSource)
                {
                    // Amount divides the percentage by 100 again, so 7.50 is plotted as 0.075.
                    this.ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Amount = ele.Value / 100,
                        SupplierName = ele.Key
                    });
                }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        /// <summary>
        /// 初始化文案
        /// </summary>
        public override void InitParseText()
        {
            string descText = "\r\n    数据来源：收货单、退货单";

            if (this._list.Count > 0)
            {
                // A distinct count of 1 means every supplier has the same rate, so a single-rate
                // sentence is used with that value, taken via Min.
                var eqRatingCont = this._list.Select(x => x.RateValue).Distinct().Count();

                if (eqRatingCont == 1)
                {
                    this.ChartText = string.Format(
                        "    自{0}-{1}，您选择供应{2}的供应商退货率为{3}%。{4}",
                        this.StartDate.ToString("yyyy年MM月dd日"),
                        this.EndDate.ToString("yyyy年MM月dd日"),
                        this.MargeStrBySign(this.SelectedProds.First().ProdName),
                        this._list.Min(x => x.RateValue),
                        descText);
                }
                else
                {
                    // All suppliers that tie at the highest rate are collected and joined by
                    // MargeStrBySign for the sentence. Placeholder {8} is filled from GetMoreAdd
                    // on the same names.
                    var maxRate = this._list.Max(x => x.RateValue);

                    IEnumerable<string> strSupplier = this._list.Where(info => info.RateValue == maxRate).Select(x => x.SupplierName);

                    string maxSupplier = this.MargeStrBySign(strSupplier);

                    this.ChartText = string.Format(
                           "    自{0}-{1}，{2}的退货率区间为{3}%--{4}%，其中退货率最高的是{5}，{8}达到{6}%,建议您多关注下上述供应商的交付情况 。{7}",
                           this.StartDate.ToString("yyyy年MM月dd日"),
                           this.EndDate.ToString("yyyy年MM月dd日"),
                           this.MargeStrBySign(this.SelectedProds.First().ProdName),
                           this._list.Min(x => x.RateValue),
                           this._list.Max(x => x.RateValue),
                           maxSupplier, maxRate, descText, this.GetMoreAdd<string>(strSupplier));
                }
            }
            else
            {
                // With no rows, the text reports that the selected products had no return records
                // in the period.
                this.ChartText = string.Format(
                   "    自{0}-{1}，{2}无退货记录。{3}",
                   this.StartDate.ToString("yyyy年MM月dd日"),
                   this.EndDate.ToString("yyyy年MM月dd日"),
                   this.MargeStrBySign(this.SelectedProds.First().ProdName), descText);
            }

            // ChartText is announced after it is set, and the report reads it through the
            // DataSet_ReportInfos request.
            NotifyOfPropertyChange(() => ChartText);
        }
    }
}
