/*
 * Produces the data for the requisition tracking summary report, which compares what was
 * requested, ordered and received for each product within StartDate..EndDate. The constructor
 * picks up an optional report record service and names the report. The layout comes from an
 * embedded .rdlx resource. OnInitialize gives the view an empty source, and reports at once only
 * when no product was passed in. Otherwise OnActivate applies the passed product and a
 * year-to-date range, then reports. InitTableData builds one SQLite query, maps its rows into
 * _list and exposes a sorted view through DataSourceFirst, and HideWindow uses _list to decide
 * whether the report view is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Report.RequisitionProdAggregate
{
    /// <summary>
    /// 物品请购追踪报表ViewModel
    /// </summary>
    public class RequisitionProdAggregateActiveReportViewModel : PurchaseActiveReportViewModel, IRequisitionProdAggregateActiveReportViewModel
    {
        /// <summary>
        /// 构造方法，初始化报表参数
        /// </summary>
        /// <param name="objects"></param>
        public RequisitionProdAggregateActiveReportViewModel(object objects)
        {
            // The argument is used only when it implements the report record service interface.
            // Any other object, including null, fails the is test and leaves ReportRecordService
            // unassigned by this constructor.
            if (objects is Quabevo.Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Quabevo.Data.Service.Interface.IReportRecordService;
            }
            ReportName = "RequisitionProdAggregate";
            DisplayName = "物品请购追踪汇总表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name followed by
                // ".ActiveReportRequisitionProdAggregate.rdlx". For an assembly named
                // Quabevo.View.Report.RequisitionProdAggregate that gives
                // Quabevo.View.Report.RequisitionProdAggregate.ActiveReportRequisitionProdAggregate.rdlx.
                // GetManifestResourceStream returns null when no resource has that name, and each
                // read of the property opens a new stream.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportRequisitionProdAggregate.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }

        public override void HideWindow()
        {
            // Passes true both while _list is still null, before the first InitTableData, and when
            // the last query returned no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Gives the bindings a non-null, empty source before any query runs, and
            // NotifyOfPropertyChange pushes it to the view.
            DataSourceFirst = new List<RequisitionDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            // When a product was passed in, the first run is left to OnActivate so the query uses
            // that product and its dates rather than the defaults.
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
        /// 如果传过来查询条件，就初始化查询条件
        /// </summary>
        void InitSearchCondition()
        {
            // Runs once per passed condition. SelectedProds is cleared so the passed product is
            // the only selection the query filters on.
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                // The range runs from 1 January of the current year up to today at midnight. The
                // query compares against the day after EndDate, so all of today is included.
                DateTime date = DateTime.Now;
                StartDate = new DateTime(date.Year, 1, 1);
                EndDate = date.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // The condition is cleared before reporting, so a later activation keeps whatever
                // selection and dates the user has set since.
                PassConditionInfo = null;
                Report(true);
            }
        }

        #region 取数据源 成果
        /// <summary>
        /// 物品请购追踪汇总表
        /// </summary>
        public override void InitTableData()
        {
            // The query has three layers. The innermost union gives one row per product and
            // source, tagged billtype 1 for requisitions, 3 for orders and 4 for warehouse
            // entries. The middle layer folds those rows into one row per product. The outer layer
            // adds product details and the category path.
            StringBuilder sbSql = new StringBuilder();

            // The product filter comes from the base class and is appended as an IN list after the
            // joins.
            string prodCondition = GetProdCondition();
            sbSql.AppendLine("--物品请购追踪汇总表");
            sbSql.AppendLine("select a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,c.[CategoryName],");
            sbSql.AppendLine("\ta.PurchaseRequisitionQuantity,");
            sbSql.AppendLine("\ta.OrderQuantity,");
            sbSql.AppendLine("\ta.EnterQuantity,");
            sbSql.AppendLine("\ta.PurchaseRequisitionAmount,");
            sbSql.AppendLine("\ta.OrderAmount,");
            sbSql.AppendLine("\ta.EnterAmount,");
            sbSql.AppendLine("\tBillCount");
            sbSql.AppendLine("from ");
            sbSql.AppendLine("(");
            sbSql.AppendLine("\tselect a.[ProdNo],");
            // Each CASE keeps the value only for its own billtype and uses 0 for the others, so
            // grouping by ProdNo spreads the sources into separate columns. Example: a type 1 row
            // with Quantity 10 and a type 3 row with Quantity 6 give PurchaseRequisitionQuantity
            // 10, OrderQuantity 6 and EnterQuantity 0. SQLite total() returns a float and yields
            // 0.0 rather than null.
            sbSql.AppendLine("\ttotal(case a.billtype when 1 then a.Quantity else 0 end) PurchaseRequisitionQuantity,");
            sbSql.AppendLine("\ttotal(case a.billtype when 3 then a.Quantity else 0 end) OrderQuantity,");
            sbSql.AppendLine("\ttotal(case a.billtype when 4 then a.Quantity else 0 end) EnterQuantity,");
            sbSql.AppendLine("\ttotal(case a.billtype when 1 then a.Amount else 0 end) PurchaseRequisitionAmount,");
            sbSql.AppendLine("\ttotal(case a.billtype when 3 then a.Amount else 0 end) OrderAmount,");
            sbSql.AppendLine("\ttotal(case a.billtype when 4 then a.Amount else 0 end) EnterAmount,");
            // Only the requisition branch gives BillCount a non-zero value, so the result is the
            // number of distinct requisition bills for the product.
            sbSql.AppendLine("\tsum(a.BillCount) BillCount");
            sbSql.AppendLine("\tfrom ");
            sbSql.AppendLine("\t(");
            sbSql.AppendLine("\t\t--请购单");
            sbSql.AppendLine("\t\tselect a.[ProdNo],total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,count(DISTINCT b.BillNO) BillCount,1 billtype");
            sbSql.AppendLine("\t\tfrom  BILL_PROD_INFO  a");
            // The filter is ">= start date and < the day after the end date", so time-stamped rows
            // on the end date still match. The same pattern is used in every branch.
            sbSql.AppendLine(string.Format("\t\tinner join  BILL_PURCHASE_REQUISITION b on a.FK_BILL_NO=b.BillNo  and b.PurchaseRequisitionDate>=date('{0}') and b.PurchaseRequisitionDate<date('{1}','+1 day') and b.isDeleted=0\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("\t\twhere a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseRequisition'");
            sbSql.AppendLine("\t\tgroup by a.[ProdNo]");
            sbSql.AppendLine("\t\tunion all ");
            sbSql.AppendLine("\t\t--入库");
            // Entry lines are counted only when their own date is in range and their entry bill
            // traces to a purchase order that in turn traces to a requisition dated in range.
            sbSql.AppendLine("\t\tselect a.[ProdNo],total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,0 BillCount,4 billtype");
            sbSql.AppendLine("\t\tfrom  BILL_PROD_INFO  a");
            sbSql.AppendLine(string.Format("\t\tinner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.enterdate>=date('{0}') and b.enterdate<date('{1}','+1 day') and b.isDeleted=0\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("\t\tinner join ");
            sbSql.AppendLine("\t\t(");
            sbSql.AppendLine("\t\t\tselect b.EnterBillNo from BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("\t\t\tinner join ");
            sbSql.AppendLine("\t\t\t(");
            // An entry bill links to an order in one of two ways: directly through
            // FK_PURCHASE_ORDER_BILL_NO, or through the receiver bill it was created from.
            sbSql.AppendLine("\t\t\t\tselect DISTINCT a.FK_PURCHASE_ORDER_BILL_NO OrderBillNo,a.BillNo EnterBillNo ");
            sbSql.AppendLine("\t\t\t\tfrom BILL_ENTERWAREHOUSE a");
            sbSql.AppendLine("\t\t\t\tWHERE a.FK_PURCHASE_ORDER_BILL_NO is not null  and a.IsDeleted=0");
            sbSql.AppendLine("\t\t\t\tunion all");
            sbSql.AppendLine("\t\t\t\tselect b.FK_PURCHASE_ORDER_BILL_NO OrderBillNo,a.BillNo EnterBillNo from BILL_ENTERWAREHOUSE a");
            sbSql.AppendLine("\t\t\t\tinner join BILL_RECEIVER b on a.FK_RECEIVER_BILL_NO=b.BillNo");
            sbSql.AppendLine("\t\t\t\tWHERE a.FK_RECEIVER_BILL_NO is not null  and b.FK_PURCHASE_ORDER_BILL_NO is not null  and a.IsDeleted=0  and b.IsDeleted=0");
            sbSql.AppendLine("\t\t\t) b on a.BillNo=b.OrderBillNo");
            sbSql.AppendLine("\t\t\tinner join ");
            sbSql.AppendLine("\t\t\t(");
            sbSql.AppendLine("\t\t\t\tselect DISTINCT b.OrderBillNo from BILL_PURCHASE_REQUISITION a");
            sbSql.AppendLine("\t\t\t\tinner join (");
            // An order links to a requisition in one of two ways: directly through
            // FK_PURCHASE_REQUISITION_BILL_NO, or through its quote's FK_INQUIRE_BILL_NO, which is
            // matched against the requisition BillNo.
            sbSql.AppendLine("\t\t\t\t\tselect a.BillNo OrderBillNo ,a.FK_PURCHASE_REQUISITION_BILL_NO REQUISITIONBillNo ");
            sbSql.AppendLine("\t\t\t\t\tfrom BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("\t\t\t\t\twhere a.FK_PURCHASE_REQUISITION_BILL_NO is not null and a.IsDeleted=0 ");
            sbSql.AppendLine("\t\t\t\t\tunion all");
            sbSql.AppendLine("\t\t\t\t\tselect a.BillNo OrderBillNo ,b.FK_INQUIRE_BILL_NO REQUISITIONBillNo");
            sbSql.AppendLine("\t\t\t\t\tfrom BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("\t\t\t\t\tinner join BILL_QUOTE b on a.FK_QUOTE_BILL_NO=b.BillNo");
            sbSql.AppendLine("\t\t\t\t\twhere b.FK_INQUIRE_BILL_NO is not null and a.IsDeleted=0 and b.IsDeleted=0 ");
            sbSql.AppendLine("\t\t\t\t) b on a.BillNo=b.REQUISITIONBillNo");
            // The requisition date range is applied here too. An entry or order therefore needs
            // both its own date and its source requisition's date inside StartDate..EndDate.
            sbSql.AppendLine(string.Format("\t\t\t\twhere  a.PurchaseRequisitionDate>=date('{0}') and a.PurchaseRequisitionDate<date('{1}','+1 day') and a.isDeleted=0\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("\t\t\t) c on  b.OrderBillNo=c.OrderBillNo ");
            sbSql.AppendLine("\t\t\twhere a.IsDeleted=0");
            sbSql.AppendLine("\t\t) c on  b.BillNo=c.EnterBillNo");
            sbSql.AppendLine("\t\twhere a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfEnterWarehouse'");
            sbSql.AppendLine("\t\tgroup by a.[ProdNo]");
            sbSql.AppendLine("\t\tunion all");
            sbSql.AppendLine("\t\t--订购单");
            // Order lines use the same requisition linkage as the entry branch, with the order
            // date as their own date filter.
            sbSql.AppendLine("\t\tselect a.[ProdNo],total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,0 BillCount,3 billtype");
            sbSql.AppendLine("\t\tfrom BILL_PROD_INFO a");
            sbSql.AppendLine(string.Format("\t\tinner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("\t\tinner join ");
            sbSql.AppendLine("\t\t(");
            sbSql.AppendLine("\t\t\tselect DISTINCT b.OrderBillNo from BILL_PURCHASE_REQUISITION a");
            sbSql.AppendLine("\t\t\tinner join (");
            sbSql.AppendLine("\t\t\t\tselect a.BillNo OrderBillNo ,a.FK_PURCHASE_REQUISITION_BILL_NO REQUISITIONBillNo ");
            sbSql.AppendLine("\t\t\t\tfrom BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("\t\t\t\twhere a.FK_PURCHASE_REQUISITION_BILL_NO is not null and a.IsDeleted=0 ");
            sbSql.AppendLine("\t\t\t\tunion all");
            sbSql.AppendLine("\t\t\t\tselect a.BillNo OrderBillNo ,b.FK_INQUIRE_BILL_NO REQUISITIONBillNo");
            sbSql.AppendLine("\t\t\t\tfrom BILL_PURCHASE_ORDER a");
            sbSql.AppendLine("\t\t\t\tinner join BILL_QUOTE b on a.FK_QUOTE_BILL_NO=b.BillNo");
            sbSql.AppendLine("\t\t\t\twhere b.FK_INQUIRE_BILL_NO is not null and a.IsDeleted=0 and b.IsDeleted=0 ");
            sbSql.AppendLine("\t\t\t) b on a.BillNo=b.REQUISITIONBillNo");
            sbSql.AppendLine(string.Format("\t\t\twhere  a.PurchaseRequisitionDate>=date('{0}') and a.PurchaseRequisitionDate<date('{1}','+1 day') and a.isDeleted=0\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("\t\t) c on  b.BillNo=c.OrderBillNo");
            sbSql.AppendLine("\t\twhere a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            sbSql.AppendLine("\t\tgroup by a.[ProdNo]");
            sbSql.AppendLine("\t) a");
            sbSql.AppendLine("\tgroup by a.[ProdNo]");
            sbSql.AppendLine(") a");
            // These are inner joins, so a product without a PROD_INFO row, or without a category
            // path that can be resolved, is left out of the report.
            sbSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sbSql.AppendLine("inner join ");
            sbSql.AppendLine("(");
            // Builds a full category path for each of levels 1 to 3. Example: level 1 "A", level 2
            // "B" under A and level 3 "C" under B give "A", "A>B" and "A>B>C". If an ancestor is
            // deleted, its descendants get no path.
            sbSql.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            sbSql.AppendLine("\tunion all");
            sbSql.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sbSql.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            sbSql.AppendLine("\tunion all");
            sbSql.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sbSql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sbSql.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sbSql.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
            sbSql.AppendLine(")\tc on b.[FK_CAT_CODE]=c.CatCode");
            // With no product condition, every product that has activity in the range is reported.
            if (prodCondition.IsNotNullOrEmpty())
            {
                sbSql.AppendLine(string.Format("where a.ProdNo in ({0})", prodCondition));
            }

            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            DataTable dataTable = GetData(sbSql.ToString());
            _list = new List<RequisitionDetailInfo>();
            if (dataTable != null)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // Quantities are rounded to 3 decimals and amounts to 2, with midpoints
                    // rounded away from zero. For example, 2.0005 becomes 2.001 and 12.345 becomes
                    // 12.35.
                    _list.Add(new RequisitionDetailInfo
                    {
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        BillCount = row["BillCount"].SafelyConvertTo<int>(),
                        CategoryName = row["CategoryName"].ToString(),
                        PurchaseRequisitionQuantity = Math.Round(row["PurchaseRequisitionQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        OrderQuantity = Math.Round(row["OrderQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        EnterQuantity = Math.Round(row["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        PurchaseRequisitionAmount = Math.Round(row["PurchaseRequisitionAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        OrderAmount = Math.Round(row["OrderAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        EnterAmount = Math.Round(row["EnterAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                    });
                }
                // Rows are sorted by category path, then custom number, name, description and
                // unit, using the default string comparison. The LINQ ordering is deferred and
                // runs when the report enumerates it.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }
        /// <summary>
        /// 备用数据源，传递给图表
        /// </summary>
        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// Holds the unsorted rows of the last query. It is null until InitTableData first runs and
        /// is replaced on each run, and HideWindow reads it to decide whether the report view is
        /// empty.
        /// </summary>
        private IList<RequisitionDetailInfo> _list;
        #endregion
    }
}
