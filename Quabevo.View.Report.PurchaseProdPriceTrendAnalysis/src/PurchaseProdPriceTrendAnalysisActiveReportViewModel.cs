/*
 * Builds a purchase report that shows, for each product bought in a chosen date range, its lowest,
 * highest and most recent unit price with quantities, amounts and suppliers, plus a chart of daily
 * prices for one product. InitTableData runs one SQLite query over purchase order lines and fills
 * _list and DataSourceFirst. BuildChart reads _list, runs a second query for each day's lowest
 * price and stores the result in ChartSourceAll. Choosing a product through SelectedProduct
 * filters ChartSourceAll into ArChartSource. When a product arrives through PassConditionInfo,
 * activation makes it the only selected product, resets the range to the current year so far and
 * calls Report(true).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.PurchaseProdPriceTrendAnalysis
{
    public class PurchaseProdPriceTrendAnalysisActiveReportViewModel : PurchaseActiveReportViewModel, IPurchaseProdPriceTrendAnalysisActiveReportViewModel
    {
        public PurchaseProdPriceTrendAnalysisActiveReportViewModel(object objects)
        {
            // Only an IReportRecordService argument is kept; any other argument, including null,
            // leaves ReportRecordService unset.
            if (objects is Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Data.Service.Interface.IReportRecordService;
            }
            ReportName = "PurchaseProdPriceTrendAnalysis";
            this.DisplayName = "物品价格走势分析表";
        }
        /// <summary>
        /// Holds the rows from the last InitTableData run in query order. It is null until that
        /// method has run; HideWindow treats null the same as empty, and BuildChart needs it to be
        /// filled.
        /// </summary>
        IList<PurchaseProdPriceTrendAnalysisInfo> _list;

        /// <summary>
        /// 图表源数据集合
        /// </summary>
        public List<Core.Infrastructure.CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        /// <summary>
        /// 图例饼图数据
        /// </summary>
        private List<KeyValuePair<string, decimal>>  ChartParseSource { get; set; }
        public override Stream ReportStream
        {
            get
            {
                // The layout is read from the embedded resource named after the assembly plus
                // ".ActiveReportPurchaseProdPriceTrendAnalysis.rdlx"; GetManifestResourceStream
                // returns null when no resource has that name.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.{1}", GetType().Assembly.GetName().Name, "ActiveReportPurchaseProdPriceTrendAnalysis.rdlx"));
            }
        }


        /// <summary>
        /// 被选择的产品
        /// </summary>
        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                // The chart is rebuilt from the incoming value before the base setter stores it,
                // so ArChartSource already matches the new product when the selection changes.
                ChangeChatData(value);
                base.SelectedProduct = value;
            }
        }

        /// <summary>
        /// 将图表源数据处理成页面展示数据
        /// </summary>
        /// <param name="prod"></param>
        private void ChangeChatData(string prod)
        {
            // If no chart data has been built yet, ArChartSource keeps its old value, but the
            // change notification below still fires.
            if (ChartSourceAll!=null)
            {
                var findList = ChartSourceAll.Where(p => p.First.Equals(prod)).ToList();
                // Dates are zero-padded yyyy-MM-dd strings, so ordering the text also orders the
                // points by date.
                var list = findList.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x=>x.Key).ToList();
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var item in list)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { Date = item.Key,Amount=item.Value, ProdName = prod });
                }
            }
            NotifyOfPropertyChange(() => ArChartSource);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSourceFirst = new List<PurchaseProdPriceTrendAnalysisInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            // When a product was passed in, InitSearchCondition runs the report on activation, so
            // it is not run here as well.
            if (PassConditionInfo == null) Report(true); //初始绑定数据源并渲染报表
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        void InitSearchCondition()
        {
            if (PassConditionInfo !=null)
            {
               SelectedProds.Clear();
               // The as cast gives null if the passed object is not a ProdInfo, and that null is
               // still added to the selection.
               SelectedProds.Add(PassConditionInfo as ProdInfo);
                DateTime nowTime = DateTime.Now;
                var firstDay = new DateTime(nowTime.Year, 1, 1);
                StartDate = firstDay;
                // The range runs from 1 January of the current year to today. The time part is
                // dropped because the queries compare whole days.
                EndDate = nowTime.Date;//将时分秒信息去除
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Clearing it means later activations keep the user's own criteria instead of
                // repeating this reset.
                PassConditionInfo = null;
               Report(true);
            }
        }

        /// <summary>
        /// 隐藏阅读器窗体
        /// </summary>
        public override void HideWindow()
        {
            // The viewer is hidden when there are no rows, whether because the list is null or
            // because it is empty.
            HideReportViewByThreeState(_list == null || !_list.Any() );
        }

        public override void InitTableData()
        {
            StringBuilder sbSql = new StringBuilder();
            // The condition text is placed as is inside each SQL "in (...)" list below. When it is
            // null or empty no product filter is added, and every product bought in the range is
            // reported.
            var productCondition = GetProdCondition();
            // The outer select adds product and category details to the merged price row. Each
            // amount is unit price times quantity, computed in SQL from the unrounded values.
            sbSql.AppendLine("select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,");
            sbSql.AppendLine("		a.minUnitPrice,	a.minQuantity,(a.minUnitPrice*a.minQuantity) minAmount,a.minSupplierName,");
            sbSql.AppendLine("		a.maxUnitPrice,	a.maxQuantity,(a.maxUnitPrice*a.maxQuantity) maxAmount,a.maxSupplierName,");
            sbSql.AppendLine("		a.newestUnitPrice,a.newestQuantity,(a.newestUnitPrice*a.newestQuantity) newestAmount,a.newestSupplierName from ");
            sbSql.AppendLine("(");
            sbSql.AppendLine("	select ");
            sbSql.AppendLine("	a.ProdNo,");
            // Each union branch below fills only its own three columns and writes 0 or '' in the
            // others. Grouping by ProdNo with total() and group_concat(...,'') therefore merges
            // them into one row per product; for example, a minimum price of 4.8 plus 0 from the
            // other two branches totals 4.8. SQLite's total() returns a float.
            sbSql.AppendLine("		total(a.minUnitPrice) minUnitPrice,	total(a.minQuantity) minQuantity,group_concat(a.minSupplierName,'') minSupplierName,");
            sbSql.AppendLine("		total(a.maxUnitPrice) maxUnitPrice,	total(a.maxQuantity) maxQuantity,group_concat(a.maxSupplierName,'') maxSupplierName,");
            sbSql.AppendLine("		total(a.newestUnitPrice) newestUnitPrice,	total(a.newestQuantity) newestQuantity,group_concat(a.newestSupplierName,'') newestSupplierName");
            sbSql.AppendLine("	from ");
            sbSql.AppendLine("	(");
            sbSql.AppendLine("		select a.ProdNo,");
            sbSql.AppendLine("		a.UnitPrice minUnitPrice,sum(a.Quantity) minQuantity,");
            // The lowest-price branch takes lines at the product's lowest unit price in the range
            // and sums their quantities. When several suppliers sold at that price, the smallest
            // supplier name is shown with '等' appended.
            sbSql.AppendLine("		case when count(DISTINCT b.SupplierName )>1 then min(b.SupplierName) ||'等' else min(b.SupplierName) end minSupplierName,");
            sbSql.AppendLine("		0 maxUnitPrice,0 maxQuantity,'' maxSupplierName,");
            sbSql.AppendLine("		0 newestUnitPrice,0 newestQuantity,'' newestSupplierName");
            sbSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");


            // The range covers the whole end day because dates must be on or after StartDate and
            // before the day after EndDate.
            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
                 StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("		inner join ");
            sbSql.AppendLine("		(");
            // This subquery finds each product's lowest unit price under the same date, deletion
            // and line-type filters.
            sbSql.AppendLine("			select a.ProdNo,min(a.UnitPrice) minPr from (select * from BILL_PROD_INFO where isdeleted=0) a");


            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
              StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("			where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            if (productCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", productCondition));
            }
            sbSql.AppendLine("			group by a.ProdNo");
            // Joining on both ProdNo and the minimum price keeps only the lines priced exactly at
            // that minimum.
            sbSql.AppendLine("		) minPr on a.UnitPrice=minPr.minPr and a.ProdNo=minPr.ProdNo");
            sbSql.AppendLine("		where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            sbSql.AppendLine("		group by a.ProdNo,a.UnitPrice");
            sbSql.AppendLine("		union all ");
            sbSql.AppendLine("		select a.ProdNo,");
            sbSql.AppendLine("		0 minUnitPrice,0 minQuantity,'' minSupplierName,");
            sbSql.AppendLine("		a.UnitPrice maxUnitPrice,sum(a.Quantity) maxQuantity,");
            // The highest-price branch mirrors the lowest-price branch, but shows the largest
            // supplier name when there are several suppliers.
            sbSql.AppendLine("		case when count(DISTINCT b.SupplierName )>1 then max(b.SupplierName) ||'等' else max(b.SupplierName) end maxSupplierName,");
            sbSql.AppendLine("		0 newestUnitPrice,0 newestQuantity,'' newestSupplierName  ");
            sbSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");


            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
              StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("		inner join ");
            sbSql.AppendLine("		(");
            sbSql.AppendLine("			select a.ProdNo,max(a.UnitPrice) maxPr from (select * from BILL_PROD_INFO where isdeleted=0) a");


            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
              StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("			where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            if (productCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", productCondition));
            }
            sbSql.AppendLine("			group by a.ProdNo");
            sbSql.AppendLine("		) maxPr on a.UnitPrice=maxPr.maxPr and a.ProdNo=maxPr.ProdNo");
            sbSql.AppendLine("		where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            sbSql.AppendLine("		group by a.ProdNo,a.UnitPrice");
            
            sbSql.AppendLine("		UNION all");
            sbSql.AppendLine("		select a.ProdNo,");
            sbSql.AppendLine("		0 minUnitPrice,0 minQuantity,'' minSupplierName,");
            sbSql.AppendLine("		0 maxUnitPrice,0 maxQuantity,'' maxSupplierName,");
            sbSql.AppendLine("		a.UnitPrice newestUnitPrice,total(a.Quantity) newestQuantity,");
            // The most-recent branch finds each product's lowest unit price on the qualifying
            // bills and totals the quantities of the lines at that price.
            sbSql.AppendLine("		case when count(DISTINCT c.SupplierName )>1 then max(c.SupplierName) ||'等' else max(c.SupplierName) end newestSupplierName from (select * from BILL_PROD_INFO where isdeleted=0) a ");
            sbSql.AppendLine("		inner join ");
            sbSql.AppendLine("		(");
            sbSql.AppendLine("			select a.ProdNo,a.FK_BILL_NO,min(UnitPrice) minPr from (select * from BILL_PROD_INFO where isdeleted=0) a ");
            sbSql.AppendLine("			inner join ");
            sbSql.AppendLine("			(");
            sbSql.AppendLine("				select a.BillNo from BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("where EXISTS");
            sbSql.AppendLine("	(");
            sbSql.AppendLine("		select * from ");
            sbSql.AppendLine("		(");
            // For each product in range, the latest UpdatedTime and the latest PurchaseOrderDate
            // are taken separately. Through EXISTS, a bill qualifies only when both of its values
            // equal the pair computed for some product.
            sbSql.AppendLine("		select a.ProdNo,max(b.UpdatedTime) UpdatedTime,max(b.PurchaseOrderDate) PurchaseOrderDate from BILL_PROD_INFO a");
            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
             StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("					where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            if (productCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", productCondition));
            }
            sbSql.AppendLine("			group by a.ProdNo");
            sbSql.AppendLine("		) x ");
            sbSql.AppendLine("		where a.UpdatedTime=x.UpdatedTime and a.PurchaseOrderDate=x.PurchaseOrderDate		");
            sbSql.AppendLine("	)");
            sbSql.AppendLine("			) b on a.FK_BILL_NO=b.BillNo");

            sbSql.AppendLine("			where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            if (productCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", productCondition));
            }
            sbSql.AppendLine("			group by a.ProdNo,a.FK_BILL_NO");
            // Line items are kept only where their bill and price match that bill's lowest price
            // for the product.
            sbSql.AppendLine("		) b on a.ProdNo=b.ProdNo and a.UnitPrice=b.minPr and a.FK_BILL_NO=b.FK_BILL_NO");
            sbSql.AppendLine("		inner join BILL_PURCHASE_ORDER c on a.FK_BILL_NO=c.BillNo");
            sbSql.AppendLine("		group by a.ProdNo,a.UnitPrice");
            sbSql.AppendLine("	) a");
            sbSql.AppendLine("	group by a.ProdNo");
            sbSql.AppendLine(") a");
            sbSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sbSql.AppendLine("inner join ");
            sbSql.AppendLine("(");
            // Category paths are built level by level, joining parent names with '>', so a level-3
            // category C under B under A reads "A>B>C". A product whose category cannot be reached
            // through undeleted parents at levels 1 to 3 drops out of the inner join.
            sbSql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");

            sbSql.AppendLine("	union all");
            sbSql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sbSql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");

            sbSql.AppendLine("	union all");
            sbSql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sbSql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sbSql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sbSql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");

            sbSql.AppendLine("ORDER BY c.CategoryName");

            // If GetData returns null, _list becomes empty and DataSourceFirst keeps its previous
            // value.
            var table = GetData(sbSql.ToString());
            _list = new List<PurchaseProdPriceTrendAnalysisInfo>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Quantities are rounded to 3 decimal places and prices and amounts to 2, with
                    // midpoints rounded away from zero; for example, 2.345 becomes 2.35 and -2.345
                    // becomes -2.35.
                    _list.Add(new PurchaseProdPriceTrendAnalysisInfo()
                    {
                        CategoryName = row["CategoryName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),

                        MaxSupplierName = row["maxSupplierName"].ToString(),
                        MaxQuantity = Math.Round(row["maxQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        MaxUnitPrice = Math.Round(row["maxUnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        MaxAmount = Math.Round(row["maxAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),

                        MinSupplierName = row["minSupplierName"].ToString(),
                        MinQuantity = Math.Round(row["minQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        MinUnitPrice = Math.Round(row["minUnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        MinAmount = Math.Round(row["minAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),

                        NewestSupplierName = row["newestSupplierName"].ToString(),
                        NewestQuantity = Math.Round(row["newestQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        NewestUnitPrice = Math.Round(row["newestUnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        NewestAmount = Math.Round(row["newestAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),

                    });
                }
                // Only the bound copy is sorted for display; _list keeps the order returned by the
                // query.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p => p.SupplierName).ToList();
            }
        }

        DateTime? ConvertDateTimeToNullable(object src)
        {
            try
            {
                // NullableConverter converts the raw column value, and any conversion failure
                // returns null instead of an exception.
                return (DateTime?)new System.ComponentModel.NullableConverter(typeof(DateTime?)).ConvertFrom(src);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 创建图表数据
        /// </summary>
        public override void BuildChart()
        {
            StringBuilder sbSql = new StringBuilder();
            var productCondition = GetProdCondition();
            // _list must already have been filled by InitTableData. The product selector's names
            // come from these handled table rows.
            var prods = base.ProdNameHandler(_list.ToList());
            // This query gets the lowest unit price per product, order date and name. Adding 0.0
            // makes min compare the prices as real numbers.
            sbSql.AppendLine("select * from (select a.ProdName,b.PurchaseOrderDate PurchaseOrderDate,a.ProdNo,min(a.UnitPrice+0.0) UnitPrice from (select * from BILL_PROD_INFO where isdeleted=0) a");

            sbSql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
                    StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("			where a.IsDeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            if (productCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("and a.ProdNo in ({0})", productCondition));
            }
            sbSql.AppendLine("group by a.ProdNo,b.PurchaseOrderDate,a.ProdName)");

            var table = GetData(sbSql.ToString());
            var list = new List<ReportFlowDetailInfo>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    list.Add(new ReportFlowDetailInfo()
                    {
                        BillDate = (ConvertDateTimeToNullable(row["PurchaseOrderDate"]) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        UnitPrice = Math.Round(row["UnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                    });
                }
            }
            var pricedata = base.ProdNameHandler(list.ToList()); 
            // Rows are grouped again by name and formatted day, keeping the lowest price. Several
            // rows can share both, for example when different ProdNo values have the same name or
            // when order dates on one day have different times. Prices of 5.20 and 4.80 on the
            // same day give 4.80.
            ChartSourceAll = pricedata.GroupBy(c => new { c.ProdName, c.BillDate }).Select(templist => new Core.Infrastructure.CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice)))).ToList();
            ProductSource = prods.Select(p => p.ProdName).Distinct().OrderBy(x=>x).ToList();
            // If the current product is no longer offered, the first name in order is selected, or
            // null if the list is empty; the setter rebuilds the chart from the new data.
            if (ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }
            // The chart is rebuilt again here so it shows the new data even when the selection did
            // not change.
            if (SelectedProduct.IsNotNullOrEmpty())
              ChangeChatData(SelectedProduct);
            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(()=>SelectedProduct);
        }

        public override void InitParseText()
        {
            // Only raises the change notification so that bindings reread ChartText.
            NotifyOfPropertyChange(() => ChartText);
        }
    }
}
