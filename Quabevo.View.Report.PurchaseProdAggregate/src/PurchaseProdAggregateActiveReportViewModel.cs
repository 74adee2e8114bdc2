/*
 * Builds a per-product summary of goods received minus goods returned over a date range, along
 * with a chart and an analysis sentence. InitTableData runs a SQLite query over receipt and return
 * bills, parses the rows into _list and exposes them sorted as DataSourceFirst. BuildChart turns
 * _list into per-product amounts in ChartParseSource and a top-ten share chart. InitParseText
 * writes text from ChartParseSource, so the three methods depend on running in that order. When a
 * product arrives in PassConditionInfo, the first report waits for activation, which narrows the
 * search to that product.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using System.IO;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.PurchaseProdAggregate
{
    public class PurchaseProdAggregateActiveReportViewModel : PurchaseActiveReportViewModel,
        IPurchaseProdAggregateActiveReportViewModel
    {
        /// <summary>
        /// Holds the parsed rows of the last query, unsorted; HideWindow and BuildChart read it, so
        /// it must be filled before either runs.
        /// </summary>
        private IList<ReportSummaryInfo> _list;

        /// <summary>
        /// Any argument that is not an IReportRecordService is ignored, and ReportRecordService is
        /// then left unset.
        /// </summary>
        public PurchaseProdAggregateActiveReportViewModel(object objects)
        {
            if(objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "PurchaseProdAggregate";
            DisplayName = "物品收退货汇总表";
        }

        public  List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// Loads the layout embedded in this assembly under the assembly name plus
        /// ".ActiveReportPurchaseProdAggregate.rdlx"; it yields null if no such resource exists.
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                return
                    GetType().Assembly.GetManifestResourceStream(String.Format("{0}.ActiveReportPurchaseProdAggregate.rdlx",
                                                                               GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// The report view is hidden when no query has run yet or the last one returned no rows.
        /// </summary>
        public override void HideWindow()
        {

            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            //初始化
            DataSourceFirst = new List<ReportSummaryInfo>();
            // The view binds to an empty source before any data is loaded.
            NotifyOfPropertyChange(()=>DataSourceFirst);
            // With a passed product the report is not run here; OnActivate runs it after applying
            // that product as the condition.
            if (PassConditionInfo == null)
            {
                 Report();
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// Only acts while PassConditionInfo is set, so only the first activation after a product
        /// is passed in runs a report.
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add((PassConditionInfo as ProdInfo));
                //日期初始化为当前年
                var date = DateTime.Now;
                // The range runs from January 1 of the current year through today, for example
                // 2024-01-01 to the current date.
                StartDate = new DateTime(date.Year, 1, 1);
                EndDate = date.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Clearing the condition stops later activations from resetting the user's
                // selection and running the report again.
                PassConditionInfo = null;
                Report();
            }
        }

        public override void InitTableData()
        {
           

            #region sql生成

            var Sb = new StringBuilder();
            // When the product condition is not empty, it is pasted verbatim into both IN lists
            // below.
            var prodCodes = GetProdCondition();
          

            //收退货单生成sql
            Sb.AppendLine("--物品收退货汇总表");
            Sb.AppendLine(
                "select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,a.Quantity,a.Amount,a.AvgragePrice ");
            Sb.AppendLine("from ");
            Sb.AppendLine("(");
            // The outer sum merges each product's receipt row with its return row, giving net
            // quantity and net amount.
            Sb.AppendLine("	select a.[ProdNo],total(BillCount) BillCount,total(AvgragePrice) AvgragePrice,total(Quantity) Quantity,total(Amount) Amount");
            Sb.AppendLine("	from ");
            Sb.AppendLine("	(");
            Sb.AppendLine("		select a.[ProdNo],");
            // The average price comes only from receipts (amount divided by actual received
            // quantity), with 0 when nothing was received. For example, 100 over 40 units gives
            // 2.5; the return row adds 0 to it and 0 to the bill count.
            Sb.AppendLine("		count(distinct b.[BillNo]) BillCount,case when total(c.[ActualReceivedQuantity])= 0 then 0 else (total(a.[Amount])+0.0)/(total(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            Sb.AppendLine("		total(c.[ActualReceivedQuantity]) Quantity,total(a.[Amount]) Amount");
            Sb.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // Comparing with the day after EndDate keeps the whole end day. For example, an end
            // date of 2024-03-31 accepts times up to, but not including, 2024-04-01.
            Sb.AppendLine(string.Format("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	",
                                        StartDate.ToString("yyyy-MM-dd"),
                                        EndDate.ToString("yyyy-MM-dd")));

            Sb.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            if (prodCodes.IsNotNullOrEmpty())
            {
                Sb.AppendLine(string.Format("where a.ProdNo in ({0})", prodCodes));
            }
            Sb.AppendLine("		group by a.[ProdNo]");
            Sb.AppendLine("		union all ");
            // Returns are negated so the outer sum subtracts them. For example, receipts of 40
            // units / 100 and returns of 8 units / 20 net to 32 units / 80.
            Sb.AppendLine("		select a.[ProdNo],0 BillCount,0 AvgragePrice,");
            Sb.AppendLine("		-total(a.[Quantity]) Quantity,-total(a.[Amount]) Amount");
            Sb.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");
            Sb.AppendLine(
                string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0",
                              StartDate.ToString("yyyy-MM-dd"),
                              EndDate.ToString("yyyy-MM-dd")));
            if (prodCodes.IsNotNullOrEmpty())
            {
                Sb.AppendLine(string.Format("where a.ProdNo in ({0})", prodCodes));
            }
            Sb.AppendLine("		group by a.[ProdNo]");
            Sb.AppendLine("	) a");
            Sb.AppendLine("	group by a.[ProdNo]");
            Sb.AppendLine(") a");
            // The inner joins drop products missing from PROD_INFO and products whose category is
            // not in the path list below.
            Sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            Sb.AppendLine("inner join ");
            Sb.AppendLine("(");
            // Builds full category paths for levels 1 to 3, joined with ">" from the top level
            // down; each level's parents must also be undeleted.
            Sb.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            Sb.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            Sb.AppendLine("	union all");
            Sb.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            Sb.AppendLine(
                "	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            Sb.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            Sb.AppendLine("	union all");
            Sb.AppendLine(
                "	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            Sb.AppendLine(
                "	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            Sb.AppendLine(
                "	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            Sb.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            Sb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            Sb.AppendLine("");
            Sb.AppendLine("");
           

            #endregion

            // A null result leaves _list empty and DataSourceFirst holding its previous value.
            var result = GetData(Sb.ToString());

            //解析数据
            _list = new List<ReportSummaryInfo>();
            if (result != null)
            {
                foreach (DataRow row in result.Rows)
                {
                    // Amounts and prices are rounded to 2 places and quantities to 3, with
                    // midpoints rounded away from zero, so 2.345 becomes 2.35.
                    _list.Add(new ReportSummaryInfo()
                                  {
                                      CategoryName = row["CategoryName"].ToString(),
                                      ProdNo=row["ProdNo"].ToString(),
                                      ProdCustomNo=row["ProdCustomNo"].ToString(),
                                      ProdName=row["ProdName"].ToString(),
                                      DescItem=row["DescItem"].ToString(),
                                      Unit=row["Unit"].ToString(),
                                      AvgragePrice=Math.Round(row["AvgragePrice"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero),
                                      BillCount=row["BillCount"].SafelyConvertTo<int>(),
                                      Quantity=ConvertToNullable<double?>(row["Quantity"] == null ? 0 : Math.Round(row["Quantity"].SafelyConvertTo<double>(),3,MidpointRounding.AwayFromZero)),
                                      Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero)
                                  });
                }

                // Sorted for display by category path, then custom number, name, description and
                // unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }

        /// <summary>
        /// Throws if InitTableData has not run, because _list is still null.
        /// </summary>
        public override void BuildChart()
        {
            // ChartParseSource keeps every product, including zero and negative net amounts,
            // because InitParseText needs them for totals and signs.
            ChartParseSource = ProdNameHandler(_list.ToList())
                               .Select(c => new KeyValuePair<string, decimal>(c.ProdName,(decimal) c.Amount)).ToList();
            // The chart uses only positive amounts, largest first, and their total is the
            // denominator for each share.
            var source =ChartParseSource.Where(c => c.Value > 0).Select(c=> new KeyValuePair<string,decimal>(c.Key,c.Value)).OrderByDescending(x=>x.Value).ToList();
            var totle = source.Sum(x=>x.Value);
            // Beyond ten products the rest are folded into one extra entry. For example, with 12
            // products totalling 1000 and the top ten summing to 900, the extra entry is 100.
            if(source.Count >10)
            {
                var other =source.Take(10).Sum(x=>x.Value);
                source.RemoveRange(10,source.Count -10);
                source.Add(new KeyValuePair<string, decimal>("其他",totle -other));
            }

            //赋值
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var item in source)
            {
                // Amount is a fraction rather than a percent: 100 out of 1000 gives 0.1. The zero
                // guard covers an empty list.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                                      {
                                          Amount =totle ==0 ?0: (decimal) (item.Value/totle),
                                          ProdName = item.Key,
                                          SupplierName =string.Empty
                                      });
            }
            NotifyOfPropertyChange(() => ArChartSource);
        }

        /// <summary>
        /// Reads ChartParseSource, so BuildChart must have run first.
        /// </summary>
        public override void InitParseText()
        {
            //分析
            var suffix = "\r\n    数据来源：收货单、退货单";

            #region 分析

            if (ChartParseSource.Count > 0)
            {
                // The product count is the number of selected products, or the count from
                // GetProdInfos when none are selected. The total is the net sum, including
                // negative amounts.
                var prefix =
                String.Format("    自{0}-{1}，您选择的{2}个物品，累计收退货金额{3}元", StartDate.ToString("yyyy年MM月dd日"),
                              EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count
                , ChartParseSource.Sum(x=>x.Value));
                // With no positive amount, the text stops after the totals and names no largest
                // product.
                if (ChartParseSource.All(x => x.Value <= 0))
                {
                    ChartText = String.Format("{0}。{1}", prefix, suffix);
                }
                else
                {
                    var maxProdAmount = ChartParseSource.Max(x => x.Value);
                    // Every product that ties for the maximum is named.
                    var prodInfos = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(c=>c.Key);
                    var sign = MargeStrBySign(prodInfos);
                    //可能存在负数
                    if (ChartParseSource.Any(x => x.Value < 0))
                    {
                        // A share is left out when any amount is negative, because the net total
                        // can then be smaller than the maximum. For example, 300 and -100 would
                        // give 150%.
                        ChartText = String.Format("{0}，其中{1}收退货金额最大，{4}达到{2}元。{3}", prefix, sign,
                                                  maxProdAmount, suffix,GetMoreAdd(prodInfos));
                    }
                    else
                    {
                        // The share is maximum times 100 over the net total, rounded to 2 places.
                        // For example, 300 out of 1200 gives 25.00.
                        ChartText = String.Format("{0}，其中{1}收退货金额最大，{5}达到{2}元，{5}占比{3}%。{4}", prefix, sign,
                                                  maxProdAmount,
                                                  ChartParseSource.Sum(x => x.Value) == 0
                                                      ? 0
                                                      : Math.Round(
                                                          (maxProdAmount*100)/ChartParseSource.Sum(x => x.Value), 2,
                                                          MidpointRounding.AwayFromZero), suffix,GetMoreAdd(prodInfos));
                    }
                }
            }
            else
            {
                // With no rows at all, the text only says the selected products have no receipt or
                // return records in the range.
                ChartText = String.Format("    自{0}-{1}，您选择的{2}个物品均无收退货记录。{3}", StartDate.ToString("yyyy年MM月dd日"),
                                              EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, suffix);
            }
            #endregion
            NotifyOfPropertyChange(() => ChartText);
        }
    }
}
