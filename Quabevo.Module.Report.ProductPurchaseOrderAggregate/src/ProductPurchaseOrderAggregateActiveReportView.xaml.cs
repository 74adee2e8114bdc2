/*
 * Builds the product purchase-order aggregate report: one row per product, with its order count,
 * total quantity, total amount and average price over the chosen date range. The view model loads
 * its report layout from an embedded .rdlx resource. On activation it sets up the search
 * condition. InitTableData runs one SQL query and maps the rows into _list. It then publishes
 * them, sorted, through DataSourceFirst. HideWindow hides the report view when _list is null or
 * empty.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Autofac;
using Caliburn.Micro;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Domain.Modules.ReportInfo;
using System.Text;
using System.Data;
using System.Collections.Generic;

namespace Quabevo.Module.Report.ProductPurchaseOrderAggregate
{
    /// <summary>
    /// ProductPurchaseOrderAggregateActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductPurchaseOrderAggregateActiveReportView
    {
        public ProductPurchaseOrderAggregateActiveReportView()
        {
        }
    }

    public class ProductPurchaseOrderAggregateActiveReportViewModel : PurchaseActiveReportViewModel, IProductPurchaseOrderAggregateActiveReportViewModel
    {
        /// <summary>
        /// _repository is set only when the argument implements IReportRepository; any other
        /// argument leaves it unchanged.
        /// </summary>
        public ProductPurchaseOrderAggregateActiveReportViewModel(Object objects)
        {
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "ProductPurchaseOrderAggregate";
            DisplayName = "物品订购汇总表";
        }
        /// <summary>
        /// Stays null until InitTableData runs; HideWindow treats null and empty the same way.
        /// </summary>
        private IList<ReportSummaryInfo> _list;


        private List<KeyValuePair<String, Decimal>> ChartParseSource { get; set; }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly's simple name followed by
                // ".ActiveReportProductPurchaseOrderAggregate.rdlx". The layout must be embedded
                // under exactly that name, or the stream comes back null.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductPurchaseOrderAggregate.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }


        private void RegisterType()
        {
            ContainerBuilder builder = new ContainerBuilder();
            builder.RegisterType<ProductPurchaseOrderAggregateActiveReportViewModel>().As<IProductPurchaseOrderAggregateActiveReportViewModel>().SingleInstance();
        }


        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }
        public override void HideWindow()
        {
            // Passes true when there are no rows, including before any data has been loaded.
            HideReportViewByThreeState(_list == null || !_list.ToList<ReportSummaryInfo>().Any<ReportSummaryInfo>());
        }

        #region Datatable

        public override void InitTableData()
        {
            StringBuilder strSql = new StringBuilder();

            // An empty string means no product filter. Otherwise the value is placed inside an SQL
            // IN list.
            var condition = GetProdCondition();
            strSql.AppendLine("--物品订购汇总表");
            strSql.AppendLine("");
            strSql.AppendLine("select c.[CategoryName],a.[ProdNo],b.ProdCustomNo,b.[ProdName],b.[DescItem],b.[Unit],a.BillCount,cast(a.Quantity  as float) Quantity,cast(a.Amount as float) Amount,cast(a.AvgragePrice as float) AvgragePrice");
            strSql.AppendLine("from ");
            strSql.AppendLine("(");
            // Groups order lines per product. BillCount counts distinct orders, so several lines
            // on one order count once. Adding 0.0 forces real division: an amount of 10 over a
            // quantity of 4 gives 2.5, not 2. A zero quantity gives an average of 0 instead of
            // dividing by zero.
            strSql.AppendLine("	select a.[ProdNo],count(distinct b.[BillNo]) BillCount,sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,");
            strSql.AppendLine("	case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice");
            strSql.AppendLine("	from BILL_PROD_INFO  a");
            // The start day is inclusive. The end bound is the day after EndDate and is exclusive,
            // so every time on the end day is included. Deleted orders are excluded.
            strSql.AppendLine(string.Format("	inner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and PURCHASEORDERDATE>=date('{0}') and PURCHASEORDERDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));

            // This clause is added straight after the join's ON conditions, so its leading "and"
            // extends that join.
            if (condition != string.Empty)
                strSql.AppendLine(string.Format("and a.ProdNo in ({0})", condition));
            strSql.AppendLine("	group by a.[ProdNo]");
            strSql.AppendLine(") a");
            strSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            strSql.AppendLine("inner join ");
            strSql.AppendLine("(");
            // Builds a full path for each category at levels 1 to 3, joined with '>'. For example,
            // a level-3 category C under B under A becomes "A>B>C". Because this is an inner join,
            // products whose category or any ancestor is deleted drop out of the report.
            strSql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            strSql.AppendLine("	union all");
            strSql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            strSql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            strSql.AppendLine("	union all");
            strSql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            strSql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            strSql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            // If GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            DataTable dt = GetData(strSql.ToString());
            _list = new List<ReportSummaryInfo>();
            if (dt != null)
            {
                foreach (DataRow r in dt.Rows)
                {
                    _list.Add(new ReportSummaryInfo
                    {
                        CategoryName = r["CategoryName"].ToString(),
                        ProdNo = r["ProdNo"].ToString(),
                        ProdCustomNo = r["ProdCustomNo"].ToString(),
                        ProdName = r["ProdName"].ToString(),
                        DescItem = r["DescItem"].ToString(),
                        Unit = r["Unit"].ToString(),
                        BillCount = r["BillCount"].SafelyConvertTo<Int32>(),
                        Quantity = ConvertToNullable<Double?>(r["Quantity"]),
                        Amount = r["Amount"].SafelyConvertTo<Decimal>(),
                        AvgragePrice = r["AvgragePrice"].SafelyConvertTo<Decimal>()
                    });
                }

                // Sorts by category path, then custom number, name, description and unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }
        #endregion
    }
}
