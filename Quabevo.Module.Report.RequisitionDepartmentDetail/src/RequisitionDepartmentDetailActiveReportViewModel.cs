/*
 * Builds the department requisition tracking report. InitTableData assembles one SQL query from
 * StartDate, EndDate and the optional Dempartment filter, runs it through GetData, maps each row
 * into a ReportDetailInfo and hands the list, ordered by department, to DataSourceFirst. The
 * report layout comes from an embedded .rdlx resource returned by ReportStream. HideWindow reads
 * the same _list field, so it reflects the most recent InitTableData call and treats a list that
 * was never filled as empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Domain.Modules.ReportInfo;
using System.Data;
using System.IO;
using Quabevo.Module.Interface.Report;
using Quabevo.Core.Container;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Autofac;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.Report.Repositories;
using Caliburn.Micro;

namespace Quabevo.Module.Report.RequisitionDepartmentDetail
{
    public  class RequisitionDepartmentDetailActiveReportViewModel : PurchaseActiveReportViewModel,IRequisitionDepartmentDetailActiveReportViewModel
    {
        /// <summary>
        /// Rows from the most recent InitTableData run; null until that method first runs, which
        /// HideWindow treats as no data.
        /// </summary>
        private IList<ReportDetailInfo> _list;

        public RequisitionDepartmentDetailActiveReportViewModel(object objects)
        {
            // Only an IReportRepository argument is kept; any other object, null included, leaves
            // _repository untouched by this constructor.
            if (objects is IReportRepository)
            {
                this._repository = objects as IReportRepository;
            }      

            this.ReportName = "RequisitionDepartmentDetail";
            this.DisplayName = "部门请购追踪明细表";
        }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus a fixed suffix, e.g.
                // Quabevo.Module.Report.RequisitionDepartmentDetail.ActiveReportRequisitionDepartmentDetail.rdlx;
                // GetManifestResourceStream returns null if no resource has that exact name.
                return this.GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.ActiveReportRequisitionDepartmentDetail.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the container on every read rather than cached.
                return IocApp.Get<IContainerReportManagerViewModel>();
            }
        }

        /// <summary>
        /// Department to filter on; null or empty means all departments, otherwise exactly one name
        /// is matched because it is wrapped as a single quoted literal.
        /// </summary>
        public string Dempartment { get; set; }

        public Dictionary<string, string> Dempartments { get; set; }

        private void RegisterType()
        {
            ContainerBuilder builder = new ContainerBuilder();
            builder.RegisterType<RequisitionDepartmentDetailActiveReportViewModel>()
                .As<IRequisitionDepartmentDetailActiveReportViewModel>()
                .SingleInstance();

        }

        public override void InitTableData()
        {
            StringBuilder sql = new StringBuilder();
            // The query has three layers: an inner union of per-product, per-department totals for
            // each bill type, a middle pivot into one row per product and department, and an outer
            // join to PROD_INFO for product details.
            sql.AppendLine("--部门请购追踪明细表");
            sql.AppendLine("select a.ProdNo,a.OurName,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,cast (a.Quantity as float) Quantity,cast (a.Amount as float) Amount,cast (a.Amount1 as float) Amount1");
            sql.AppendLine("from ");
            sql.AppendLine("(");
            sql.AppendLine("	select a.[ProdNo],a.OurName,");
            // billtype tags each union branch (1 requisitions, 2 receipts, 3 purchase orders), and
            // each CASE sums only one branch. So BillCount and Quantity come from requisitions,
            // Amount from orders and Amount1 from receipts: 10 requisitioned, an order worth 500
            // and a receipt worth 300 give Quantity 10, Amount 500, Amount1 300.
            sql.AppendLine("	sum(case a.billtype when 1 then a.BillCount else 0 end) BillCount,");
            sql.AppendLine("	sum(case a.billtype when 1 then a.Quantity else 0 end) Quantity,");
            sql.AppendLine("	sum(case a.billtype when 3 then a.Amount else 0 end) Amount,");
            sql.AppendLine("	sum(case a.billtype when 2 then a.Amount else 0 end) Amount1");
            sql.AppendLine("	from ");
            sql.AppendLine("	(");
            sql.AppendLine("		--请购单");
            sql.AppendLine("		select a.[ProdNo],b.OurName,");
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,1 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            // Dates go through the SQLite date function as yyyy-MM-dd text; the upper bound is
            // EndDate plus one day with a strict less-than, so bills at any time on the end day
            // are kept. Only rows with isDeleted=0 count.
            sql.AppendLine("		inner join  BILL_PURCHASE_REQUISITION b on a.FK_BILL_NO=b.BillNo  and b.PurchaseRequisitionDate>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and b.PurchaseRequisitionDate<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0	");
            sql.AppendLine("		group by a.[ProdNo],b.OurName");
            sql.AppendLine("		union all");
            sql.AppendLine("		--收货单");
            sql.AppendLine("		select a.[ProdNo],c.OurName,");
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(c.[ActualReceivedQuantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(c.[ActualReceivedQuantity]) Quantity,sum(a.[Amount]) Amount,2 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            sql.AppendLine("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and b.RECEIVERDATE<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0	");
            sql.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            sql.AppendLine("		inner join ");
            sql.AppendLine("		(");
            // Receipts count only when they trace through a purchase order back to a requisition
            // dated in the same range, and they take that requisition's department; DISTINCT keeps
            // one row per receipt and department even when several paths lead to it.
            sql.AppendLine("			select DISTINCT c.BillNo,a.OurName from BILL_PURCHASE_REQUISITION a");
            sql.AppendLine("			inner join BILL_PURCHASE_ORDER b on a.BillNo=b.FK_PURCHASE_REQUISITION_BILL_NO");
            sql.AppendLine("			inner join BILL_RECEIVER c on c.FK_PURCHASE_ORDER_BILL_NO=b.BillNo");
            sql.AppendLine("			where a.PurchaseRequisitionDate>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and a.PurchaseRequisitionDate<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and a.isDeleted=0");
            sql.AppendLine("		) c on b.BillNo=c.BillNo");
            sql.AppendLine("		group by a.[ProdNo],c.OurName");
            sql.AppendLine("		union all");
            sql.AppendLine("		--订购单");
            sql.AppendLine("		select a.[ProdNo],c.OurName,");
            sql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,3 billtype");
            sql.AppendLine("		from BILL_PROD_INFO a");
            sql.AppendLine("		inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and b.PurchaseOrderDate<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0	");
            sql.AppendLine("		inner join ");
            sql.AppendLine("		(");
            // Orders are likewise limited to those created from an in-range requisition and take
            // its department as OurName.
            sql.AppendLine("			select b.BillNo,a.OurName from BILL_PURCHASE_REQUISITION a");
            sql.AppendLine("			inner join BILL_PURCHASE_ORDER b on a.BillNo=b.FK_PURCHASE_REQUISITION_BILL_NO");
            sql.AppendLine("			where a.PurchaseRequisitionDate>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and a.PurchaseRequisitionDate<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and a.isDeleted=0");
            sql.AppendLine("		) c on  b.BillNo=c.BillNo");
            sql.AppendLine("		group by a.[ProdNo],c.OurName");
            sql.AppendLine("	) a");

            if (!string.IsNullOrEmpty(Dempartment))
            {
                // Single quotes are doubled so the name stays one SQL literal, e.g. R'D becomes
                // 'R''D'.
                sql.AppendLine(string.Format("where a.OurName in ('{0}')", Dempartment.Replace("'", "''")));
            }

            sql.AppendLine("	group by a.[ProdNo],a.OurName");
            sql.AppendLine(") a");
            // The inner join drops any product number that has no PROD_INFO row.
            sql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");

            DataTable excel = GetData(sql.ToString());
            _list = new List<ReportDetailInfo>();

            if (excel != null)
            {
                foreach (DataRow row in excel.Rows)
                {
                    // The department (OurName) is stored in SupplierName, which the sort below
                    // also uses.
                    _list.Add(new ReportDetailInfo
                    {
                        SupplierName = row["OurName"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        BillCount = row["BillCount"].SafelyConvertTo<int>(),
                        Quantity = this.ConvertToNullable<double?>(row["Quantity"]),//防止为空用这个方法返回null
                        Amount = row["Amount"].SafelyConvertTo<decimal>(),
                        Amount1 = row["Amount1"].SafelyConvertTo<decimal>()

                    });
                }
                // Set only when GetData returned a table; otherwise DataSourceFirst keeps its
                // previous value while _list is left empty.
                this.DataSourceFirst = _list.OrderBy(x => x.SupplierName);
            }
        }

        public override void HideWindow()
        {
            // Hides the report when InitTableData has not run or produced no rows.
            this.HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }
    }
}
