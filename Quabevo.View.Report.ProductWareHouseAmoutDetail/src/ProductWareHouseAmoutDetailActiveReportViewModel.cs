/*
 * Builds a per-product report of inbound and outbound stock amounts over a date range, with gross
 * profit and margin rate, from one SQLite query. InitTableData fills the shared _list field, which
 * the table source, BuildChart, InitParseText and HideWindow all read, so those depend on it
 * having run first. On first initialisation the report loads with default criteria. When a product
 * arrives in PassConditionInfo, activation instead narrows the selection to that product, sets the
 * range to the current year so far, and reports. The layout comes from an embedded .rdlx resource.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Quabevo.Core.Infrastructure.Extensions;
using Caliburn.Micro;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ViewModels;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.ProductWareHouseAmoutDetail
{
    public class ProductWareHouseAmoutDetailActiveReportViewModel : PurchaseActiveReportViewModel, IProductWareHouseAmoutDetailActiveReportViewModel
    {


        /// <summary>
        /// Rows from the last query; null until InitTableData runs.
        /// </summary>
        IList<ProductWareHouseAmoutDetailInfo> _list;
        /// <summary>
        /// 初始化
        /// </summary>
        public ProductWareHouseAmoutDetailActiveReportViewModel(object objects):base()
        {
            // Only an argument implementing IReportRecordService is kept; any other argument is
            // ignored and ReportRecordService is left as it was.
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }

            this.ReportName="ProductWareHouseAmoutDetail";
            (this as IScreen).DisplayName = "物品出入库金额分析表";
        }

        public List<ProductWareHouseAmoutDetailChartInfo> ChartSourceAll { get; set; }

        /// <summary>
        /// 图表数据源
        /// </summary>
        List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// 报表模板设置 为资源文件
        /// </summary>
        public override Stream ReportStream
        {
            get{
               // The resource name is this assembly's own name plus the .rdlx file name, so the
               // template must be embedded here under that name; GetManifestResourceStream returns
               // null if it is not found.
               return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductWareHouseAmoutDetail.rdlx",this.GetType().Assembly.GetName().Name)); }
        }

        public override void HideWindow()
        {

            // Passes true when there are no rows, including before any query has run and _list is
            // still null.
            this.HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }

        protected override void OnInitialize()
        {

            base.OnInitialize();
            // Starts the grid with an empty list and notifies, so the view has something bound
            // before any query runs.
            DataSourceFirst = new List<ReportDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            //当打开窗体没有传递参数的时候是默认加载，否则是打开窗体的同时穿带了查询的条件
            if (PassConditionInfo == null)
            {
                // With no passed condition, load with the default criteria now. With one, loading
                // is left to OnActivate so the passed product is applied first.
                Report(true);
                return;
            }
       }
       protected override void OnActivate()
       {
           base.OnActivate();
           // Runs on every activation, but does work only while PassConditionInfo is set.
           InitSearchCondition();
       }

        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {           
                // The passed product replaces any earlier selection rather than being added to it.
                SelectedProds.Clear();             
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var today = DateTime.Now;
                // The range runs from January 1 of the current year through today.
                this.StartDate = new DateTime(today.Year, 1, 1);
                this.EndDate = today.Date;
                NotifyOfPropertyChange(() => StartDate);

                NotifyOfPropertyChange(() => EndDate);
                // Cleared before reporting so later activations do not reset the user's criteria.
                PassConditionInfo = null;
                this.Report(true);

            }
        }
        /// <summary>
        /// Builds and runs the query, then fills _list and the sorted table source.
        /// </summary>
        public override void InitTableData()
        {
            StringBuilder sql = new StringBuilder();
            // Product filter; when non-empty it is placed inside IN (...) in each of the three
            // bill joins.
            var prodIterms = GetProdCondition(); 
            sql.AppendLine("--物品出入库金额分析表");
            sql.AppendLine("select a.ProdNo,c.ProdCustomNo,d.CategoryName,c.ProdName,c.DescItem,c.Unit,a.EnterQty EnterQuantity,");
            sql.AppendLine("a.EnterAmount,a.OutQty OutQuantity,a.OutAmount,ifnull(unitCost.DiffAmount,0.0) DiffAmount");
            sql.AppendLine("from ");
            sql.AppendLine("(");
            // Merges the inbound and outbound branches. Each product has at most one row from each
            // branch, and grouping again sums them into one row. total() gives 0.0 rather than
            // NULL, so a product with only one kind of movement still gets zeros. This level's
            // DiffAmount is not picked by the outer select.
            sql.AppendLine("\tselect a.[ProdNo],total(EnterAmount) EnterAmount,total(EnterQty) EnterQty ,total(OutAmount) OutAmount,total(OutQty) OutQty,(total(OutAmount) -total(EnterAmount)) DiffAmount");
            sql.AppendLine("\tfrom ");
            sql.AppendLine("\t(");
            sql.AppendLine("\t\tselect a.[ProdNo],\t\t");
            sql.AppendLine("\t\ttotal(a.[Amount]) EnterAmount,total(a.[Quantity]) EnterQty,0 OutAmount,0 OutQty");
            sql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // Comparing with < date(EndDate, '+1 day') keeps the whole end day, even when
            // EnterDate carries a time.
            sql.AppendLine(string.Format("\t\tinner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0\t\t",StartDate.ToString("yyyy-MM-dd"),EndDate.ToString("yyyy-MM-dd")));

            if (prodIterms.IsNotNullOrEmpty ())
            {
                // Appended right after the join line, so it extends the ON condition of the inner
                // join.
                sql.AppendLine(String.Format("and a.ProdNo in ({0})",prodIterms));
            }
            sql.AppendLine("\t\tgroup by a.[ProdNo]");
            sql.AppendLine("\t\tunion all ");
            sql.AppendLine("\t\tselect a.[ProdNo],0 EnterAmount,0 EnterQty ,total(a.[Amount]) OutAmount,total(a.[Quantity]) OutQty");
            sql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            sql.AppendLine(string.Format("\t\tinner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo    and b.OutDate>=date('{0}') and b.OutDate<date('{1}','+1 day') and b.isDeleted=0",StartDate.ToString("yyyy-MM-dd"),EndDate.ToString("yyyy-MM-dd")));
            if (prodIterms.IsNotNullOrEmpty ())
            {
                sql.AppendLine(String.Format("and a.ProdNo in ({0})",prodIterms));
            }
            sql.AppendLine("\t\tgroup by a.[ProdNo]");
            sql.AppendLine("\t) a");
            sql.AppendLine("\tgroup by  a.[ProdNo]");
            sql.AppendLine(") a");
            sql.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            sql.AppendLine("LEFT JOIN ");
            sql.AppendLine("(");
            // Gross profit per product: each outbound line adds (UnitPrice − UnitCost) × Quantity;
            // for example, price 12, cost 9 and quantity 5 give 15. A missing cost counts as 0, so
            // the whole sale price becomes profit.
            sql.AppendLine("\tselect a.[ProdNo],total((a.UnitPrice-ifnull(b.UnitCost,0.0))*a.Quantity) DiffAmount");
            sql.AppendLine("\tfrom ");
            sql.AppendLine("\t(");
            sql.AppendLine("\t\tselect a.[ProdNo],a.UnitPrice,a.Quantity,");
            sql.AppendLine("\t\t(");
            // Picks the most recent cost record at or before the bill's out date; the left join
            // below then fetches that record's UnitCost.
            sql.AppendLine("\t\t\tselect max(RecordDate)  from UnitCostHistory x");
            sql.AppendLine("\t\t\twhere x.RecordDate<=b.OutDate and x.ProdNo=a.ProdNo");
            sql.AppendLine("\t\t) RecordDate");
            sql.AppendLine("\t\tfrom BILL_PROD_INFO a");
            sql.AppendLine(string.Format("\t\tinner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo    and b.OutDate>=date('{0}') and b.OutDate<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (prodIterms.IsNotNullOrEmpty ())
            {
                sql.AppendLine(String.Format("and a.ProdNo in ({0})",prodIterms));
            }
            sql.AppendLine("\t\twhere a.IsDeleted=0");
            sql.AppendLine("\t) a ");
            sql.AppendLine("\tleft JOIN UnitCostHistory b on a.[ProdNo]=b.[ProdNo]  and a.RecordDate=b.RecordDate");
            sql.AppendLine("\tgroup by a.[ProdNo]"); 
            // Left join: products with no outbound lines get NULL here, which ifnull in the outer
            // select turns into 0.0.
            sql.AppendLine(") unitCost on unitCost.ProdNo=a.ProdNo");
            sql.AppendLine("inner join ");
            sql.AppendLine("(");
            // Builds full category paths for levels 1 to 3, joined with '>' as in
            // Parent>Child>Leaf. A level 2 or 3 category whose ancestor is deleted gets no path.
            sql.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sql.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            sql.AppendLine("\tunion all");
            sql.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sql.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            sql.AppendLine("\tunion all");
            sql.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sql.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sql.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0  ");
            // Inner join: products whose FK_CAT_CODE matches no path are left out of the report,
            // as are products missing from PROD_INFO.
            sql.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode");
            DataTable dt = GetData(sql.ToString());
            // Reset on every run, so a null table leaves an empty list.
            _list = new List<ProductWareHouseAmoutDetailInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Quantities are rounded to 3 places and amounts to 2, half away from zero, so
                    // 2.345 becomes 2.35. Amountrate is DiffAmount / OutAmount taken from the
                    // unrounded values and rounded to 4 places; for example, 15 / 60 gives 0.25. A
                    // zero outbound amount gives 0 instead of dividing.
                    _list.Add(new ProductWareHouseAmoutDetailInfo
                        {
                            CategoryName=dr["CategoryName"].ToString (),
                            ProdNo = dr["ProdNo"].ToString(),
                            ProdCustomNo=dr["ProdCustomNo"].ToString(),
                            ProdName=dr["ProdName"].ToString(),
                            DescItem=dr["DescItem"].ToString(),
                            Unit=dr["Unit"].ToString(),
                            EnterQuantity = Math.Round(dr["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                            EnterAmount = Math.Round(dr["EnterAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                            OutQuantity = Math.Round(dr["OutQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                            OutAmount = Math.Round(dr["OutAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                            DiffAmount=Math.Round(dr["DiffAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                            Amountrate =
                                Math.Round(
                                    dr["OutAmount"].SafelyConvertTo<decimal>() == 0
                                        ? 0
                                        : dr["DiffAmount"].SafelyConvertTo<decimal>() /
                                          dr["OutAmount"].SafelyConvertTo<decimal>(), 4,MidpointRounding.AwayFromZero)


                        });
                }
                // Assigned only when the table is non-null; otherwise DataSourceFirst keeps its
                // previous value.
                DataSourceFirst =
                    _list.OrderBy(p => p.CategoryName)
                         .ThenBy(p => p.ProdCustomNo)
                         .ThenBy(p => p.ProdName)
                         .ThenBy(p => p.DescItem)
                         .ThenBy(p => p.Unit);
            }
        }

        /// <summary>
        /// Fills ArChartSource with up to 10 products, ranked by gross profit.
        /// </summary>
        public override void BuildChart()
        {

            // Reads _list, so InitTableData must have run; the rows pass through ProdNameHandler
            // before ranking.
            var chartData = ProdNameHandler(_list.ToList());
            // Ranked by profit amount, highest first.
            var sumChart = chartData.OrderByDescending(c => c.DiffAmount)
                .Select(c => new ProductWareHouseAmoutDetailChartInfo
                {
                    ProdName = c.ProdName,
                    Amount = c.DiffAmount,
                    Amountrate = c.Amountrate
                }).ToList();
            if (chartData.Count > 10)
            {
                // Keeps the first 10 entries; for example, with 14 products the last 4 are
                // dropped.
                sumChart.RemoveRange(10, sumChart.Count - 10);
            }
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var argSumChart in sumChart)
            {
                // The chart value is the margin rate, not the profit amount used for ranking;
                // SupplierName is left blank for this report.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Amount = argSumChart.Amountrate,
                        ProdName = argSumChart.ProdName,
                        SupplierName = string.Empty
                    });
            }
        }

        /// <summary>
        /// Builds the summary sentence under the chart from _list and the current criteria.
        /// </summary>
        public override void InitParseText()
        {
            // Source note appended to every variant of the text.
            string remark = "\r\n    数据来源：入库单、出库单";
            if (_list.Count > 0)
            {
                // Total gross profit over all rows.
                var totalStockAmount = _list.Sum(x => x.DiffAmount);
                // FirstOrDefault is non-null here because the list has rows.
                var topRate =_list.OrderByDescending(x => x.Amountrate).FirstOrDefault().Amountrate;
                // All products sharing the top rate; more than one switches to the wording that
                // names only the first of them followed by 等.
                var topRateList = _list.Where(x => x.Amountrate == topRate).ToList();
                // Converted to a percentage with 2 places; for example, 0.2535 becomes 25.35.
                var percent = Math.Round(topRate * 100, 2, MidpointRounding.AwayFromZero);
                if (topRateList.Count > 1)
                {
                    // The count is the number of selected products, or every product from
                    // GetProdInfos when none is selected.
                    ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品,累计毛利润{3}元。其中{4}等物品的毛利率最高，达到{5}%。{6}",
                                              StartDate.ToString("yyyy年MM月dd日"),
                                              EndDate.ToString("yyyy年MM月dd日"),
                                              SelectedProds.Count > 0
                                                  ? SelectedProds.Count
                                                  : GetProdInfos().Count,
                                              totalStockAmount,
                                              topRateList.FirstOrDefault().ProdName,
                                              percent,
                                              remark);
                }
                else
                {
                    ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品,累计毛利润{3}元。其中物品{4}的毛利率最高，达到{5}%。{6}",
                                             StartDate.ToString("yyyy年MM月dd日"),
                                             EndDate.ToString("yyyy年MM月dd日"),
                                             SelectedProds.Count > 0
                                                 ? SelectedProds.Count
                                                 : GetProdInfos().Count,
                                             totalStockAmount,
                                             topRateList.FirstOrDefault().ProdName,
                                             percent,
                                             remark);
                }
            }
            else
            {
                // With no rows, the text states that none of the counted products had any
                // movements.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品均无出入库记录。{3}",
                                          StartDate.ToString("yyyy年MM月dd日"),
                                          EndDate.ToString("yyyy年MM月dd日"),
                                          SelectedProds.Count > 0
                                              ? SelectedProds.Count
                                              : GetProdInfos().Count,
                                          remark);
            }
            // Notifies so the bound summary text refreshes.
            NotifyOfPropertyChange(() => ChartText);
        }
    }
}
