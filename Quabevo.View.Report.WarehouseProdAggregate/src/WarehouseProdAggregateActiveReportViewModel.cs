/*
 * Builds a stock summary report: for each product, it shows the opening quantity and value, goods
 * in and out within the chosen date range, and the closing quantity and value. InitTableData
 * assembles one SQLite query from StartDate, EndDate and the selected products. It maps each row
 * into a WarehouseProdAggregateInfo and keeps the results in _list. BuildChart, InitParseText and
 * HideWindow all read _list, so InitTableData has to run before them. When a product is passed in
 * through PassConditionInfo, activation narrows the report to that product over the current year
 * to date and runs it once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure;
using Quabevo.View.Report.ViewModels;
using Microsoft.Win32;
using Autofac;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.WarehouseProdAggregate
{
    /// <summary>
    /// Report view model that supplies the query, chart data and summary text for the stock summary
    /// report, on top of the shared purchase report base class.
    /// </summary>
    public class WarehouseProdAggregateActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseProdAggregateActiveReportViewModel
    {
        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource named after the executing assembly: for an
                // assembly named X, the lookup is "X.ActiveReportWarehouseProdAggregate.rdlx".
                // GetManifestResourceStream returns null when no resource has that exact name, so
                // renaming the assembly or the file breaks the lookup.
                return GetType().Assembly
                                .GetManifestResourceStream(
                                    string.Format("{0}.ActiveReportWarehouseProdAggregate.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        #region 单据注册
        /// <summary>
        /// 单据构造,用于注入IViewModel。
        /// </summary>
        private void RegisterType()
        {
            // Registers this type as a singleton for its interface, but only on a builder that is
            // local to this method.
            var builder = new ContainerBuilder();
            builder
                .RegisterType<WarehouseProdAggregateActiveReportViewModel>()
                .As<IWarehouseProdAggregateActiveReportViewModel>()
                .SingleInstance();
        }
        /// <summary>
        /// 构造
        /// </summary>
        public WarehouseProdAggregateActiveReportViewModel(object objects)
        {
            // Only an IReportRecordService argument is kept; any other object leaves
            // ReportRecordService as the base class set it.
            if (objects is IReportRecordService)
            {
                ReportRecordService = (IReportRecordService)objects;
            }
            // ReportName is the fixed key for this report; DisplayName is the caption shown to the
            // user.
            ReportName = "WarehouseProdAggregate";
            DisplayName = "库存汇总表";
        }
        #endregion
        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation, but InitSearchCondition does work only while a passed
            // condition is still pending.
            InitSearchCondition();
        }
        #region 初始化
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Starts with an empty, non-null source and raises the change notice, so the bound
            // view has rows to bind before the first query returns.
            DataSourceFirst = new List<WarehouseProdAggregateInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            // With no passed condition, the report runs at once with the current filters. With a
            // passed condition, running is left to InitSearchCondition on activation, so the
            // report is not generated twice.
            if (PassConditionInfo == null)
            {
                Report(true);
            }
        }
        private void InitSearchCondition()
        {
            // PassConditionInfo is a one-shot hand-off from a caller. It is consumed here and then
            // cleared, so later activations keep whatever filters the user has set since.
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                // The condition is expected to be a ProdInfo; the as cast adds null to the
                // selection if it is some other type.
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                DateTime time = DateTime.Now;
                // The range runs from the first day of the current year to today's date, with the
                // time of day dropped so the whole of today falls inside EndDate.
                StartDate = new DateTime(time.Year, 1, 1);
                EndDate = time.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Cleared before Report(true) runs, so a re-entrant activation does not apply the
                // same product again.
                PassConditionInfo = null;
                Report(true);
            }
        }

        #endregion

        #region 数据获取
        /// <summary>
        /// Rows from the last InitTableData call, before sorting. It stays null until the first
        /// query runs, and the chart, summary text and hide logic all read it.
        /// </summary>
        private List<WarehouseProdAggregateInfo> _list;
        /// <summary>
        /// 初始化第一张表的数据。
        /// </summary>
        public override void InitTableData()
        {
            // The SQL is built as text, with the date bounds and the product filter written
            // straight into the string. Every section that reads bills or opening balances repeats
            // the same product filter, so the totals cover only the chosen products.
            StringBuilder strBuilder = new StringBuilder();
            // An empty result means no product filter, so every "ProdNo in (...)" clause below is
            // left out and all products are included.
            string prodNo = GetProdCondition();
            // Outer select: one row per product. Its quantities come from the aggregated "bill"
            // subquery, and its amounts are quantity times the latest recorded unit cost.
            strBuilder.AppendLine("SELECT prod.prodno,c.[categoryname],");
            strBuilder.AppendLine("\t   prod.prodcustomno,");
            strBuilder.AppendLine("\t   prod.prodname,");
            strBuilder.AppendLine("\t   prod.descitem,");
            strBuilder.AppendLine("\t   prod.unit,");
            strBuilder.AppendLine("\t   bill.preqty,");
            // Opening amount is unit cost times opening quantity. A missing cost counts as 0.0,
            // and a null opening quantity also yields 0.0. For example, an opening quantity of 5
            // with a latest cost of 2.5 gives 12.5.
            strBuilder.AppendLine("\t   ifnull((ifnull(preunitCost.UnitCost,0.0)");
            strBuilder.AppendLine("\t\t  * bill.preqty),0.0) preamount,");
            strBuilder.AppendLine("\t   bill.inqty,");
            strBuilder.AppendLine("\t   bill.inmy,");
            strBuilder.AppendLine("\t   bill.outqty,");
            strBuilder.AppendLine("\t   bill.outmy,");
            strBuilder.AppendLine("\t   bill.aftqty,");
            // Closing amount has no outer ifnull. When a product has no closing quantity, the
            // result stays null and becomes a null AftAmount in the C# mapping.
            strBuilder.AppendLine("  ifnull(aftunitCost.UnitCost,0.0) * bill.aftqty  aftamount");
            strBuilder.AppendLine("FROM   prod_info prod");
            strBuilder.AppendLine("left join  bill_warehouse_info wareinfo on prod.prodNo=wareinfo.prodNo and wareinfo.isdeleted=0");
            // The "bill" subquery collapses the union of in, out, opening and closing rows into a
            // single row per product. Each branch of the union fills only its own columns and
            // leaves the rest null.
            strBuilder.AppendLine("\t   LEFT JOIN (SELECT   a.prodno,");
            // SQLite Total returns 0.0 when every value is null, while sum returns null in that
            // case. If Total is 0, sum is used instead, so a product with no rows of that kind
            // shows null rather than zero, and real values that add up to zero still show 0.
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(preqty)=0 then sum(preqty) else Total(preqty) end preqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(prepr)=0 then sum(prepr) else Total(prepr) end prepr,");
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(inqty)=0 then sum(inqty) else Total(inqty) end  inqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(inmy)=0 then sum(inmy) else Total(inmy) end   inmy,");
            // Out quantity and the closing average price use Total alone, so they come out as 0.0
            // instead of null when there are no rows.
            strBuilder.AppendLine("\t\t\t\t\t\t   Total(outqty) outqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(outmy)=0 then sum(outmy) else Total(outmy) end outmy,");
            strBuilder.AppendLine("\t\t\t\t\t\t   case when Total(aftqty)=0 then sum(aftqty) else Total(aftqty) end  aftqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t   Total(aftpr) aftpr");
            // First branch: inbound lines inside the range. Only lines of the inbound type, on
            // non-deleted inbound bills, are counted.
            strBuilder.AppendLine("\t\t\t\t  FROM     (SELECT a.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null preqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null prepr,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   a.quantity inqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   a.amount inmy,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null outqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null outmy,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null aftqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null aftpr");
            strBuilder.AppendLine("\t\t\t\t\t\t\tFROM   (select * from BILL_PROD_INFO where isdeleted=0) a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   INNER JOIN bill_enterwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\tAND b.isdeleted = 0 ");
            // The range is inclusive of both ends: enterdate >= StartDate and enterdate <
            // date(EndDate, '+1 day'). Any time during the EndDate day is therefore included.
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\tAND b.enterdate >= date('{0}')", StartDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\tAND b.enterdate < date('{0}','+1 day')", EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\tWHERE  a.prod_type = 'ProdInfoOfEnterWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})",prodNo));
            }
            // Second branch: outbound lines inside the same inclusive range, with their quantity
            // and amount placed in the out columns.
            strBuilder.AppendLine("\t\t\t\t\t\t\tUNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\tSELECT a.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   a.quantity outqty,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   a.amount outmy,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null");
            strBuilder.AppendLine("\t\t\t\t\t\t\tFROM   (select * from BILL_PROD_INFO where isdeleted=0) a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   INNER JOIN bill_outwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\tAND b.isdeleted = 0");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\tAND b.outdate  >=date('{0}')", StartDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\tAND b.outdate < date('{0}','+1 day')", EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\tWHERE  a.prod_type = 'ProdInfoOfOutWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\tUNION ALL");
            // Third branch: opening quantity and opening average price, both computed from
            // activity strictly before StartDate.
            strBuilder.AppendLine("\t\t\t\t\t\t\tSELECT pre.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   pre.prequantity,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   prepr.prepr,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null");
            // Opening quantity is inbound before StartDate, minus outbound before StartDate, plus
            // the initial balance from bill_warehouse_info. For example, 20 in, 8 out and an
            // initial 5 give 17.
            strBuilder.AppendLine("\t\t\t\t\t\t\tFROM   (SELECT   prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t Total(quantity) prequantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\tFROM     (SELECT a.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t a.quantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t INNER JOIN bill_enterwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.isdeleted = 0");
            // This uses a strict < StartDate, so bills dated on the first day of the range count
            // as period movement and not as opening stock.
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.enterdate < date('{0}')", StartDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  a.prod_type = 'ProdInfoOfEnterWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  UNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  SELECT a.prodno,");
            // Outbound quantities are negated here so the grouped Total subtracts them.
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t -a.quantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t INNER JOIN bill_outwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.isdeleted = 0");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.outdate < date('{0}')", StartDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  a.prod_type = 'ProdInfoOfOutWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  UNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  SELECT prodno,");
            // The initial balance is added whatever its date, because bill_warehouse_info is not
            // filtered by date.
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t originalquantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_warehouse_info");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  isdeleted = 0 ");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t) a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\tGROUP BY prodno) pre");
            // A weighted average opening price over inbound lines before StartDate, with the
            // initial balance included. For example, inbound totals of 10 units for 50, plus an
            // initial 5 units at 4, give (50 + 20) / 15 ≈ 4.667.
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   LEFT JOIN (SELECT   a.prodno,");
            // The CASE returns 0 when the combined quantity is zero, so the division never divides
            // by zero.
            strBuilder.AppendLine("CASE Total(quantity) +ifnull(max(c.OriginalQuantity),0.0)");
            strBuilder.AppendLine("WHEN 0 THEN 0");
            strBuilder.AppendLine("ELSE (Total(amount)+(ifnull(max(c.OriginalQuantity),0.0)*ifnull(max(c.OriginalUnitPrice),0.0)))");
            strBuilder.AppendLine("\t/ (Total(quantity)+ifnull(max(c.OriginalQuantity),0.0))");
            strBuilder.AppendLine("END prepr");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM     bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   INNER JOIN bill_enterwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tAND b.isdeleted = 0");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tAND b.enterdate < date('{0}')", StartDate.ToString("yyyy-MM-dd")));
            // The initial balance row is joined onto every inbound line; max() then picks a single
            // quantity and price from those repeated values.
            strBuilder.AppendLine("left join BILL_WAREHOUSE_INFO c  on c.ProdNo=a.ProdNo and c.IsDeleted=0");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE    a.prod_type = 'ProdInfoOfEnterWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  GROUP BY a.prodno) prepr");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t ON pre.prodno = prepr.prodno");
            // Fourth branch: closing quantity and closing average price, using everything up to
            // the end of EndDate.
            strBuilder.AppendLine("\t\t\t\t\t\t\tUNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\tSELECT aft.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   null,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   aft.aftquantity,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   aftpr.aftpr");
            // Closing quantity follows the same rule as the opening quantity, but bounded by <
            // date(EndDate, '+1 day'): all inbound, minus all outbound, plus the initial balance.
            strBuilder.AppendLine("\t\t\t\t\t\t\tFROM   (SELECT   prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t Total(quantity) aftquantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\tFROM     (SELECT a.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t a.quantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t INNER JOIN bill_enterwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.isdeleted = 0");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.enterdate < date('{0}','+1 day')", EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  a.prod_type = 'ProdInfoOfEnterWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  UNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  SELECT a.prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t -a.quantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t INNER JOIN bill_outwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.isdeleted = 0");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t  AND b.outdate < date('{0}','+1 day')", EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  a.prod_type = 'ProdInfoOfOutWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  UNION ALL");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  SELECT prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t originalquantity");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM   bill_warehouse_info");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE  isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t) a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\tGROUP BY prodno) aft");
            // The closing average price is total inbound amount divided by total inbound quantity
            // up to EndDate, with 0 when the quantity is zero. Unlike the opening price, it leaves
            // out the initial balance.
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t   LEFT JOIN (SELECT   prodno,");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   CASE Total(quantity) ");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t WHEN 0 THEN 0");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t ELSE Total(amount)");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t/ Total(quantity)");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   END aftpr");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  FROM     bill_prod_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   INNER JOIN bill_enterwarehouse b");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t ON a.fk_bill_no = b.billno");
            strBuilder.AppendLine(string.Format("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tAND b.enterdate < date('{0}','+1 day')", EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tAND b.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  WHERE    a.prod_type = 'ProdInfoOfEnterWarehouse'");
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t\t\t   AND a.isdeleted = 0");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t\t\t  GROUP BY a.prodno) aftpr");
            // Closes the union of the four branches, which the enclosing select then groups by
            // product.
            strBuilder.AppendLine("\t\t\t\t\t\t\t\t\t ON aft.prodno = aftpr.prodno) a");
            strBuilder.AppendLine("\t\t\t\t  GROUP BY a.prodno) bill");
            // A left join, so products with no bills and no opening balance still appear, with
            // null movement columns.
            strBuilder.AppendLine("\t\t ON prod.prodno = bill.prodno");
            // Builds each category's full path up to three levels, joined with '>', such as
            // "A>B>C" for a level-3 category.
            strBuilder.AppendLine("\t   INNER JOIN (SELECT a.[categoryname] categoryname,");
            strBuilder.AppendLine("\t\t\t\t\t\t  a.[catcode]");
            strBuilder.AppendLine("\t\t\t\t   FROM   prod_category_info a");
            strBuilder.AppendLine("\t\t\t\t   WHERE  a.[level] = 1");
            strBuilder.AppendLine("\t\t\t\t\t\t  AND a.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t   UNION ALL");
            strBuilder.AppendLine("\t\t\t\t   SELECT b.[categoryname]");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||'>'");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||a.[categoryname],");
            strBuilder.AppendLine("\t\t\t\t\t\t  a.[catcode]");
            strBuilder.AppendLine("\t\t\t\t   FROM   prod_category_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t  INNER JOIN prod_category_info b");
            strBuilder.AppendLine("\t\t\t\t\t\t\tON a.[parentcatcode] = b.catcode");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND b.[level] = 1");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND b.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t   WHERE  a.[level] = 2");
            strBuilder.AppendLine("\t\t\t\t\t\t  AND a.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t   UNION ALL");
            strBuilder.AppendLine("\t\t\t\t   SELECT c.[categoryname]");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||'>'");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||b.[categoryname]");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||'>'");
            strBuilder.AppendLine("\t\t\t\t\t\t  ||a.[categoryname],");
            strBuilder.AppendLine("\t\t\t\t\t\t  a.[catcode]");
            strBuilder.AppendLine("\t\t\t\t   FROM   prod_category_info a");
            strBuilder.AppendLine("\t\t\t\t\t\t  INNER JOIN prod_category_info b");
            strBuilder.AppendLine("\t\t\t\t\t\t\tON a.[parentcatcode] = b.catcode");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND b.[level] = 2");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND b.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t\t\t  INNER JOIN prod_category_info c");
            strBuilder.AppendLine("\t\t\t\t\t\t\tON b.[parentcatcode] = c.catcode");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND c.[level] = 1");
            strBuilder.AppendLine("\t\t\t\t\t\t\t   AND c.isdeleted = 0");
            strBuilder.AppendLine("\t\t\t\t   WHERE  a.[level] = 3");
            strBuilder.AppendLine("\t\t\t\t\t\t  AND a.isdeleted = 0) c");
            // An inner join, so a product is dropped unless its category code matches a
            // non-deleted category at levels 1 to 3 whose parents are also non-deleted.
            strBuilder.AppendLine("\t\t ON prod.[fk_cat_code] = c.catcode");
            // The opening unit cost is taken from the UnitCostHistory record with the latest
            // RecordDate strictly before StartDate.
            strBuilder.AppendLine("Left join (");
            strBuilder.AppendLine("select a.ProdNo,a.UnitCost from UnitCostHistory a");
            strBuilder.AppendLine("inner join ");
            strBuilder.AppendLine("(");
            strBuilder.AppendLine("\tselect ProdNo,max(RecordDate) RecordDate");
            strBuilder.AppendLine("\tfrom UnitCostHistory ");
            strBuilder.AppendLine(string.Format("\twhere IsDeleted=0 and  RecordDate<date('{0}')",StartDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\tGROUP BY ProdNo");
            strBuilder.AppendLine(") b  on a.ProdNo=b.ProdNo and a.RecordDate=b.RecordDate");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("where  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine(") preunitCost on prod.ProdNo=preunitCost.ProdNo");
            strBuilder.AppendLine("Left join (");
            // The closing value uses the most recent unit cost recorded on or before the end date.
            // This matches the opening cost lookup, bounded by the end date. If no record exists, the cost
            // falls back to 0.0.
            strBuilder.AppendLine("select a.ProdNo,a.UnitCost from UnitCostHistory a");
            strBuilder.AppendLine("inner join ");
            strBuilder.AppendLine("(");
            strBuilder.AppendLine("\tselect ProdNo,max(RecordDate) RecordDate");
            strBuilder.AppendLine("\tfrom UnitCostHistory ");
            strBuilder.AppendLine(string.Format("\twhere IsDeleted=0 and  RecordDate<date('{0}','+1 day')",EndDate.ToString("yyyy-MM-dd")));
            strBuilder.AppendLine("\tGROUP BY ProdNo");
            strBuilder.AppendLine(") b  on a.ProdNo=b.ProdNo and a.RecordDate=b.RecordDate");
            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("where  a.ProdNo in ({0})", prodNo));
            }
            strBuilder.AppendLine(") aftunitCost on prod.ProdNo=aftunitCost.ProdNo");    
            // Only non-deleted products whose Status is -1 are listed.
            strBuilder.AppendLine("\t\t where prod.isdeleted = 0 and prod.Status=-1");
 

            if (prodNo.IsNotNullOrEmpty())
            {
                strBuilder.AppendLine(string.Format("and  prod.ProdNo in ({0})", prodNo));
            }
            // GetData runs the finished SQL and returns a DataTable.
            DataTable dt = GetData(strBuilder.ToString());
            _list = new List<WarehouseProdAggregateInfo>();
            // _list is replaced with an empty list before this check, so a null table leaves
            // DataSourceFirst as it was and later readers see an empty list.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Quantities are rounded to 3 decimals and amounts to 2, with midpoint values
                    // rounded away from zero, so 1.2345 becomes 1.235. Opening and closing amounts
                    // are checked for null before rounding, so a null amount stays null instead of
                    // becoming 0.
                    _list.Add
                        (
                            new WarehouseProdAggregateInfo
                            {
                                CategoryName = dr["categoryname"].ToString(),
                                ProdNo = dr["prodno"].ToString(),
                                ProdCustomNo = dr["prodcustomno"].ToString(),
                                ProdName = dr["prodname"].ToString(),
                                DescItem = dr["descitem"].ToString(),
                                Unit = dr["unit"].ToString(),
                                PreQuantity = ConvertToNullable<decimal?>(Math.Round( dr["preqty"].SafelyConvertTo<decimal>(),3,MidpointRounding.AwayFromZero)),
                                PreAmount = ConvertToNullable<double?>(dr["preamount"])==null?(double?)null : Math.Round(dr["preamount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                                EnterQuantity = ConvertToNullable<decimal?>(Math.Round(dr["inqty"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero)),
                                EnterAmount = ConvertToNullable<double?>(Math.Round(dr["inmy"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                                OutQuantity = ConvertToNullable<decimal?>(Math.Round(dr["outqty"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero)),
                                OutAmount = ConvertToNullable<double?>(Math.Round(dr["outmy"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                                AftQuantity = ConvertToNullable<decimal?>(Math.Round(dr["aftqty"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero)),
                                AftAmount = ConvertToNullable<double?>(dr["aftamount"]) == null ? (double?)null : Math.Round(dr["aftamount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero)
                            }
                        );
                }
                // The displayed order is category path, then custom number, name, description and
                // unit. _list itself keeps the query's row order.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }
        /// <summary>
        /// 构建图
        /// </summary>
        public override void BuildChart()
        {
            // Does nothing until InitTableData has filled _list.
            if (_list == null)
                return;
            var list = ProdNameHandler<WarehouseProdAggregateInfo>(_list.ToList());
            // Only products with a positive closing amount are charted, sorted from largest to
            // smallest.
            var chart = list.Where(c => c.AftAmount > 0).Select(c => new KeyValuePair<string, double>(c.ProdName, c.AftAmount ?? 0)).OrderByDescending(x => x.Value).ToList();
            // Beyond ten slices, the top ten are kept and the rest are folded into one catch-all
            // slice. For example, with 12 products totalling 100 and a top ten of 90, the eleventh
            // slice is 10.
            if (chart.Count > 10)
            {
                double all = chart.Sum(x => x.Value);
                double part = chart.Take(10).Sum(x => x.Value);
                chart.RemoveRange(10, chart.Count - 10);
                chart.Add(new KeyValuePair<string, double>("其他", all - part));
            }
            // The slices are stored as fractions of this total rather than percentages. A slice of
            // 25 out of 100 is stored as 0.25. The zero check guards the division.
            double sum = chart.Sum(x => x.Value);
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            if (chart != null && chart.Count > 0)
            {
                foreach (KeyValuePair<string, double> data in chart)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Amount = (decimal)(sum == 0 ? 0 : data.Value / sum),
                        ProdName = data.Key ?? string.Empty
                    });
                }
                // The change notice is raised only when at least one slice exists; otherwise
                // ArChartSource is replaced with an empty list silently.
                NotifyOfPropertyChange(() => ArChartSource);
            }
        }

        public override void InitParseText()
        {

            // With no products selected, the count shown is the number of products from
            // GetProdInfos.
            int selectProdCount = SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count;
            string text = string.Format("    自{0}-{1}，您选择的{2}个物品", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), selectProdCount);
            // An in or out total is shown only when at least one row has a positive amount of that
            // kind. null marks that the section is left out of the text.
            string firstTxt = _list.Any(x => x.EnterAmount > 0) ? string.Format("累计入库金额{0}元", _list.Sum(x => x.EnterAmount ?? 0)) : null;
            string secondTxt = _list.Any(x => x.OutAmount > 0) ? string.Format("累计出库金额{0}元", _list.Sum(x => x.OutAmount ?? 0)) : null;
            // The row with the highest closing amount; rows with a null amount sort below any
            // value in descending order.
            WarehouseProdAggregateInfo maxAftInfo = _list.OrderByDescending(x => x.AftAmount).FirstOrDefault();

            // The closing total adds only positive amounts, matching the chart.
            double aftSum = _list.Where(x => x.AftAmount > 0).Sum(x => x.AftAmount ?? 0);
            var sameAft = _list.Where(x => x.AftAmount == maxAftInfo.AftAmount).ToList();
            // The top product's share is its closing amount over aftSum, times 100, rounded to 2
            // decimals. For example, 30 of 120 gives 25. It is 0 when aftSum is zero.
            string num = sameAft.Count > 0 ? string.Format("，期末库存金额累计{0}元。其中物品{1}的期末库存金额占比最高，达到{2}元，占比{3}%", aftSum, maxAftInfo.ProdName, maxAftInfo.AftAmount, aftSum != 0 ? Math.Round(((maxAftInfo.AftAmount / aftSum) * 100) ?? 0, 2, MidpointRounding.AwayFromZero) : 0) : string.Empty;
            // Exactly one of four sentence forms is chosen, depending on whether the in total, the
            // out total, both or neither are present; each ends with the same data-source line.
            if (firstTxt == null && secondTxt == null)
            {
                ChartText = string.Format("{0}均无出库/入库记录{1}。 {2}", text, num, "\r\n    数据来源：入库单、出库单");

            }
            else if (firstTxt == null)
            {
                ChartText = string.Format("{0}，{1}，暂无入库信息{2}。 {3}", text, secondTxt, num, "\r\n    数据来源：入库单、出库单");
            }
            else if (secondTxt == null)
            {
                ChartText = string.Format("{0}，{1}，暂无出库信息{2}。{3}", text, firstTxt, num, "\r\n    数据来源：入库单、出库单");
            }
            else
            {
                ChartText = string.Format("{0}，{1}，{2}{3}。{4}", text, firstTxt, secondTxt, num, "\r\n    数据来源：入库单、出库单");
            }
            NotifyOfPropertyChange(() => ChartText);
        }

        public override void HideWindow()
        {

            // The view is hidden when the last query returned no rows or has not run yet.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        #endregion

    }

}
