/*
 * Builds the project purchase detail report: one row per project and product, holding receipt,
 * order, return and warehouse-entry amounts for the chosen date range. InitTableData assembles one
 * SQLite query from the dates and the project and product filters, then runs it through GetData.
 * It maps each row into ProjectProdDetailInfo and keeps the list in _list for HideWindow. It also
 * hands that list, sorted by project, to DataSourceFirst for the layout that ReportStream returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;
using Autofac;
namespace Quabevo.Module.Report.ProjectProdDetail
{
    /// <summary>
    /// 项目采购明细表ViewModel
    /// </summary>
    public class ProjectProdDetailActiveReportViewModel : ProjectActiveReportViewModel, IProjectProdDetailActiveReportViewModel
    {
        /// <summary>
        /// Keeps the argument as the repository only when it implements IReportRepository; for
        /// anything else, including null, _repository is left untouched.
        /// </summary>
        public ProjectProdDetailActiveReportViewModel(object objects)
        {
            if(objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "ProjectProdDetail";
            DisplayName = "项目采购明细表";
        }

        /// <summary>
        /// 获取报表对应的文件流
        /// </summary>
        /// <returns></returns>
        public override Stream ReportStream
        {
            get
            {
                // Looks up the layout embedded under the assembly's own name, e.g. assembly name N
                // gives N.ActiveReportProjectProdDetail.rdlx; GetManifestResourceStream returns
                // null when no such resource exists.
                return GetType().Assembly.GetManifestResourceStream(String.Format("{0}.ActiveReportProjectProdDetail.rdlx",
      GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// 所有图表集合
        /// </summary>
        public List<KeyValuePair<string, decimal>> ChartSourceAll { get; set; }

        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// Rows from the latest InitTableData call; null before the first call.
        /// </summary>
        private IList<ProjectProdDetailInfo> _list;

        private string _selectedProject;
        public string SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<ProjectProdDetailActiveReportViewModel>().As<IProjectProdDetailActiveReportViewModel>().SingleInstance();
        }

        public override void HideWindow()
        {
            // Passes true both before any load (_list null) and after a query that returned no
            // rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchProject();
            InitSearchCondition();
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitSearchCondition()
        {
        }
        public override void InitTableData()
        {
            // Both filter strings go verbatim into SQL in (...) lists below, so each must already
            // be a comma-separated list of SQL literals; an empty string means no filter.
            var sqlBuilder = new StringBuilder();
            var prodSearchCondition = GetProjectCondition();
            var prodCondition = GetProdCondition();
            #region create sql
            sqlBuilder.AppendLine("--项目采购明细表");
            // Product details come from PROD_INFO and the category path from derived table c; the
            // four amounts are cast to float, then converted to decimal when mapped.
            sqlBuilder.AppendLine("select a.ProdNo,b.ProdCustomNo,b.DescItem ProdDescItem,b.ProdName,b.Unit ProdUnit,a.ProjectName,c.CategoryName ProdCat,");
            sqlBuilder.AppendLine("cast(a.OrderBillAmount as float) OrderBillAmount,cast(a.ReceiverBillAmount as float) ReceiverBillAmount,cast(a.ReturnBillAmount as float) ReturnBillAmount,cast(a.EnterBillAmount as float) EnterBillAmount");
            sqlBuilder.AppendLine("from ");
            sqlBuilder.AppendLine("(");
            // Pivots the union below: each sum(case billtype ...) counts one bill kind, so a
            // (project, product) pair becomes one row, e.g. order amount 100 and receipt 80 give
            // OrderBillAmount 100, ReceiverBillAmount 80 and 0 for the rest.
            sqlBuilder.AppendLine("	select a.[ProdNo],a.ProjectName,");
            sqlBuilder.AppendLine("	sum(case a.billtype when 1 then a.Amount else 0 end ) ReceiverBillAmount,");
            sqlBuilder.AppendLine("	sum(case a.billtype when 2 then a.Amount else 0 end ) OrderBillAmount,");
            sqlBuilder.AppendLine("	sum(case a.billtype when 3 then a.Amount else 0 end ) ReturnBillAmount,");
            sqlBuilder.AppendLine("	sum(case a.billtype when 4 then a.Amount else 0 end ) EnterBillAmount");
            sqlBuilder.AppendLine("	from ");
            sqlBuilder.AppendLine("	(");
            sqlBuilder.AppendLine("		--收货单");
            // Each branch totals one bill kind per product and project, tagged billtype 1 receipt,
            // 2 order, 3 return, 4 entry; the level above reads only Amount and billtype.
            sqlBuilder.AppendLine("		select a.[ProdNo],b.ProjectName,");
            // Receipt quantity comes from BILL_PROD_INFO_OF_RECEIVER, joined on the same ID; the
            // average price is 0 when quantity sums to 0, and +0.0 forces non-integer division.
            sqlBuilder.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(c.[ActualReceivedQuantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            sqlBuilder.AppendLine("		sum(c.[ActualReceivedQuantity]) Quantity,sum(a.[Amount]) Amount,1 billtype");
            sqlBuilder.AppendLine("		from BILL_PROD_INFO a");
            sqlBuilder.AppendLine("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo ");
            // Keeps bills from StartDate up to, but excluding, the day after EndDate, so the whole
            // EndDate counts even if stored values carry a time; deleted bills and bills without a
            // project are dropped.
            sqlBuilder.AppendLine("			and b.RECEIVERDATE>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.RECEIVERDATE<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0");
            sqlBuilder.AppendLine("			and b.PROJECTNAME is not null ");
            sqlBuilder.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            sqlBuilder.AppendLine("		group by a.[ProdNo],b.ProjectName");
            sqlBuilder.AppendLine("		union all");
            sqlBuilder.AppendLine("		--订购单");
            sqlBuilder.AppendLine("		select a.[ProdNo],b.ProjectName,");
            sqlBuilder.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sqlBuilder.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,2 billtype");
            sqlBuilder.AppendLine("		from BILL_PROD_INFO a");
            sqlBuilder.AppendLine("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo ");
            sqlBuilder.AppendLine("			and  b.PurchaseOrderDate>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.PurchaseOrderDate<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0");
            sqlBuilder.AppendLine("			and b.PROJECTNAME is not null ");
            sqlBuilder.AppendLine("		group by a.[ProdNo],b.ProjectName");
            sqlBuilder.AppendLine("		--退货单");
            sqlBuilder.AppendLine("		UNION ALL");
            sqlBuilder.AppendLine("		select a.[ProdNo],b.ProjectName,");
            sqlBuilder.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sqlBuilder.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,3 billtype");
            sqlBuilder.AppendLine("		from BILL_PROD_INFO a");
            sqlBuilder.AppendLine("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo ");
            sqlBuilder.AppendLine("			and b.RETURNEDDATE>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.RETURNEDDATE<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0");
            sqlBuilder.AppendLine("			and b.PROJECTNAME is not null ");
            sqlBuilder.AppendLine("		group by a.[ProdNo],b.ProjectName");
            sqlBuilder.AppendLine("		UNION ALL");
            sqlBuilder.AppendLine("		--入库单");
            sqlBuilder.AppendLine("		select a.[ProdNo],b.ProjectName,");
            sqlBuilder.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sqlBuilder.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,4 billtype");
            sqlBuilder.AppendLine("		from BILL_PROD_INFO a");
            sqlBuilder.AppendLine("		inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo");
            sqlBuilder.AppendLine("			and b.ENTERDATE>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.ENTERDATE<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0");
            sqlBuilder.AppendLine("			and b.PROJECTNAME is not null ");
            sqlBuilder.AppendLine("		group by a.[ProdNo],b.ProjectName	");
            sqlBuilder.AppendLine("	) a");
            sqlBuilder.AppendLine("	group by a.PROJECTNAME,a.[ProdNo]");
            sqlBuilder.AppendLine(") a");
            // Inner joins drop rows whose product is missing from PROD_INFO or whose category has
            // no path in c.
            sqlBuilder.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sqlBuilder.AppendLine("inner join ");
            sqlBuilder.AppendLine("(");
            // Builds category paths for levels 1 to 3 joined with '>', e.g. level-2 Steel under
            // level-1 Metal gives Metal>Steel; categories with a deleted ancestor get no path.
            sqlBuilder.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sqlBuilder.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sqlBuilder.AppendLine("	union all");
            sqlBuilder.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sqlBuilder.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sqlBuilder.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sqlBuilder.AppendLine("	union all");
            sqlBuilder.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sqlBuilder.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sqlBuilder.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sqlBuilder.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sqlBuilder.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            #endregion
            #region add condition
                // 1=1 lets each optional filter start with 'and'; filters test the aggregated
                // a.PROJECTNAME and a.ProdNo.
                sqlBuilder.AppendLine("	where 1=1");
                if (prodSearchCondition!=string.Empty)
                {
                    sqlBuilder.AppendLine(string.Format("and a.PROJECTNAME in ({0})",prodSearchCondition));
                }
                if (prodCondition!=string.Empty)
                {
                    sqlBuilder.AppendLine(string.Format("and a.ProdNo in ({0})",prodCondition));
                }
                sqlBuilder.AppendLine("order by a.ProjectName");
            #endregion
            DataTable table = GetData(sqlBuilder.ToString());
            // Replaced on every call, so a null table leaves _list empty while DataSourceFirst
            // keeps its previous value.
            _list = new List<ProjectProdDetailInfo>();
            if (table != null)
            {
                foreach (DataRow info in table.Rows)
                {
                    // DBNull.ToString() yields an empty string, so NULL text columns become "".
                    _list.Add(new ProjectProdDetailInfo() { ProdNo = info["ProdNo"].ToString(), ProdCustomNo = info["ProdCustomNo"].ToString(), ProjectName = info["ProjectName"].ToString(),
                        ProdCat=info["ProdCat"].ToString(),ProdName=info["ProdName"].ToString(),ProdUnit=info["ProdUnit"].ToString(),ProdDescItem=info["ProdDescItem"].ToString(),
                    OrderBillAmount=info["OrderBillAmount"].SafelyConvertTo<decimal>(),ReceiverBillAmount=info["ReceiverBillAmount"].SafelyConvertTo<decimal>(),
                    ReturnBillAmount=info["ReturnBillAmount"].SafelyConvertTo<decimal>(),EnterBillAmount=info["EnterBillAmount"].SafelyConvertTo<decimal>()});
                }
                // Re-sorts in memory with the .NET string comparer rather than the database
                // collation.
                DataSourceFirst = _list.OrderBy(x => x.ProjectName).ToList();
            }
        }
        /// <summary>
        /// True only when ProjectName equals _selectedProject by ordinal comparison.
        /// </summary>
        private bool ProjectPredicate(ProjectProdDetailInfo x)
        {
            return x.ProjectName == _selectedProject;
        }
    }
}
