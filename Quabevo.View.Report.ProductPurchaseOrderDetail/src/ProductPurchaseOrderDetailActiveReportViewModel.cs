/*
 * Loads purchase-order lines for a date range and product selection, aggregates them per product
 * and supplier, and feeds the results to an ActiveReports table, a pie chart and a summary
 * sentence. InitTableData runs an SQLite query, rounds the values into ReportDetailInfo rows kept
 * in _list, and publishes them sorted as DataSourceFirst. BuildChart reads _list, so it must run
 * after InitTableData. It fills per-product totals for the text and per-supplier tuples for the
 * chart. Changing SelectedProduct rebuilds the pie slices from ChartSourceAll. InitParseText reads
 * ChartParseSource, so it depends on BuildChart having run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Report.ProductPurchaseOrderDetail
{
    /// <summary>
    ///     物品订购明细表 ActiveReports
    /// </summary>
    public class ProductPurchaseOrderDetailActiveReportViewModel : PurchaseActiveReportViewModel, IProductPurchaseOrderDetailActiveReportViewModel
    {
        #region constructor

        /// <summary>
        ///     物品订购明细表 ActiveReports
        /// </summary>
        public ProductPurchaseOrderDetailActiveReportViewModel(object objects)
        {
            // The argument is used only when it is an IReportRecordService; any other value leaves
            // ReportRecordService unset.
            if (objects is IReportRecordService)
                ReportRecordService = objects as IReportRecordService;
            ReportName = "ProductPurchaseOrderDetail";
            DisplayName = "物品订购明细表";
        }
        #endregion

        #region fields

        /// <summary>
        /// Filled by InitTableData and read by HideWindow and BuildChart; null until the first
        /// load.
        /// </summary>
        private IList<ReportDetailInfo> _list;

        #endregion

        #region Properties

        /// <summary>
        /// One (product, supplier, amount) tuple per row with a positive amount, in descending
        /// amount order.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        /// <summary>
        /// Total amount per product name, highest first, including zero or negative totals; used
        /// only for the summary text.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override Stream ReportStream
        {
            get
            {
                // The .rdlx layout is an embedded resource named after this assembly;
                // GetManifestResourceStream returns null if no resource has that name.
                var resourceName = string.Format("{0}.ActiveReportProductPurchaseOrderDetail.rdlx", GetType().Assembly.GetName().Name);
                return (GetType().Assembly.GetManifestResourceStream(resourceName));
            }
        }
        public override string SelectedProduct
        {
            get { return base.SelectedProduct; }
            set
            {
                // The slices are rebuilt before the base setter stores the value, so
                // ChartSourceAll must already have been filled by BuildChart.
                ChangeArChartData(value);
                base.SelectedProduct = value;
            }
        }

        private void ChangeArChartData(string selectedProduct)
        {
            // Picks the supplier rows of one product, ordered by amount with the largest first.
            List<KeyValuePair<string, decimal>> data =
                            ChartSourceAll.Where(p => p.First.Equals(selectedProduct))
                            .OrderByDescending(p=>p.Third)
                            .Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
            // Only the ten largest suppliers get their own slice. With 12 suppliers totalling 1000
            // whose top ten sum to 900, the last two are replaced by one "其他" slice of 100.
            if (data.Count > 10)
            {
                decimal all = data.Sum(x => x.Value);
                decimal top = data.Take(10).Sum(x => x.Value);
                data.RemoveRange(10, data.Count - 10);
                data.Add(new KeyValuePair<string, decimal>("其他", all - top));
            }
            // Each slice stores its share of the total rather than the amount, e.g. 100 / 1000 =
            // 0.1; a zero total yields 0 instead of dividing by zero.
            decimal sumAmount = data.Sum(x => x.Value);
            // The existing list is cleared and reused rather than replaced, and the change is then
            // raised explicitly.
            if (ArChartSource==null)
                ArChartSource =new List<ActiiveRePortsChartDataInfo>();
            else
                ArChartSource.Clear();
            foreach (KeyValuePair<string, decimal> keyValuePair in data)
            {
                // The supplier name goes into ProdName and the selected product into SupplierName.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = sumAmount == 0 ? 0 : keyValuePair.Value / sumAmount,
                    ProdName = keyValuePair.Key,
                    SupplierName = selectedProduct
                });
            }
            NotifyOfPropertyChange(() => ArChartSource);
        }

        #endregion

        #region method

        protected override void OnInitialize()
        {
            // The table source starts as an empty list so the view has something to bind before
            // any query runs.
            base.OnInitialize();
            DataSourceFirst = new List<ReportDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            //没有搜索条件
            if (PassConditionInfo == null)
            {
                // Without a passed-in condition the report runs at once with the default filters;
                // otherwise OnActivate, which runs after OnInitialize, handles it.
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
            if (PassConditionInfo != null)
            {
                // A passed-in product replaces the current selection with that single product, and
                // the range becomes January 1 of the current year through today.
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var dateTime = DateTime.Now;
                StartDate = new DateTime(dateTime.Year,1,1);
                EndDate = dateTime.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Clearing the condition makes this pre-fill run only once, so later activations
                // keep the user's filters.
                PassConditionInfo = null;
                Report(true);
            }
        }

        public override void HideWindow()
        {
            // Passes true when the last load produced no rows, including before any load.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }


        #region InitTableData

        /// <summary>
        ///     初始化表格数据
        /// </summary>
        public override void InitTableData()
        {
            var sbSql = new StringBuilder();
            // When this is empty, no product filter is added and every product in the range is
            // included.
            string strProds = GetProdCondition();
            sbSql.AppendLine("--物品订购明细表");
            sbSql.AppendLine(
                "select c.[CategoryName],a.[ProdNo],a.SupplierName,b.ProdCustomNo,b.[ProdName],b.[DescItem],b.[Unit],a.BillCount,cast(a.Quantity  as float) Quantity,cast(a.Amount as float) Amount,cast(a.AvgragePrice as float) AvgragePrice");
            sbSql.AppendLine("from ");
            sbSql.AppendLine("(");
            sbSql.AppendLine(
                "	select a.[ProdNo],b.SupplierName,count(distinct b.[BillNo]) BillCount,sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,");
            // Adding 0.0 forces real division; a zero total quantity gives an average price of 0.
            sbSql.AppendLine("	case when sum(a.[Quantity])= 0 then 0 else  (sum(a.[Amount])+0.0)  / (sum(a.[Quantity])+0.0)   end  AvgragePrice");
            sbSql.AppendLine("	from (select * from BILL_PROD_INFO where isdeleted=0)  a");
            // The end date is inclusive: the range is end date plus one day, exclusive, so orders
            // placed during the end day still match.
            sbSql.AppendLine(
                string.Format(
                    "	inner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and PURCHASEORDERDATE>=date('{0}') and PURCHASEORDERDATE<date('{1}','+1 day') and b.isDeleted=0",
                    StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (strProds.IsNotNullOrEmpty())
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", strProds));
            // One row per product and supplier, with the number of distinct orders and summed
            // quantity and amount.
            sbSql.AppendLine("	group by a.[ProdNo],b.SupplierName");
            sbSql.AppendLine(") a");
            sbSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sbSql.AppendLine("inner join ");
            sbSql.AppendLine("(");
            // Builds the full category path for levels 1 to 3, joined by '>' (for example
            // "A>B>C"). Products whose category is not found among non-deleted categories drop out
            // of the inner join.
            sbSql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sbSql.AppendLine("	union all");
            sbSql.AppendLine(
                "	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine(
                "	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sbSql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sbSql.AppendLine("	union all");
            sbSql.AppendLine(
                "	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine(
                "	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sbSql.AppendLine(
                "	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sbSql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sbSql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            sbSql.AppendLine("order by c.[CategoryName]");

            DataTable dtData = GetData(sbSql.ToString());
            // A fresh list is created even when the query returns nothing, so later readers see an
            // empty list rather than a stale one.
            _list = new List<ReportDetailInfo>();
            if (dtData != null)
            {
                foreach (DataRow dr in dtData.Rows)
                {
                    _list.Add(new ReportDetailInfo
                    {
                        CategoryName = dr["CategoryName"].ToString(),
                        ProdNo = dr["ProdNo"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        SupplierName=dr["SupplierName"].ToString(),
                        BillCount = dr["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(dr["Quantity"] == null
                            ? 0
                            : Math.Round(dr["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        Amount =
                            Math.Round(dr["Amount"].SafelyConvertTo<decimal>(), 2,
                                MidpointRounding.AwayFromZero),
                        AvgragePrice =
                            Math.Round(dr["AvgragePrice"].SafelyConvertTo<decimal>(), 2,
                                MidpointRounding.AwayFromZero)
                    });
                }
                // This ordering is applied on top of the SQL ordering, which sorts only by
                // category.
                DataSourceFirst =
                    _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(
                        p => p.DescItem).ThenBy(p => p.Unit);
            }
        }
        #endregion

        public override void BuildChart()
        {
            // ChartParseSource is grouped by product name only, so rows of the same name from
            // different suppliers are summed together.
            var logList = ProdNameHandler(_list.ToList());
            ChartParseSource =
                logList.GroupBy(c => c.ProdName).Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount))).OrderByDescending(x => x.Value).ToList();
            //构造饼状图数据源
            ChartSourceAll = logList.Where(c => c.Amount > 0)
                .Select(c => new CommonTuple<string, string, decimal>(c.ProdName,c.SupplierName, c.Amount)).OrderByDescending(x => x.Third).ToList();
            // Lists the products offered for the chart picker in alphabetical order; products with
            // no positive amount are not offered.
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(p => p).ToList();
            // If the current choice is no longer offered, the first product is selected, or null
            // when the list is empty. Assigning through the setter already rebuilds the slices.
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }
            if (SelectedProduct.IsNotNullOrEmpty())
            {
               // With null or empty selection the slices are left as the setter made them. A null
               // selection matches no rows, so the chart is cleared.
               ChangeArChartData(SelectedProduct);
            }

            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);
        }

        public override void InitParseText()
        {
            const string sourceText = "\r\n    数据来源：订购单";
            // An empty ChartParseSource means no orders matched, which leads to the "no records"
            // sentence below.
            if (ChartParseSource.Count > 0)
            {
                decimal sumAmount = ChartParseSource.Sum(x => x.Value);
                decimal maxProdAmount = ChartParseSource.Max(x => x.Value);
                // Several products can tie for the maximum; all of their names are merged into one
                // string.
                var maxNames = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(c => c.Key);
                string maxProdName = MargeStrBySign(maxNames);
                string startSelect =
                    string.Format("    自{0}-{1}，您选择的{2}个物品，累计订购金额{3}元",
                        StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                        SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,
                        sumAmount);
                // When matching rows sum to zero, the sentence omits the top-product part and its
                // percentage. Example: a maximum of 300 out of 1200 gives 25%.
                if (sumAmount > 0)
                    ChartText = string.Format(
                        "{0}。其中{1}订购金额最高，{5}达到{2}元，{5}占比{3}%。{4}",
                        startSelect, maxProdName, maxProdAmount,
                        sumAmount == 0 ? 0 : Math.Round((maxProdAmount * 100) / sumAmount, 2, MidpointRounding.AwayFromZero),
                        sourceText,GetMoreAdd(maxNames));
                else
                    ChartText = string.Format("{0}。{1}",startSelect, sourceText);
            }
            else
            {
                ChartText =
                   string.Format("    自{0}-{1}，您选择的{2}个物品均无订购记录。{3}", StartDate.ToString("yyyy年MM月dd日"),
                       EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, sourceText);
            }
            // The text is raised explicitly, since ChartText is assigned here without a
            // notification in this class.
            NotifyOfPropertyChange(() => ChartText);
        }
        #endregion
    }
}
