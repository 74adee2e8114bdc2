/*
 * Builds a per-product summary of purchase requisitions in the chosen date range, the purchase
 * orders raised from them and the receipts against those orders, and hands it to the report as its
 * data source. On activation the base setup runs and the search conditions are initialised.
 * InitTableData then builds a single SQLite query, runs it through GetData, maps each row into
 * _list and publishes a sorted sequence as DataSourceFirst. HideWindow reads the same _list, so it
 * reflects the most recent load. The report layout is read from an embedded rdlx resource in this
 * assembly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Autofac;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.RequisitionProdAggregate
{
    public class RequisitionProdAggregateActiveReportViewModel:PurchaseActiveReportViewModel,IRequisitionProdAggregateActiveReportViewModel
    {
        /// <summary>
        /// Rows from the most recent InitTableData; null until the first load and shared with
        /// HideWindow.
        /// </summary>
        private IList<ReportSummaryInfo> _list;

        /// <summary>
        /// Only an IReportRepository argument is taken as the repository; any other object leaves
        /// _repository as the base class set it.
        /// </summary>
        public RequisitionProdAggregateActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "RequisitionProdAggregate";
            DisplayName = "物品请购追踪汇总表";
        }

        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override Stream ReportStream
        {
            // The resource name is the assembly name followed by
            // ".ActiveReportRequisitionProdAggregate.rdlx", so the file must be embedded under
            // that exact name.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportRequisitionProdAggregate.rdlx", GetType().Assembly.GetName().Name)); }
        }

        public override void HideWindow()
        {
            // Passes true when nothing has been loaded yet or the last load returned no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        private void RegisterType()
        {
            var cb = new ContainerBuilder();
            cb.RegisterType<RequisitionProdAggregateActiveReportViewModel>().As<IRequisitionProdAggregateActiveReportViewModel>()
                   .SingleInstance();
        }

        protected override void OnActivate()
        {
            // The base activation runs before the search conditions are set up.
            base.OnActivate();
            InitSearchCondition();
        }



        /// <summary>
        /// Builds, runs and maps the aggregate query, replacing _list on each call.
        /// </summary>
        public override void InitTableData()
        {
            var sql = new StringBuilder();
            // A non-empty result is spliced as-is into an IN list filtering on ProdNo.
            var condition = GetProdCondition();
            sql.AppendLine("--物品请购追踪汇总表");
            sql.AppendLine("select a.ProdNo,c.CategoryName,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,cast (a.Quantity as float) Quantity,cast (a.Amount as float) Amount,cast (a.Amount1 as float) Amount1");
            sql.AppendLine("from ");
            sql.AppendLine("(");
            // Folds the three per-bill-type rows of a product into one row. Bill counts and
            // quantities come from type 1, Amount from type 3 and Amount1 from type 2; other types
            // add 0. For example, rows (1, qty 10), (2, amount 80) and (3, amount 95) give
            // Quantity 10, Amount1 80 and Amount 95.
            sql.AppendLine("	select a.[ProdNo],");
            sql.AppendLine("	sum(case a.billtype when 1 then a.BillCount else 0 end) BillCount,");
            sql.AppendLine("	sum(case a.billtype when 1 then a.Quantity else 0 end) Quantity,");
            sql.AppendLine("	sum(case a.billtype when 3 then a.Amount else 0 end) Amount,");
            sql.AppendLine("	sum(case a.billtype when 2 then a.Amount else 0 end) Amount1");
            sql.AppendLine("	from ");
            sql.AppendLine("	(");
            sql.AppendLine("		--请购单");
            sql.AppendLine("		select a.[ProdNo],");
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,1 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            // The upper bound is the day after EndDate and is exclusive, so every time on the end
            // day is still included.
            sql.AppendLine(string.Format("		inner join  BILL_PURCHASE_REQUISITION b on a.FK_BILL_NO=b.BillNo  and b.PurchaseRequisitionDate>=date('{0}') and b.PurchaseRequisitionDate<date('{1}','+1 day') and b.isDeleted=0	",
                                         StartDate.ToString("yyyy-MM-dd"),
                                         EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		group by a.[ProdNo]");
            sql.AppendLine("		union all");
            sql.AppendLine("		--收货单");
            sql.AppendLine("		select a.[ProdNo],");
            // Receipt quantity comes from ActualReceivedQuantity in BILL_PROD_INFO_OF_RECEIVER,
            // joined row for row on ID.
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(c.[ActualReceivedQuantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(c.[ActualReceivedQuantity]) Quantity,sum(a.[Amount]) Amount,2 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            sql.AppendLine(string.Format("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	",
                                         StartDate.ToString("yyyy-MM-dd"),
                                         EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            // Keeps only receipts that reach back through a purchase order to a requisition dated
            // in the range, whatever the receipt's own date.
            sql.AppendLine("		where b.BillNo in ");
            sql.AppendLine("		(");
            sql.AppendLine("			select DISTINCT c.BillNo from BILL_PURCHASE_REQUISITION a");
            sql.AppendLine("			inner join BILL_PURCHASE_ORDER b on a.BillNo=b.FK_PURCHASE_REQUISITION_BILL_NO");
            sql.AppendLine("			inner join BILL_RECEIVER c on c.FK_PURCHASE_ORDER_BILL_NO=b.BillNo");
            sql.AppendLine(string.Format("			where a.PurchaseRequisitionDate>=date('{0}') and a.PurchaseRequisitionDate<date('{1}','+1 day') and a.isDeleted=0",
                                         StartDate.ToString("yyyy-MM-dd"),
                                         EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		)");
            sql.AppendLine("		group by a.[ProdNo]");
            sql.AppendLine("		union all");
            sql.AppendLine("		--订购单");
            sql.AppendLine("		select a.[ProdNo],");
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,3 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            sql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	",
                                          StartDate.ToString("yyyy-MM-dd"),
                                          EndDate.ToString("yyyy-MM-dd")));
            // Orders count only if they were raised from a requisition dated in the range, on top
            // of their own order date filter.
            sql.AppendLine(string.Format("		where EXISTS (select * from BILL_PURCHASE_REQUISITION x where x.PurchaseRequisitionDate>=date('{0}') and x.PurchaseRequisitionDate<date('{1}','+1 day') and x.isDeleted=0	and x.BillNo=b.FK_PURCHASE_REQUISITION_BILL_NO)",
                                         StartDate.ToString("yyyy-MM-dd"),
                                         EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		group by a.[ProdNo]");
            sql.AppendLine("	) a");
            sql.AppendLine("	group by a.[ProdNo]");
            sql.AppendLine(") a");
            // Inner joins mean a product with no PROD_INFO row, or whose category is not a live
            // level 1 to 3 category with live parents, drops out of the report.
            sql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sql.AppendLine("inner join ");
            sql.AppendLine("(");
            // Gives each category its full path. A level 3 leaf becomes "Top>Mid>Leaf", using the
            // SQLite || operator.
            sql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sql.AppendLine("	where a.[Level]=2  and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");

            if (condition != string.Empty)
            {
                sql.AppendLine(string.Format("where a.ProdNo in ({0})", condition));
            }

            var getDt = GetData(sql.ToString());
            _list = new List<ReportSummaryInfo>();

            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            if (getDt != null)
            {

                foreach (DataRow dr in getDt.Rows)
                {
                    _list.Add(new ReportSummaryInfo()
                    {
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        BillCount = dr["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(dr["Quantity"]),
                        Amount = dr["Amount"].SafelyConvertTo<decimal>(),
                        Amount1= dr["Amount1"].SafelyConvertTo<decimal>(),
                        CategoryName = dr["CategoryName"].ToString(),

                    });
                }
                // The ordering is deferred and sorts by category path, then custom number, name,
                // description and unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).
                    ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);

            }

        }


    }
}
