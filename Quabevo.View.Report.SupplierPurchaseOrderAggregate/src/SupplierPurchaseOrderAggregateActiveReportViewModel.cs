/*
 * Builds a supplier purchase-order summary report from order lines in a date range, optionally
 * limited to chosen suppliers. InitTableData runs one SQL query and keeps each row as a
 * ReportDetailInfo in _list, which the table shows through DataSourceFirst. BuildChart reduces
 * _list to supplier/product/amount tuples in ChartSourceAll and fills the supplier picker.
 * ChangeChartData turns one supplier's tuples into share fractions for the chart. InitParseText
 * writes a summary sentence from _list and ChartSourceAll, so it needs InitTableData and then
 * BuildChart to have run first.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Report.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.IO;
using System.Data;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Report.SupplierPurchaseOrderAggregate
{
    //供应商订购汇总表
    public class SupplierPurchaseOrderAggregateActiveReportViewModel : SupplyActiveReportViewModel, ISupplierPurchaseOrderAggregateActiveReportViewModel
    {
        /// <summary>
        /// Rows from the last query; null until InitTableData runs, and HideWindow treats null the
        /// same as an empty result.
        /// </summary>
        private IList<ReportDetailInfo> _list;

        /// <summary>
        /// ReportRecordService is set only when the argument implements IReportRecordService; any
        /// other object leaves it unset.
        /// </summary>
        public SupplierPurchaseOrderAggregateActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "SupplierPurchaseOrderAggregate";
            DisplayName = "供应商订购汇总表";
        }

        /// <summary>
        /// Tuples of supplier name, product name and amount, sorted by amount with the largest
        /// first.
        /// </summary>
        public List<CommonTuple<string,string,decimal>> ChartSourceAll  { get; set; }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus a fixed layout file name;
                // GetManifestResourceStream returns null if no such resource is embedded.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierPurchaseOrderAggregate.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }

        public override string SelectedSupplier
        {
            get { return base.SelectedSupplier; }
            // The chart is rebuilt for the new supplier before the base setter stores it, so
            // ChartSourceAll must already be filled.
            set { ChangeChartData(value); base.SelectedSupplier = value; }
        }

        private void ChangeChartData(string sup)
        {

            // This supplier's products, largest amount first, so the top ten come first.
            var chartData = ChartSourceAll.Where(p => p.First.Equals(sup)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderByDescending(x => (x.Value)).ToList();
            decimal total =chartData.Sum(x => (x.Value));
            // With 12 products totalling 1000 where the top ten sum to 900, ten are kept and "其他"
            // gets the remaining 100; otherTotal holds the top-ten sum.
            if (chartData.Count > 10)
            {
                decimal otherTotal = chartData.Take(10).Sum(x => (x.Value));
                chartData.RemoveRange(10, chartData.Count - 10);
                chartData.Add(new KeyValuePair<string, decimal>("其他", total - otherTotal));
            }

            // The existing list instance is reused and cleared rather than replaced.
            if (ArChartSource == null)
            {
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            }
            else
            {
                ArChartSource.Clear();
            }
            foreach (var p in chartData)
            {
                // Amount is a fraction of the supplier total, not a percent: 250 of 1000 gives
                // 0.25. A zero total yields 0 instead of dividing by zero.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = total == 0 ? 0 : p.Value / total,
                    ProdName = p.Key,
                    SupplierName = sup,
                });
            }

        }

        #region 重载
        /// <summary>
        /// The table starts empty. The report runs here only when no supplier was passed in;
        /// otherwise InitSearchCondition runs it on activation with that supplier.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSourceFirst = new List<ReportDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            if (PassConditionInfo == null)
            {
                this.Report(true);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
            // A passed-in supplier replaces the selection, and the range becomes 1 January of this
            // year through today. The condition is then cleared so later activations keep whatever
            // the user has set.
            if (PassConditionInfo != null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                this.Report(true);
            }
        }

        public override void HideWindow()
        {
            
            // The hidden state depends on whether the last query returned any rows.
            HideReportViewByThreeState(_list == null || _list.Any() == false);
        }

        public override void InitTableData()
        {
            var sb = new StringBuilder();
            var suppCondition = GetSuppplierCondition();
            sb.AppendLine("--供应商订购汇总表");
            // The outer query joins per-supplier, per-product totals to the product, its category
            // path and its supplier's overall total.
            sb.AppendLine("select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.BillCount,a.Quantity Quantity,a.Amount Amount,a.AvgragePrice AvgragePrice,sup.TotalAmount");
            sb.AppendLine("from ");
            sb.AppendLine("(");
            sb.AppendLine("	select b.SupplierName,a.ProdNo,count(DISTINCT b.BillNo) BillCount,total(a.Quantity) Quantity,total(a.Amount) Amount,");
            // The average price is amount divided by quantity, or 0 when the quantity total is
            // zero. SQLite total() gives 0.0 rather than NULL on an empty group.
            sb.AppendLine("	case when total(a.[Quantity])= 0 then 0 else (total(a.[Amount]))/(total(a.[Quantity])) end  AvgragePrice");
            sb.AppendLine("	from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The upper bound is the day after EndDate, exclusive, so orders timed at any point on
            // EndDate are included.
            sb.AppendLine(string.Format("	inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // An empty supplier condition adds no filter, so every supplier is reported.
            if (suppCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", suppCondition));
            }
            sb.AppendLine("	group by  a.ProdNo,b.SupplierName");
            sb.AppendLine("	order by b.SupplierName,a.ProdNo");
            sb.AppendLine(") a");
            sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            // Builds category paths joined by '>' for levels 1 to 3, such as "A>B>C". The inner
            // join drops products whose category has no non-deleted chain.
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
            sb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            // Each supplier's total uses the same date and supplier filter, so every row carries
            // its supplier's full amount.
            sb.AppendLine("inner join (");
            sb.AppendLine("select b.SupplierName,total(a.Amount) TotalAmount");
            sb.AppendLine("from (select * from BILL_PROD_INFO where isdeleted=0) a");
            sb.AppendLine(string.Format("	inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", suppCondition));
            }
            sb.AppendLine("group by  b.SupplierName");
            sb.AppendLine(") sup on sup.SupplierName=a.SupplierName");
            sb.AppendLine("order by a.SupplierName");
            var dt = this.GetData(sb.ToString());
            // _list is replaced even when no table comes back, leaving it empty rather than stale.
            this._list = new List<ReportDetailInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Quantities are rounded to 3 places and money to 2, with halves rounded away
                    // from zero: 2.345 becomes 2.35.
                    this._list.Add(new ReportDetailInfo
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        ProdNo = dr["ProdNo"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        BillCount = dr["BillCount"].SafelyConvertTo<int>(),
                        Quantity = Math.Round(dr["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero),
                        Amount = Math.Round(dr["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        AvgragePrice = Math.Round(dr["AvgragePrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        TotalAmount=Math.Round(dr["TotalAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                    });
                }
                // DataSourceFirst is reassigned only when the query returned a table.
                this.DataSourceFirst = _list.OrderBy(p => p.SupplierName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }

        public override void BuildChart()
        {
            ChartSourceAll = ProdNameHandler(_list.ToList()).Select(c => new CommonTuple<string, string, decimal>(c.SupplierName,c.ProdName, c.Amount)).OrderByDescending(x => x.Third).ToList();
            // Only suppliers with a positive amount are listed. They appear in order of their
            // largest single product, since ChartSourceAll is sorted by amount.
            SupplierSource = ChartSourceAll.Where(c=>c.Third>0).Select(c => c.First).Distinct().ToList();
            NotifyOfPropertyChange(() => SupplierSource);
            // The current selection is kept if it is still listed. Otherwise the first supplier is
            // chosen, or null when the list is empty.
            if (SupplierSource.All(c => c != SelectedSupplier))
            {
                SelectedSupplier = SupplierSource.FirstOrDefault();
            }

            // The chart is rebuilt explicitly because a kept selection never goes through the
            // setter.
            if (SelectedSupplier.IsNotNullOrEmpty())
            {
                ChangeChartData(SelectedSupplier);
            }
            NotifyOfPropertyChange(() => SupplierSource);
        }

        public override void InitParseText()
        {
            string sourceText = "\r\n    数据来源：订购单";
            if (_list.Count > 0)
            {
                // Amounts are summed per supplier. Every supplier tied at the maximum is named in
                // no1.
                var ms = ChartSourceAll.GroupBy(c => c.First).Select(g => new { SupplierName = g.Key, Amount = g.Sum(x => x.Third) });
                var maxAmount = ms.Max(x => x.Amount);
                var no1 = ms.Where(x => x.Amount == maxAmount).Select(x => x.SupplierName);
                var no1Text = MargeStrBySign(no1);
                var totalAmount = _list.Sum(x => x.Amount);
                // The supplier count is the explicit selection, or every supplier when none is
                // selected.
                var moreTxt = string.Format("    自{0}-{1}，您选择的{2}个供应商，累计订购金额{3}元", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count, totalAmount);
                if (totalAmount > 0)
                {
                    // The share is the top supplier's amount over the overall total as a percent:
                    // 300 of 1200 gives 25.
                    ChartText = string.Format("{0}。其中{1}订购金额最高，{5}达到{2}元，{5}占比{3}%。{4}", moreTxt, no1Text, maxAmount, Math.Round((maxAmount * 100 / totalAmount), 2, MidpointRounding.AwayFromZero), sourceText, GetMoreAdd(no1));
                }
                else
                {
                    ChartText = string.Format("{0}。{1}", moreTxt, sourceText);
                }
            }
            else
            {
                // With no rows, the text says the suppliers have no order records and states no
                // amounts.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个供应商均无供货记录。{3}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count, sourceText);
            }
            NotifyOfPropertyChange(() => ChartText);
        }
        #endregion
    }
}
