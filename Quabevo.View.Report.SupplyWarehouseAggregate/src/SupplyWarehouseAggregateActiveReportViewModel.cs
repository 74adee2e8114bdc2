/*
 * Produces the supplier receipt and return summary report: per supplier and product it totals
 * receipt bills against supplier return bills within the chosen dates, and feeds a table, a pie
 * chart and a summary sentence. InitTableData runs a grouped query and fills _list, which
 * BuildChart, InitParseText and HideWindow then read, so they rely on it having been filled first.
 * BuildChart fills ChartSourceAll and SupplierSource and then sets SelectedSupplier, whose setter
 * rebuilds ArChartSource for one supplier. A supplier handed in through PassConditionInfo narrows
 * the search to that supplier from January 1 of the current year to today.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Autofac;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.SupplyWarehouseAggregate
{
    /// <summary>
    /// 供应商出入库汇总表业务逻辑处理类
    /// </summary>
    public class SupplyWarehouseAggregateActiveReportViewModel : SupplyActiveReportViewModel
    , ISupplyWarehouseAggregateActiveReportViewModel
    {
        #region 字段和属性
        /// <summary>
        /// Rows of the last query run; shared by the table, the chart, the summary text and
        /// HideWindow.
        /// </summary>
        private IList<SupplyWarehouseAggregateInfo> _list;

        /// <summary>
        /// 图表显示数据源
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        public override string SelectedSupplier
        {
            get { return base.SelectedSupplier; }
            set
            {
                // ChartSourceAll must already be filled before this setter runs. It is sorted by
                // amount descending, so the products kept here are this supplier's largest first.
                var tList = ChartSourceAll.Where(p => p.First.Equals(value)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
                var totalSum = tList.Sum(x => x.Value);

                decimal sum = 0;
                // Products past the tenth are merged into one "其他" slice. For example, with 12
                // products totalling 100 where the top ten sum to 90, the eleventh slice is 10.
                if (tList.Count > 10)
                {
                    sum = tList.Take(10).Sum(x => x.Value);
                    tList.RemoveRange(10, tList.Count - 10);
                    tList.Add(new KeyValuePair<string, decimal>("其他", totalSum - sum));
                }

                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var item in tList)
                {
                    // Each slice holds its share of the supplier total rather than the amount
                    // itself, so 10 of 100 becomes 0.1. A zero total gives zero shares instead of
                    // dividing by zero.
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo { Amount = totalSum == 0 ? 0 : (item.Value / totalSum), ProdName = item.Key, SupplierName = value });
                }

                base.SelectedSupplier = value;
            }
        }
        #endregion

        #region 构造
        /// <summary>
        /// The argument is used as the record service only when it implements IReportRecordService;
        /// otherwise the inherited value is left as it was.
        /// </summary>
        public SupplyWarehouseAggregateActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = (objects as IReportRecordService);
            }
            base.ReportName = "SupplyWarehouseAggregate";
            base.DisplayName = "物品收退货流水明细表";
        }
        #endregion

        #region #报表业务
        public override System.IO.Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource whose name starts with the assembly name, so
                // renaming the assembly or the .rdlx file breaks the lookup.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplyWarehouseAggregate.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }
        public override void HideWindow()
        {
            // Passes true when no query has run yet or when it returned no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplyWarehouseAggregateActiveReportViewModel>().As<ISupplyWarehouseAggregateActiveReportViewModel>().SingleInstance();
        }
        #endregion

        #region 重写Caliburn.Micro.Screen的方法

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Starts with an empty table so the view binds to a list before any data arrives.
            DataSourceFirst = new List<SupplyWarehouseAggregateInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);

            // With no supplier handed in, the report runs at once. Otherwise the run waits for
            // OnActivate, which sets the conditions first.
            if (PassConditionInfo == null)
            {
                Report(true);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
            // This runs on every activation, but clearing PassConditionInfo afterwards means a
            // supplier that was handed in resets the search only once.
            if (PassConditionInfo != null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var date = DateTime.Now;
                // Runs year to date: the range goes from January 1 of the current year to today's
                // date.
                this.StartDate = new DateTime(date.Year, 1, 1);
                this.EndDate = date.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }
        #endregion

        #region 实现CommonBaseReportViewModel的方法
        public override void InitTableData()
        {

            #region 构建查询语句
            var sb = new StringBuilder();
            // When this is empty, no supplier filter is added and every supplier is reported.
            var supplierCond = GetSuppplierCondition();
            sb.AppendLine("--供应商出入库汇总表");
            sb.AppendLine("select a.SupplierName,b.ProdCustomNo,b.ProdName,b.DescItem ,b.Unit,a.EnterBillCount,a.EnterAmount,a.EnterQuantity,a.OutBillCount,a.OutAmount,a.OutQuantity,");
            sb.AppendLine("(a.enterAmount-a.outAmount) DiffAmount,(a.enterQuantity-a.outQuantity) DiffQuantity");
            sb.AppendLine("from ");
            sb.AppendLine("(");
            sb.AppendLine("\tselect a.SupplierName,a.ProdNo,");
            // Rows from the union carry billtype 1 for receipts and 2 for returns; these CASE sums
            // turn them into separate receipt and return columns for each supplier and product.
            sb.AppendLine("\ttotal(case when a.billtype=1 then  a.BillCount else 0 end) EnterBillCount,");
            sb.AppendLine("\ttotal(case when a.billtype=1 then  a.Amount else 0 end) EnterAmount,");
            sb.AppendLine("\ttotal(case when a.billtype=1 then  a.Quantity else 0 end) EnterQuantity,");
            sb.AppendLine("\ttotal(case when a.billtype=2 then  a.BillCount else 0 end) OutBillCount,");
            sb.AppendLine("\ttotal(case when a.billtype=2 then  a.Amount else 0 end) OutAmount,");
            sb.AppendLine("\ttotal(case when a.billtype=2 then  a.Quantity else 0 end) OutQuantity");
            sb.AppendLine("\tfrom ");
            sb.AppendLine("\t(");
            // The inner pair of queries counts each bill number once per supplier and product, so
            // a bill with several lines of the same product counts as one bill.
            sb.AppendLine("\t\tselect a.SupplierName,a.ProdNo,count(DISTINCT a.FK_BILL_NO) BillCount,total(a.Amount) Amount,total(a.Quantity) Quantity,1 billtype");
            sb.AppendLine("\t\tfrom ");
            sb.AppendLine("\t\t(");
            sb.AppendLine("\t\t\tselect b.SupplierName,a.ProdNo,a.FK_BILL_NO,a.Amount,a.Quantity from BILL_PROD_INFO a");
            // The upper bound is the day after EndDate, exclusive, so times on the end date itself
            // are included.
            sb.AppendLine(string.Format("\t\t\tinner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') AND b.IsDeleted=0"
                                , this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            sb.AppendLine("\t\t\twhere PROD_TYPE='ProdInfoOfEnterWarehouse' and a.IsDeleted=0");
            sb.AppendLine("\t\t) a");
            sb.AppendLine("\t\tgroup by a.SupplierName,a.ProdNo");
            sb.AppendLine("\t\tunion all");
            sb.AppendLine("\t\tselect a.SupplierName,a.ProdNo,count(DISTINCT a.FK_BILL_NO) BillCount,total(a.Amount) Amount,total(a.Quantity) Quantity,2 billtype");
            sb.AppendLine("\t\tfrom ");
            sb.AppendLine("\t\t(");
            sb.AppendLine("\t\t\tselect b.SupplierName,a.ProdNo,a.FK_BILL_NO,a.Amount,a.Quantity from BILL_PROD_INFO a");
            // Only out bills with OutType 3 and a supplier name count as returns to a supplier.
            sb.AppendLine(string.Format("\t\t\tinner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.OutDate>=date('{0}') and b.OUTDATE<date('{1}','+1 day') AND b.IsDeleted=0 and b.OutType=3 and b.SupplierName is not null"
                            , this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            sb.AppendLine("\t\t\twhere PROD_TYPE='ProdInfoOfOutWarehouse' and a.IsDeleted=0");
            sb.AppendLine("\t\t) a");
            sb.AppendLine("\t\tgroup by a.SupplierName,a.ProdNo");
            sb.AppendLine("\t) a");
            sb.AppendLine("\tgroup by a.SupplierName,a.ProdNo");
            sb.AppendLine(") a");
            // The inner join with PROD_INFO drops rows whose product is deleted or missing.
            sb.AppendLine("inner join PROD_INFO b on a.ProdNo=b.ProdNo and b.isdeleted=0");
            if (supplierCond.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("where a.SupplierName in ({0})", supplierCond));
            }
            sb.AppendLine("order by  a.SupplierName,b.ProdCustomNo,b.ProdName,b.DescItem ,b.Unit");

            #endregion
            DataTable dt = GetData(sb.ToString());
            // _list is replaced even when no table comes back, so later steps see an empty list
            // rather than stale rows. DataSourceFirst, though, is updated only when a table is
            // returned.
            _list = new List<SupplyWarehouseAggregateInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Amounts are rounded to 2 places and quantities to 3, with midpoints rounded
                    // away from zero. The differences are rounded from the query's own value, so
                    // receipts of 1.005 and returns of 0.004 show as 1.01 and 0.00 but with a
                    // difference of 1.00.
                    _list.Add(new SupplyWarehouseAggregateInfo
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        EnterBillCount = dr["EnterBillCount"].SafelyConvertTo<Int32>(),
                        EnterAmount = Math.Round(dr["EnterAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        EnterQuantity = Math.Round(dr["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        OutBillCount = dr["OutBillCount"].SafelyConvertTo<Int32>(),
                        OutAmount = Math.Round(dr["OutAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        OutQuantity = Math.Round(dr["OutQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        DiffAmount = Math.Round(dr["DiffAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        DiffQuantity = Math.Round(dr["DiffQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                    });
                }
                DataSourceFirst = _list;
            }
        }

        public override void BuildChart()
        {
            // Only products with a positive net supply amount are charted. They are sorted by that
            // amount descending, which the SelectedSupplier setter relies on when it keeps the top
            // ten.
            ChartSourceAll = ProdNameHandler(_list.ToList()).Where(c => c.DiffAmount > 0)
                                                            .Select(c => new CommonTuple<string, string, decimal>(c.SupplierName, c.ProdName, c.DiffAmount))
                                                            .OrderByDescending(x => x.Third)
                                                            .ToList();
            // The supplier picker lists, in name order, only suppliers that have at least one
            // charted product.
            SupplierSource = ChartSourceAll.Select(p => p.First).Distinct().Select(p => p).OrderBy(p => p).ToList();
            NotifyOfPropertyChange(() => SupplierSource);
            // The current supplier stays selected if it is still listed; otherwise the first one
            // is chosen, or null when the list is empty. Assigning it runs the setter, which
            // rebuilds the chart.
            SelectedSupplier = SupplierSource.All(c => c != SelectedSupplier) ? SupplierSource.FirstOrDefault() : SelectedSupplier;
        }

        public override void InitParseText()
        {
            var backupText = "\r\n    数据来源：入库单、出库单";
            if (_list.Count > 0)
            {
                // Groups the rows by supplier and sums each supplier's net amount. The query is
                // deferred, so it runs again at each use below.
                var grouped = _list.GroupBy(c => c.SupplierName)
                                   .Select(g => new { SupplierName = g.Key, Amount = g.Sum(p => p.DiffAmount) });
                var total = grouped.Sum(x => x.Amount);
                var maxAmount = grouped.Max(x => x.Amount);
                var maxSuppliers = grouped.Where(s => s.Amount == maxAmount);
                // Suppliers tied for the highest amount are joined with commas, and the trailing
                // comma is cut off just below.
                var maxSupplierNames = maxSuppliers.Aggregate(string.Empty, (current, sup) => current + sup.SupplierName + ",");
                if (maxSupplierNames.IsNotNullOrEmpty())
                {
                    maxSupplierNames = maxSupplierNames.Substring(0, maxSupplierNames.Length - 1);
                }
                var text = string.Empty;
                // A tie selects the wording that reports each amount and share separately.
                if (maxSuppliers.Count() > 1)
                {
                    text = string.Format("    自{0}-{1}，您选择的{2}个供应商，累计入库金额{3}元，累计退货出库金额{4}元，实际供货金额{5}元，其中[{6}]实际供货金额最高，分别达到{7}元，分别占比{8}%。"
                                    , StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count
                                    , _list.Sum(x => x.EnterAmount), _list.Sum(x => x.OutAmount), _list.Sum(x => x.DiffAmount), maxSupplierNames, maxAmount, total == 0 ? 0 : Math.Round((maxAmount / total) * 100, 2, MidpointRounding.AwayFromZero));
                }
                else
                {
                    text = string.Format("    自{0}-{1}，您选择的{2}个供应商，累计入库金额{3}元，累计退货出库金额{4}元，实际供货金额{5}元，其中[{6}]实际供货金额最高，达到{7}元，占比{8}%。"
                                    , StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count
                                    , _list.Sum(x => x.EnterAmount), _list.Sum(x => x.OutAmount), _list.Sum(x => x.DiffAmount), maxSupplierNames, maxAmount, total == 0 ? 0 : Math.Round((maxAmount / total) * 100, 2, MidpointRounding.AwayFromZero));
                }
                // If any supplier's net amount is negative, only the data-source line is shown and
                // the summary sentence is dropped.
                ChartText = grouped.Any(x => x.Amount < 0) ? backupText : string.Format("{0}{1}", text, backupText);
            }
            else
            {
                // With no rows, the text only says that the selected suppliers have no receipt or
                // return records in the range.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个供应商均无出入库记录。{3}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count, backupText);
            }
            NotifyOfPropertyChange(() => ChartText);
        }
        #endregion
    }
}
