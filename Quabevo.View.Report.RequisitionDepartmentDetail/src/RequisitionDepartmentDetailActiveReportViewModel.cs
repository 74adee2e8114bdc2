/*
 * Builds the department purchase requisition tracking detail report. The constructor keeps the
 * report record service and sets the report name and title. OnInitialize resets the department
 * filter to "all", binds an empty data source and then calls the base Report(true). InitTableData
 * runs an SQLite-style query (date(), total(), ||) for the StartDate–EndDate range and the
 * selected department, and maps each row into a RequisitionDetailInfo list. HideWindow and the
 * department list both use the state that InitTableData and LoadDempartments leave behind in
 * _list, Dempartment and Dempartments.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Quabevo.View.Report.RequisitionDepartmentDetail
{
    /// <summary>
    ///     部门请购追踪明细表model
    /// </summary>
    public class RequisitionDepartmentDetailActiveReportViewModel :
        PurchaseActiveReportViewModel, IRequisitionDepartmentDetailActiveReportViewModel
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="objects"></param>
        public RequisitionDepartmentDetailActiveReportViewModel(object objects)
        {
            // The service is stored only when the argument implements IReportRecordService; for
            // any other object, including null, ReportRecordService is left as it was.
            if (objects is Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Data.Service.Interface.IReportRecordService;
            }
             
            ReportName = "RequisitionDepartmentDetail";
            //显示标题
            DisplayName = "部门请购追踪明细表";
        }
        /// <summary>
        /// Holds the rows from the most recent InitTableData run. It is null until the first query
        /// has run, and HideWindow treats null the same as an empty list.
        /// </summary>
        private IList<RequisitionDetailInfo> _list;
        /// <summary>
        ///     重写报表模板
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                // The template is an embedded resource named after the assembly, e.g. assembly "X"
                // gives "X.ActiveReportRequisitionDepartmentDetail.rdlx". Each read opens a new
                // stream, and the result is null if no resource has that name.
                return
                    GetType().Assembly.GetManifestResourceStream(
                        string.Format("{0}.ActiveReportRequisitionDepartmentDetail.rdlx",
                            GetType().Assembly.GetName().Name));
            }
        }
        /// <summary>
        ///     重写容器窗口
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from ClassFactory on every read rather than cached in a field.
                return ClassFactory.GetInstance<IContainerReportManagerViewModel>();
            }
        }
        /// <summary>
        ///     初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The empty-string key stands for "全部" (all). Because InitTableData adds no department
            // filter when Dempartment is empty, this default reports every department.
            Dempartments = new Dictionary<string, string> { { string.Empty, "全部" } };
            Dempartment = string.Empty;
            NotifyOfPropertyChange(() => Dempartments);
            NotifyOfPropertyChange(() => Dempartment);

            // An empty list is bound so the report has a data source before any query has filled
            // it.
            DataSourceFirst = new List<RequisitionDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            Report(true);
        }
        /// <summary>
        ///     重写表格数据
        /// </summary>
        public override void InitTableData()
        {
            // The SQL is built as text. total() returns 0.0 instead of NULL for groups with no
            // rows, so the pivoted columns never come back NULL.
            var sql = new System.Text.StringBuilder();
            sql.AppendLine("--部门请购追踪明细表");
            sql.AppendLine("select a.ProdNo,a.OurName,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,c.[CategoryName],");
            sql.AppendLine("	a.PurchaseRequisitionQuantity,");
            sql.AppendLine("	a.OrderQuantity,");
            sql.AppendLine("	a.EnterQuantity,");
            sql.AppendLine("	a.PurchaseRequisitionAmount,");
            sql.AppendLine("	a.OrderAmount,");
            sql.AppendLine("	a.EnterAmount");
            sql.AppendLine("from ");
            sql.AppendLine("(");
            // This is the pivot step. Each inner row is tagged with a billtype (1 requisition, 3
            // purchase order, 4 warehouse entry), and the case expressions spread those rows into
            // six columns. Example: product P in department D with requisition quantity 10 and
            // order quantity 6 gives PurchaseRequisitionQuantity 10, OrderQuantity 6 and
            // EnterQuantity 0.
            sql.AppendLine("	select a.[ProdNo],a.OurName,");
            sql.AppendLine("	total(case a.billtype when 1 then a.Quantity else 0 end) PurchaseRequisitionQuantity,");
            sql.AppendLine("	total(case a.billtype when 3 then a.Quantity else 0 end) OrderQuantity,");
            sql.AppendLine("	total(case a.billtype when 4 then a.Quantity else 0 end) EnterQuantity,");
            sql.AppendLine("	total(case a.billtype when 1 then a.Amount else 0 end) PurchaseRequisitionAmount,");
            sql.AppendLine("	total(case a.billtype when 3 then a.Amount else 0 end) OrderAmount,");
            sql.AppendLine("	total(case a.billtype when 4 then a.Amount else 0 end) EnterAmount");
            sql.AppendLine("	from ");
            sql.AppendLine("	(");
            sql.AppendLine("		--请购单");
            sql.AppendLine("		select a.[ProdNo],b.OurName,total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,1 billtype");
            sql.AppendLine("		from  BILL_PROD_INFO  a");
            // The upper bound is date(EndDate,'+1 day') with a strict '<'. That makes the range
            // include the whole of EndDate, even rows whose stored value has a time part later
            // that day.
            sql.AppendLine(string.Format("		inner join  BILL_PURCHASE_REQUISITION b on a.FK_BILL_NO=b.BillNo  and b.PurchaseRequisitionDate>=date('{0}') and b.PurchaseRequisitionDate<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		where a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseRequisition'");
            sql.AppendLine("		group by a.[ProdNo],b.OurName");
            sql.AppendLine("		union all ");
            sql.AppendLine("		--入库");
            // Warehouse entry bills carry no department of their own. They get OurName by
            // following entry → purchase order → requisition through the nested joins below.
            sql.AppendLine("		select a.[ProdNo],c.OurName,total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,4 billtype");
            sql.AppendLine("		from  BILL_PROD_INFO  a");
            sql.AppendLine(string.Format("		inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.enterdate>=date('{0}') and b.enterdate<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		inner join ");
            sql.AppendLine("		(");
            sql.AppendLine("			select c.OurName,b.EnterBillNo from BILL_PURCHASE_ORDER a");
            sql.AppendLine("			inner join ");
            sql.AppendLine("			(");
            // An entry links to its order either directly through FK_PURCHASE_ORDER_BILL_NO or
            // through a receiver bill. Both paths are combined.
            sql.AppendLine("				select DISTINCT a.FK_PURCHASE_ORDER_BILL_NO OrderBillNo,a.BillNo EnterBillNo ");
            sql.AppendLine("				from BILL_ENTERWAREHOUSE a");
            sql.AppendLine("				WHERE a.FK_PURCHASE_ORDER_BILL_NO is not null  and a.IsDeleted=0");
            sql.AppendLine("				union all");
            sql.AppendLine("				select b.FK_PURCHASE_ORDER_BILL_NO OrderBillNo,a.BillNo EnterBillNo from BILL_ENTERWAREHOUSE a");
            sql.AppendLine("				inner join BILL_RECEIVER b on a.FK_RECEIVER_BILL_NO=b.BillNo");
            sql.AppendLine("				WHERE a.FK_RECEIVER_BILL_NO is not null  and b.FK_PURCHASE_ORDER_BILL_NO is not null  and a.IsDeleted=0  and b.IsDeleted=0");
            sql.AppendLine("			) b on a.BillNo=b.OrderBillNo");
            sql.AppendLine("			inner join ");
            sql.AppendLine("			(");
            // An order links to a requisition either directly or through a quote whose
            // FK_INQUIRE_BILL_NO is matched against the requisition BillNo. Only requisitions
            // dated inside the range qualify, so entries tied to an out-of-range requisition are
            // dropped.
            sql.AppendLine("				select DISTINCT a.OurName,b.OrderBillNo from BILL_PURCHASE_REQUISITION a");
            sql.AppendLine("				inner join (");
            sql.AppendLine("					select a.BillNo OrderBillNo ,a.FK_PURCHASE_REQUISITION_BILL_NO REQUISITIONBillNo ");
            sql.AppendLine("					from BILL_PURCHASE_ORDER a");
            sql.AppendLine("					where a.FK_PURCHASE_REQUISITION_BILL_NO is not null and a.IsDeleted=0 ");
            sql.AppendLine("					union all");
            sql.AppendLine("					select a.BillNo OrderBillNo ,b.FK_INQUIRE_BILL_NO REQUISITIONBillNo");
            sql.AppendLine("					from BILL_PURCHASE_ORDER a");
            sql.AppendLine("					inner join BILL_QUOTE b on a.FK_QUOTE_BILL_NO=b.BillNo");
            sql.AppendLine("					where b.FK_INQUIRE_BILL_NO is not null and a.IsDeleted=0 and b.IsDeleted=0 ");
            sql.AppendLine("				) b on a.BillNo=b.REQUISITIONBillNo");
            // This range check applies to the requisition date, not the entry date. An entry row
            // therefore needs both its own enterdate and its source requisition's date inside the
            // range.
            sql.AppendLine(string.Format("				where  a.PurchaseRequisitionDate>=date('{0}') and a.PurchaseRequisitionDate<date('{1}','+1 day') and a.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("			) c on  b.OrderBillNo=c.OrderBillNo ");
            sql.AppendLine("			where a.IsDeleted=0");
            sql.AppendLine("		) c on  b.BillNo=c.EnterBillNo");
            sql.AppendLine("		where a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfEnterWarehouse'");
            sql.AppendLine("		group by a.[ProdNo],c.OurName");
            sql.AppendLine("		union all");
            sql.AppendLine("		--订购单");
            // Orders get their department the same way entries do, through the requisition they
            // come from. Both the order date and the requisition date must fall inside the range.
            sql.AppendLine("		select a.[ProdNo],c.OurName,total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,3 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            sql.AppendLine(string.Format("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		inner join ");
            sql.AppendLine("		(");
            sql.AppendLine("			select DISTINCT a.OurName,b.OrderBillNo from BILL_PURCHASE_REQUISITION a");
            sql.AppendLine("			inner join (");
            sql.AppendLine("				select a.BillNo OrderBillNo ,a.FK_PURCHASE_REQUISITION_BILL_NO REQUISITIONBillNo ");
            sql.AppendLine("				from BILL_PURCHASE_ORDER a");
            sql.AppendLine("				where a.FK_PURCHASE_REQUISITION_BILL_NO is not null and a.IsDeleted=0 ");
            sql.AppendLine("				union all");
            sql.AppendLine("				select a.BillNo OrderBillNo ,b.FK_INQUIRE_BILL_NO REQUISITIONBillNo");
            sql.AppendLine("				from BILL_PURCHASE_ORDER a");
            sql.AppendLine("				inner join BILL_QUOTE b on a.FK_QUOTE_BILL_NO=b.BillNo");
            sql.AppendLine("				where b.FK_INQUIRE_BILL_NO is not null and a.IsDeleted=0 and b.IsDeleted=0 ");
            sql.AppendLine("			) b on a.BillNo=b.REQUISITIONBillNo");
            sql.AppendLine(string.Format("			where  a.PurchaseRequisitionDate>=date('{0}') and a.PurchaseRequisitionDate<date('{1}','+1 day') and a.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sql.AppendLine("		) c on  b.BillNo=c.OrderBillNo");
            sql.AppendLine("		where a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfPurchaseOrder'");
            sql.AppendLine("		group by a.[ProdNo],c.OurName");
            sql.AppendLine("	) a");
            // The department filter goes after the union, so all three bill kinds are filtered
            // alike. Doubling single quotes keeps a name such as O'Neil inside the string literal.
            if (!string.IsNullOrEmpty(Dempartment))
            {
                sql.AppendLine(string.Format("where a.OurName in ('{0}')", Dempartment.Replace("'", "''")));
            }
            // This regroup merges the up-to-three tagged rows per product and department into one
            // output row.
            sql.AppendLine("	group by a.[ProdNo],a.OurName");
            sql.AppendLine(") a");
            // Both joins are inner joins. A product with no PROD_INFO row, or whose FK_CAT_CODE
            // has no active level 1–3 category path, is left out of the report.
            sql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sql.AppendLine("inner join ");
            sql.AppendLine("(");
            sql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sql.AppendLine("	union all");
            // Category names are built as full paths. A level-3 category "C" under "B" under "A"
            // becomes "A>B>C". A category whose parent is deleted, or at an unexpected level,
            // matches no branch.
            sql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sql.AppendLine(")	c on b.[FK_CAT_CODE]=c.CatCode");
            // When GetData returns null, _list stays empty and DataSourceFirst keeps whatever it
            // was bound to before.
            var db = GetData(sql.ToString());
            _list = new List<RequisitionDetailInfo>();
            if (db != null)
            {
                foreach (System.Data.DataRow row in db.Rows)
                {
                    // Quantities are rounded to 3 decimals and amounts to 2, with midpoints away
                    // from zero. For example, 1.2345 becomes 1.235 and 2.005 becomes 2.01.
                    _list.Add(new RequisitionDetailInfo
                    {
                        Department = row["OurName"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        CategoryName = row["CategoryName"].ToString(),
                        PurchaseRequisitionQuantity = Math.Round(row["PurchaseRequisitionQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        OrderQuantity = Math.Round(row["OrderQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        EnterQuantity = Math.Round(row["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        PurchaseRequisitionAmount = Math.Round(row["PurchaseRequisitionAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        OrderAmount = Math.Round(row["OrderAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        EnterAmount = Math.Round(row["EnterAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                    });
                }
                // OrderBy is deferred, so the sort runs over _list whenever the report enumerates
                // DataSourceFirst.
                DataSourceFirst = _list.OrderBy(x => x.Department);
            }
        }
        /// <summary>
        ///     重写 返回按钮
        /// </summary>
        public override void HideWindow()
        {
            // Passes true when the last query produced no rows, including when InitTableData has
            // never run.
            HideReportViewByThreeState(
                _list == null || !_list.ToList().Any());
        }
        /// <summary>
        /// 部門
        /// </summary>
        public string Dempartment { get; set; }
        /// <summary>
        /// 部门
        /// </summary>
        public Dictionary<string, string> Dempartments { get; set; }
        /// <summary>
        /// 加载部门
        /// </summary>
        public void LoadDempartments()
        {
            // Rebuilt from scratch so "全部" always comes first, followed by the departments in
            // OrderNo order.
            Dempartments = new Dictionary<string, string> { { string.Empty, "全部" } };
            var list = ClassFactory.GetInstance<ICommonParamService>().GetDepartmentParams(true).OrderBy(x => x.OrderNo).ToList();
            foreach (var params1 in list)
            {
                // The parameter name is both key and value. Dictionary.Add throws
                // ArgumentException on a repeated name, and also on an empty name, since that
                // collides with the "全部" key.
                Dempartments.Add(params1.ParamName, params1.ParamName);
            }
            NotifyOfPropertyChange(() => Dempartments);
            // A non-null selection is kept as it is, even if it no longer appears in the reloaded
            // list. Only a null selection falls back to "all".
            if (Dempartment != null) return;
            Dempartment = string.Empty;
            NotifyOfPropertyChange(() => Dempartment);
        }
    }
}
