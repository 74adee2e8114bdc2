/*
 * Builds a supplier purchase-order detail report. It queries order lines within a date range and
 * an optional supplier set, turns them into rounded row objects, and derives a per-supplier
 * product share chart plus a summary sentence. InitTableData fills the private row list that
 * BuildChart, InitParseText and HideWindow all read, so it has to run first. BuildChart turns the
 * rows into supplier/product/amount tuples and then assigns SelectedSupplier, whose setter
 * rebuilds the chart slices from those tuples. When a supplier is handed in through
 * PassConditionInfo, activation narrows the search to that supplier and reruns the report once.
 */
using Quabevo.Data.Entity;
using Quabevo.View.Report.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Data.Service.Interface;
using Autofac;
using Quabevo.Core.Infrastructure.Extensions;
using System.Text;
using System.ComponentModel;

namespace Quabevo.View.Report.SupplierOrderJournalAccount
{
    public class SupplierOrderJournalAccountActiveReportViewModel : SupplyActiveReportViewModel,ISupplierOrderJournalAccountActiveReportViewModel
    {
        /// <summary>
        /// Rows from the most recent InitTableData run; it stays null until that method has run at
        /// least once.
        /// </summary>
        private IList<ReportFlowDetailInfo> _list;

        /// <summary>
        /// Positive-amount (supplier, product, amount) tuples sorted by amount descending, filled
        /// by BuildChart and filtered by the SelectedSupplier setter.
        /// </summary>
        public List<Core.Infrastructure.CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        
        public SupplierOrderJournalAccountActiveReportViewModel(object objects)
        {
            // The service is only taken when the argument actually implements
            // IReportRecordService; otherwise ReportRecordService is left unset.
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "SupplierOrderJournalAccount";
            DisplayName = "供应商订购流水明细表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource whose name is prefixed with the assembly
                // name, so renaming either the assembly or the .rdlx file breaks this lookup.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierOrderJournalAccount.rdlx",
                    GetType().Assembly.GetName().Name));
            }
        }

        public override string SelectedSupplier
        {
            get
            {
                return base.SelectedSupplier;
            }
            set
            {
                // ChartSourceAll must already be filled by BuildChart before this setter runs.
                // Rows of the chosen supplier are summed per product name and sorted largest
                // first.
                var chartSourceAll = ChartSourceAll.Where(p => p.First.Equals(value)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third));
                var chartSourceTemp = chartSourceAll.GroupBy(c => c.Key).Select(q => new KeyValuePair<string, decimal>(q.Key, q.Sum(p => p.Value))).OrderByDescending(x => x.Value).ToList();
                // Beyond ten products, the ten largest are kept and the rest are folded into one
                // remainder slice. For example, with twelve products totalling 1000 where the top
                // ten sum to 900, the extra slice holds 100.
                if (chartSourceTemp.Count > 10)
                {
                    //大于10个时
                    var totalAll = chartSourceTemp.Sum(x => x.Value);
                    var totalTake = chartSourceTemp.Take(10).Sum(x => x.Value);
                    chartSourceTemp.RemoveRange(10, chartSourceTemp.Count - 10);
                    chartSourceTemp.Add(new KeyValuePair<string, decimal>("其他", totalAll - totalTake));
                }
                // Slices are stored as fractions of the supplier total, so a product worth 200 out
                // of 1000 gets 0.2. A zero total yields 0 instead of dividing by zero.
                var totalAmount = chartSourceTemp.Sum(x => x.Value);

                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var item in chartSourceTemp)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                    {
                        Amount = totalAmount == 0 ? 0 : item.Value / totalAmount,
                        ProdName = item.Key,
                        SupplierName = value
                    });
                }

                // The chart source is rebuilt before the base setter runs, so any change
                // notification raised there already sees the new slices.
                base.SelectedSupplier = value;

            }
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierOrderJournalAccountActiveReportViewModel>().As<ISupplierOrderJournalAccountActiveReportViewModel>()
                .SingleInstance();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The grid starts empty so the view binds to a list rather than null before any query
            // runs.
            DataSourceFirst = new List<ReportFlowDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            // With no supplier passed in, the report runs immediately with its default conditions.
            // A passed-in supplier is handled on activation instead.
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

        /// <summary>
        /// Narrows the search to a passed-in supplier, covering the first day of the current year
        /// through today.
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                //如果供应商传过来 
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var dateTime = DateTime.Now;
                StartDate = new DateTime(dateTime.Year, 1, 1);
                EndDate = dateTime.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Clearing the passed condition makes this run once, so a later activation keeps
                // whatever conditions the user has since chosen.
                PassConditionInfo = null;
                Report(true);
            }
        }

        public override void HideWindow()
        {
            // Passes true when the last query produced no rows, including when it has never run.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        private DateTime? ConvertDateTimeToNullable(object src)
        {
            // Any value the nullable converter cannot handle yields null; the caller then
            // substitutes the current time.
            DateTime? returnValue;
            try
            {
                returnValue = (DateTime?)new
                    System.ComponentModel.NullableConverter(
                    typeof(System.DateTime?)).ConvertFrom(src);
            }
            catch (Exception)
            {
                return null;
            }
            return returnValue;
        }

        public override void InitTableData()
        {
            var sb = new StringBuilder();
            // The supplier condition text is inserted verbatim into an IN list and is skipped
            // entirely when it is null or empty.
            var strCondition = GetSuppplierCondition();

            sb.AppendLine("--供应商订购流水明细表");
            sb.AppendLine("select * from(select d.CategoryName,b.SupplierName,b.PurchaseOrderDate BillDate,b.BillNo,");
            // CustomBillNo joins BillNoCustomPart with the bill number minus its first two
            // characters, since SQLite substr is 1-based. A null DeductAmount is reported as 0.
            sb.AppendLine("b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo ,a.ProdName,a.ProdCustomNo,a.DescItem,a.Unit,cast(a.UnitPrice as float) UnitPrice,cast(a.Quantity as float) Quantity,cast(ifnull(a.DeductAmount,0) as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks,a.ProdNo");
            sb.AppendLine("from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The upper bound is the day after EndDate and is exclusive, so orders placed at any
            // time on the end day are still included.
            sb.AppendLine(string.Format("inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (strCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", strCondition));
            }
            sb.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            // The derived table builds a full category path for levels 1 to 3, such as
            // parent>child for level 2. Because it is an inner join, products whose category is
            // deleted or has a deleted ancestor drop out of the report.
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            sb.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sb.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sb.AppendLine("	union all");
            sb.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sb.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sb.AppendLine("	union all");
            sb.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sb.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sb.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode	) a	");

            var dt = GetData(sb.ToString());

            _list = new List<ReportFlowDetailInfo>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    _list
                        .Add(new ReportFlowDetailInfo
                        {
                            CategoryName = row["CategoryName"].ToString(),
                            SupplierName = row["SupplierName"].ToString(),
                            BillDate = (ConvertDateTimeToNullable(row["BillDate"]) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                            BillNo = row["CustomBillNo"].ToString(),
                            ProdNo = row["ProdNo"].ToString(),
                            ProdCustomNo = row["ProdCustomNo"].ToString(),
                            ProdName = row["ProdName"].ToString(),
                            DescItem = row["DescItem"].ToString(),
                            Unit = row["Unit"].ToString(),
                            UnitPrice = ConvertToNullable<decimal?>(Math.Round(row["UnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                            Quantity = ConvertToNullable<double?>(Math.Round(row["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                            DeductAmount = ConvertToNullable<decimal?>(Math.Round(row["DeductAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                            Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                            Remarks = row["Remarks"].ToString()
                        });
                }
                // BillDate is a yyyy-MM-dd string, so sorting it as text still gives chronological
                // order within each supplier. If the query returns null, the grid keeps its
                // previous contents.
                DataSourceFirst = _list.OrderBy(x => x.SupplierName).ThenBy(x => x.BillDate).ToList();
            }

        }

        public override void BuildChart()
        {
            var data = new List<ReportFlowDetailInfo>();
            foreach (var item in _list)
            {
                data.Add(item);
            }

            // Products with a zero or negative amount are dropped so they never become chart
            // slices or appear as selectable suppliers.
            ChartSourceAll = ProdNameHandler<ReportFlowDetailInfo>(data).Where(c => c.Amount > 0).
                Select(c => new Core.Infrastructure.CommonTuple<string, string, decimal>(
                    c.SupplierName, c.ProdName, c.Amount)).
                OrderByDescending(x => x.Third).ToList();

            this.SupplierSource = ChartSourceAll.Select(p => p.First).Distinct().Select(p => p).OrderBy(p => p).ToList();

            NotifyOfPropertyChange(() => SupplierSource);

            // A selection missing from the new supplier list falls back to the first supplier, or
            // null when the list is empty. Otherwise the same value is reassigned so the setter
            // rebuilds the slices from the fresh ChartSourceAll.
            SelectedSupplier = SupplierSource != null && SupplierSource.All(c => c != SelectedSupplier) ? SupplierSource.FirstOrDefault() : SelectedSupplier;

        }

        public override void InitParseText()
        {
            var endText = "\r\n    数据来源:订购单";
            if (_list.Count > 0)
            {
                var items = _list.GroupBy(c => c.SupplierName)
                    .Select(g => new { SupplierName = g.Key, Amount = g.Sum(x => x.Amount) });
                // Suppliers tied at the highest total are all named together in the summary.
                var maxAmount = items.Max(x => x.Amount);
                var maxSuppliers = items
                    .Where(x => x.Amount == maxAmount)
                    .Select(x => x.SupplierName);
                var margeStrSupplier = MargeStrBySign(maxSuppliers);
                var totalAmount = _list.Sum(x => x.Amount);
                var baseText = string.Format("    自{0}-{1}，您选择的{2}个供应商，累计订购金额{3}元",
                StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count, totalAmount);

                if (totalAmount > 0)
                {
                    // The percentage is the top supplier's share of the grand total. For example,
                    // if A and B each have 300 out of 800, both are named with 37.5%.
                    ChartText = string.Format("{0}。其中{1}订购金额最多，{5}达到{2}元，{5}占比{3}%。{4}",
                           baseText,
                            margeStrSupplier, maxAmount,
                            totalAmount == 0 ? 0 : Math.Round(maxAmount * 100 / totalAmount, 2, MidpointRounding.AwayFromZero),
                            endText, GetMoreAdd<string>(maxSuppliers));
                }
                else
                {
                    // A zero or negative grand total omits the top-supplier sentence, because a
                    // share would be meaningless.
                    ChartText = string.Format("{0}。{1}", baseText, endText);
                }

            }
            else
            {
                // Every branch appends the same data-source note, including the no-records case.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个供应商均无订购记录。{3}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count, endText);
            }

            NotifyOfPropertyChange(() => ChartText);

        }
    }
}
