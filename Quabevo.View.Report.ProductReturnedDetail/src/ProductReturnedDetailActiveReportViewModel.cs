/*
 * Builds the product return detail report: for a date range and an optional product selection it
 * queries returned-bill lines per product and supplier, sorts them into the report data source,
 * turns per-product amounts into chart shares and writes a summary text. InitTableData must run
 * first because it fills _list, which BuildChart, HideWindow and InitParseText read. BuildChart in
 * turn fills ChartParseSource for InitParseText. A condition passed in from elsewhere is applied
 * on activation and then cleared, so the preset range and product only seed the first run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Report.ProductReturnedDetail
{
    public class ProductReturnedDetailActiveReportViewModel : PurchaseActiveReportViewModel, IProductReturnedDetailActiveReportViewModel
    {
        /// <summary>
        /// Report rows from the last query; null until InitTableData runs, and empty if the query
        /// returned no table.
        /// </summary>
        private IList<ReportDetailInfo> _list;


        /// <summary>
        /// 物品退货
        /// </summary>
        /// <param name="objects"></param>
        public ProductReturnedDetailActiveReportViewModel(object objects)
        {
            // The argument is adopted as the record service only when it implements
            // IReportRecordService; any other object is ignored.
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = EnumTableName.ProductReturnedDetail.ToString();
            DisplayName = "物品退货明细表";
        }

        public List<Core.Infrastructure.CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// Per-product amount totals with no "other" bucket, kept for the summary text.
        /// </summary>
        List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override System.IO.Stream ReportStream
        {
            // Reads the report layout embedded in this assembly, named from the assembly name plus
            // the .rdlx file name; GetManifestResourceStream returns null when no such resource
            // exists.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductReturnedDetail.rdlx", GetType().Assembly.GetName().Name)); }
        }

        public override void HideWindow()
        {
            // Passes true, meaning no data, when the query has not run yet or produced no rows.
            HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Gives the view an empty source to bind to before any query runs.
            DataSourceFirst = new List<ReportDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            // Without a passed-in condition the report runs at once with defaults; with one,
            // OnActivate applies it instead.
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
            if (PassConditionInfo != null)
            {
                // Replaces the selection with the single passed product and sets the range from
                // the first day of the current year through today.
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var date = DateTime.Now;
                StartDate = new DateTime(date.Year, 1, 1);
                EndDate = date.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Cleared before running, so later activations keep whatever the user has changed.
                PassConditionInfo = null;
                Report(true);
            }

        }

        public override void InitTableData()
        {
            var sb = new StringBuilder();
            var prodCondition = GetProdCondition();
            sb.AppendLine("--物品退货明细表");
            // The outer query attaches product details and the category path to each
            // product/supplier aggregate and casts the sums to float.
            sb.AppendLine("select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.BillCount,cast(a.Quantity  as float) Quantity,cast(a.Amount as float) Amount from");
            sb.AppendLine("(");
            sb.AppendLine("		select a.[ProdNo],b.SupplierName,count(DISTINCT b.BillNo) BillCount,");
            sb.AppendLine("		case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end AvgragePrice,");
            sb.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount");
            // Only non-deleted bill lines and returned bills count; BillCount counts distinct
            // bills per product and supplier.
            sb.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The end date is made inclusive by comparing against the day after it with SQLite's
            // date function, so returns at any time on the end day are included.
            sb.AppendLine(string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // With an empty condition no product filter is added, and all products are reported.
            if (prodCondition.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("and a.ProdNo in ({0})", prodCondition));
            }

            sb.AppendLine("		group by a.[ProdNo],b.SupplierName");
            sb.AppendLine(") a");
            sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            // Builds a full category path for each code at levels 1 to 3, joined with '>'; for
            // example, a level-3 category C under B under A yields "A>B>C". Products whose
            // category chain has a deleted or missing level drop out of the inner join.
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
            sb.AppendLine("");
            var tbl = GetData(sb.ToString());
            _list = new List<ReportDetailInfo>();
            // If no table comes back, _list stays empty and DataSourceFirst keeps its previous
            // value.
            if (tbl != null)
            {
                foreach (DataRow row in tbl.Rows)
                {
                    _list.Add(new ReportDetailInfo
                    {
                        CategoryName = row["CategoryName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        SupplierName = row["SupplierName"].ToString(),
                        BillCount = row["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(row["Quantity"] == null ? 0 : Math.Round(row["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                    });
                }
                // Sorted by category path, then custom number, name, description and unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);

            }

        }



        public override void BuildChart()
        {
            // _list must already be filled by InitTableData. Amounts are summed per product name
            // after ProdNameHandler, largest first.
            var surce = ProdNameHandler(_list.ToList());
            ChartParseSource = surce.GroupBy(c => c.ProdName)
                                    .Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount)))
                                    .OrderByDescending(x => x.Value).ToList();


            var chartSource = surce.GroupBy(c => c.ProdName)
                .Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount)))
                .OrderByDescending(x => x.Value).ToList();
            // When there are more than ten names, the top ten are kept and the rest are folded
            // into one bucket; for example, twelve names totalling 1000 with the top ten at 900
            // add a bucket of 100.
            if (chartSource.Count > 10)
            {
                var sumAmount = chartSource.Sum(x => x.Value);
                var toSum = chartSource.Take(10).Sum(x => x.Value);
                chartSource.RemoveRange(10, chartSource.Count - 10);
                chartSource.Add(new KeyValuePair<string, decimal>("其他", sumAmount - toSum));
            }
            NotifyOfPropertyChange(() => chartSource);
            // Each slice becomes a fraction of the total, so 250 of 1000 gives 0.25; a zero total
            // gives zeros instead of dividing by zero.
            var totalAmount = chartSource.Sum(x => x.Value);
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var data in chartSource)
            {
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = totalAmount == 0 ? 0 : data.Value / totalAmount,
                    ProdName = data.Key,
                    SupplierName = string.Empty
                });
            }
        }


        public override void InitParseText()
        {
            var resultTip = "\r\n    数据来源：退货单";
            // Reads ChartParseSource, so BuildChart must have run first.
            if (ChartParseSource.Count > 0)
            {
                var totalAmount = ChartParseSource.Sum(x => x.Value);

                var maxProdAmount = ChartParseSource.Max(x => x.Value);

                // All names tied at the highest amount are reported together.
                var maxProds = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(c => c.Key);

                var moreAdd = GetMoreAdd(maxProds);

                var str = MargeStrBySign(maxProds);

                // The product count falls back to all products when none is selected. The return
                // count sums BillCount over the product/supplier rows, so one bill with several
                // products counts once per row. The share is rounded to two places, so 250 of 1000
                // gives 25.00, and placeholder {9} appears twice.
                ChartText =
                    string.Format(
                        "    自{0}-{1}，您选择的{2}个物品，累计退货次数{3}次，累计退货金额{4}元。其中{5}退货金额最高，{9}达到{6}元，{9}占比{7}%。{8}",
                        StartDate.ToString("yyyy年MM月dd日"),
                        EndDate.ToString("yyyy年MM月dd日"),
                        SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,
                        _list.Sum(x => x.BillCount),
                        totalAmount,
                        str,
                        maxProdAmount,
                        totalAmount == 0 ? 0 : Math.Round(maxProdAmount * 100 / totalAmount, 2, MidpointRounding.AwayFromZero),
                        resultTip, moreAdd);
            }
            else
            {
                ChartText =
                    string.Format(
                        "    自{0}-{1}，您选择的{2}个物品均无退货记录。{3}",
                        StartDate.ToString("yyyy年MM月dd日"),
                        EndDate.ToString("yyyy年MM月dd日"),
                        SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, resultTip);
            }
            NotifyOfPropertyChange(() => ChartText);
        }


    }
}
