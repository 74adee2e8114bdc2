/*
 * Produces a per-supplier, per-product report of returned goods. On activation, search conditions
 * are initialised. InitTableData then builds a SQL query from the date range and the chosen
 * suppliers, runs it through GetData, maps each row to ReportDetailInfo in _list, and publishes
 * the rows ordered by supplier as DataSourceFirst. ReportStream supplies the embedded .rdlx
 * layout. HideWindow reads _list, so it reflects the most recent InitTableData call, and _list is
 * null until the first load.
 */
namespace Quabevo.Module.Report.SupplierReturnedDetail
{
    using System.Data;
    #region using

    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Domain.Modules.ReportInfo;
    using Quabevo.Module.Report.ViewModels;
    using Autofac;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Quabevo.Module.Interface.Report.Repositories;
    using ViewModels;
    using Quabevo.Module.Interface.Report.ViewModels;
    #endregion

    /// <summary>
    /// 供应商退货明细表
    /// </summary>
    public class SupplierReturnedDetailActiveReportViewModel : SupplyActiveReportViewModel, ISupplierReturnedDetailActiveReportViewModel
    {
        #region fields

        /// <summary>
        /// The _list.
        /// </summary>
        private IList<ReportDetailInfo> _list;

        #endregion

        #region ctors

        /// <summary>
        /// The repository is assigned only when the argument implements IReportRepository; any
        /// other argument leaves _repository unchanged.
        /// </summary>
        public SupplierReturnedDetailActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                this._repository = objects as IReportRepository;
            }
            base.ReportName = "SupplierReturnedDetail";
            this.DisplayName = "供应商退货明细表";
        }

        #endregion

        #region properties

        /// <summary>
        /// 获取针对每个报表需要使用的报表数据源文件。
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
              // The resource name is the assembly name plus a fixed suffix. For an assembly named
              // Quabevo.Module.Report.SupplierReturnedDetail this gives
              // Quabevo.Module.Report.SupplierReturnedDetail.ActiveReportSupplierReturnedDetail.rdlx,
              // and GetManifestResourceStream returns null if no such resource is embedded.
              return  this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierReturnedDetail.rdlx",this.GetType().Assembly.GetName().Name));
            }
        }
        #endregion

        #region public methods

        public override void HideWindow()
        {
            // Passes true both before any data has been loaded and when the last load returned no
            // rows.
            this.HideReportViewByThreeState(_list == null || _list.ToList().Any() == false);
        }

        #endregion
        #region private methods
        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierReturnedDetailActiveReportViewModel>().As<ISupplierReturnedDetailActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// The on activate.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Search conditions are set up only after the base activation has run.
            InitSearchCondition();
        }

        /// <summary>
        /// 获得表数据
        /// </summary>
        public override void InitTableData()
        {
            var sql = new StringBuilder();
            // The returned text is inserted verbatim inside the IN clause below, and an empty
            // string means no supplier filter is applied.
            var supplierNames = this.GetSuppplierCondition();
            sql.AppendLine("--供应商退货明细表");
            sql.AppendLine("select a.SupplierName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,cast(a.Quantity as float) Quantity,cast(a.Amount as float) Amount from ");
            sql.AppendLine("(");
            sql.AppendLine("		select a.[ProdNo],b.SupplierName,count(DISTINCT b.BillNo) BillCount,");
            // Adding 0.0 forces floating-point division, and a zero total quantity yields 0 rather
            // than dividing by zero.
            sql.AppendLine("		case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount");
            sql.AppendLine("		from BILL_PROD_INFO a");

            // The window runs from the start of StartDate to just before the day after EndDate. If
            // both dates are the same day, the whole of that day is covered. Deleted return bills
            // are excluded.
            sql.AppendLine(string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // This line is appended directly after the join, so the supplier filter becomes part
            // of the join's ON condition.
            if (supplierNames != string.Empty)
            {
                sql.AppendLine(string.Format("and b.SupplierName in ({0})", supplierNames));
            }
            // Each grouped row is one product for one supplier, and BillCount counts that pair's
            // distinct return bills.
            sql.AppendLine("		group by a.[ProdNo],b.SupplierName");
            sql.AppendLine(") a");
            sql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            // The subquery builds category paths joined with '>' for levels 1 to 3. Because the
            // join is inner, products whose category does not resolve through non-deleted
            // ancestors drop out of the result.
            sql.AppendLine("inner join ");
            sql.AppendLine("(");
            sql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            sql.AppendLine("");
            var dataTable = this.GetData(sql.ToString());
            // The list is replaced on every call. If GetData returns null, the list stays empty
            // and DataSourceFirst keeps its previous value.
            this._list = new List<ReportDetailInfo>();

            if (dataTable != null)
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    // Quantity is kept nullable through ConvertToNullable, while BillCount and
                    // Amount go through SafelyConvertTo.
                    _list.Add(new ReportDetailInfo()
                    {
                        SupplierName = item["SupplierName"].ToString(),
                        ProdNo = item["ProdNo"].ToString(),
                        ProdCustomNo = item["ProdCustomNo"].ToString(),
                        ProdName = item["ProdName"].ToString(),
                        DescItem = item["DescItem"].ToString(),
                        Unit = item["Unit"].ToString(),
                        BillCount = item["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(item["Quantity"]),
                        Amount = item["Amount"].SafelyConvertTo<decimal>()
                    });
                }
                // OrderBy is deferred, so the sort runs whenever DataSourceFirst is enumerated,
                // over the list built by this call.
                this.DataSourceFirst = _list.OrderBy(x => x.SupplierName);
            }
        }
        #endregion
    }
}
