/*
 * Builds the product in/out warehouse flow detail report for the date range StartDate to EndDate.
 * OnActivate prepares the search conditions. InitTableData composes a single SQL query, runs it
 * through GetData, maps each row to a WarehouseFlowDetailInfo in _list, and publishes a sorted
 * view of that list as DataSourceFirst. Each row carries a running stock balance, StockSurplus,
 * which the query works out per product. HideWindow reads _list to decide whether the report view
 * is shown, and ReportStream supplies the embedded .rdlx layout that the rows are rendered into.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Autofac;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Quabevo.Module.Report.WarehouseProdJournalAccount
{
    /// <summary>
    /// 物品出入库流水明细表
    /// </summary>
    public class WarehouseProdJournalAccountActiveReportViewModel :
        Quabevo.Module.Report.ViewModels.PurchaseActiveReportViewModel,
        IWarehouseProdJournalAccountActiveReportViewModel
    {
        /// <summary>
        /// Rows from the latest InitTableData call. It stays null until that method first runs and
        /// is replaced on every call.
        /// </summary>
        private IList<WarehouseFlowDetailInfo> _list;
        private IList<CommonTuple<string, double>> _prodWarehouses;

        /// <summary>
        /// Initializes a new instance of the WarehouseProdJournalAccountActiveReportViewModel class.
        /// </summary>
        public WarehouseProdJournalAccountActiveReportViewModel(object objects)
        {
            // An argument that is not an IReportRepository leaves _repository unchanged.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            this.ReportName = "WarehouseProdJournalAccount";
            this.DisplayName = "物品出入库流水明细表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly's simple name plus
                // ".ActiveReportWarehouseProdJournalAccount.rdlx". GetManifestResourceStream
                // returns null when no resource has that name.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseProdJournalAccount.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }

        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }


        /// <summary>
        /// 对象依赖注入
        /// </summary>
        private void RegisterType()
        {
            ContainerBuilder builder = new ContainerBuilder();
            builder.RegisterType<WarehouseProdJournalAccountActiveReportViewModel>().As<IWarehouseProdJournalAccountActiveReportViewModel>().SingleInstance();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The base activation runs first, and only then are the search conditions initialised.
            this.InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when InitTableData has not run yet (null) or produced no rows, so the
            // base can hide the report view in that case.
            base.HideReportViewByThreeState(null == _list || !(_list.ToList().Count > 0));
        }

        /// <summary>
        /// 获取基础数据
        /// </summary>
        public override void InitTableData()
        {
            StringBuilder sql = new StringBuilder();

            // An empty result means no product filter. Otherwise the text is placed verbatim
            // inside "in (...)" in both union branches.
            string whereProdSql = GetProdCondition();


            sql.AppendLine("--物品出入库流水明细表");
            // The outer select reads the union subquery "a". Quantity, DeductAmount and Amount are
            // cast to float, and a null DeductAmount becomes 0.
            sql.AppendLine("select  a.[ProdNo],a.[CategoryName],a.[ProdCustomNo],a.[ProdName],a.[DescItem],a.[Unit],a.[UnitPrice],cast(a.[Quantity] as float) Quantity,");
            sql.AppendLine("cast(ifnull(a.[DeductAmount],0) as float) DeductAmount,cast(a.[Amount] as float) Amount,a.[Remarks],a.BillDate,a.[BillNo],a.BusinessType,a.[SupplierName],a.AddedTime,");
            // StockSurplus adds each product's opening OriginalQuantity to the signed quantities
            // of its bills up to EndDate whose AddedTime is not later than this row's. Entries
            // count positive and outflows negative. Movements before StartDate are included too.
            // Example: opening 10, an entry of 5, then an outflow of 3 gives balances 15 and then
            // 12.
            sql.AppendLine("(");
            sql.AppendLine("	select ifnull(sum(x.qty),0) from ");
            sql.AppendLine("	(");
            sql.AppendLine("		select a.AddedTime,sum(a.Quantity) qty,a.[ProdNo] from ");
            sql.AppendLine("		(");
            sql.AppendLine("			select b.AddedTime  ,a.[Quantity] Quantity,a.[ProdNo] ");
            sql.AppendLine("			from BILL_PROD_INFO  a");
            // Comparing with "<" against the day after EndDate keeps every time on EndDate itself
            // inside the range.
            sql.AppendFormat("			inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.EnterDate<date('{0}','+1 day') AND b.IsDeleted=0"
                                        + Environment.NewLine, EndDate.ToString("yyyy-MM-dd"));
            sql.AppendLine("			union all");
            sql.AppendLine("			select b.AddedTime  ,-a.[Quantity] Quantity,a.[ProdNo] ");
            sql.AppendLine("			from BILL_PROD_INFO  a");
            sql.AppendFormat("			inner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.OUTDATE<date('{0}','+1 day') AND b.IsDeleted=0"
                                        + Environment.NewLine, EndDate.ToString("yyyy-MM-dd"));
            sql.AppendLine("		) a");
            // Bills for one product that share an AddedTime are merged into one sum, so rows with
            // equal AddedTime show the same balance.
            sql.AppendLine("		group by  a.AddedTime,a.[ProdNo]");
            sql.AppendLine("	) x");
            sql.AppendLine("	where a.ProdNo=x.ProdNo and a.AddedTime>=x.AddedTime");
            // ifnull makes a product without a BILL_WAREHOUSE_INFO row start from 0; the left join
            // below keeps such rows.
            sql.AppendLine(")+ifnull(c.OriginalQuantity,0) StockSurplus from ");
            sql.AppendLine("("); 
            // The first branch takes entry-bill lines whose EnterDate lies from StartDate through
            // EndDate and tags them with the entry BusinessType label.
            sql.AppendLine("	select a.[ProdNo],d.[CategoryName],c.[ProdCustomNo],c.[ProdName],c.[DescItem],c.[Unit],a.[UnitPrice],a.[Quantity],");
            sql.AppendLine("	a.[DeductAmount],a.[Amount],a.[Remarks],date(b.[EnterDate]) BillDate,b.[BillNo],'入库' BusinessType,b.[SupplierName],d.CatCode,b.addedTime AddedTime");
            sql.AppendLine("	from BILL_PROD_INFO a");
            sql.AppendFormat("	inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0"
                                        +Environment.NewLine, StartDate.ToString("yyyy-MM-dd"),EndDate.ToString("yyyy-MM-dd"));
            sql.AppendLine("	inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            // Builds a full category path per CatCode: the level-1 name, "parent>child" for level
            // 2, and "grand>parent>child" for level 3. The inner join drops products whose
            // category, or any ancestor of it, is deleted or sits at another level.
            sql.AppendLine("	inner join ");
            sql.AppendLine("	 (");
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
            sql.AppendLine("	)	d on c.[FK_CAT_CODE]=d.CatCode");
            // The filter text starts with "and", so it joins the ON clause of the category join.
            // For an inner join this filters rows just as a WHERE would.
            if (whereProdSql != string.Empty)
            {
                sql.AppendLine(string.Format("and a.ProdNo in ({0})", whereProdSql));
            }
            // The second branch has the same shape for outflow bills, using OUTDATE and the
            // outflow BusinessType label.
            sql.AppendLine("	union all ");
            sql.AppendLine("	select a.[ProdNo],d.[CategoryName],c.[ProdCustomNo],c.[ProdName],c.[DescItem],c.[Unit],a.[UnitPrice],a.[Quantity],");
            sql.AppendLine("	a.[DeductAmount],a.[Amount],a.[Remarks],date(b.[OUTDATE]) BillDate,b.[BillNo],'出库' BusinessType,b.[SupplierName],d.CatCode,b.addedTime AddedTime");
            sql.AppendLine("	from BILL_PROD_INFO a");
            sql.AppendFormat("	inner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.OUTDATE>=date('{0}') and b.OUTDATE<date('{1}','+1 day') and b.isDeleted=0"
                                        + Environment.NewLine, StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
            sql.AppendLine("	inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            sql.AppendLine("	inner join ");
            sql.AppendLine("	(");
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
            sql.AppendLine("	)	d on c.[FK_CAT_CODE]=d.CatCode");
            if (whereProdSql != string.Empty)
            {
                sql.AppendLine(string.Format("and a.ProdNo in ({0})", whereProdSql));
            }
            sql.AppendLine(") a");
            sql.AppendLine("left join BILL_WAREHOUSE_INFO c on a.[ProdNo]=c.ProdNo");
            // The SQL orders by CatCode, but the list is re-sorted by category path text further
            // down, so that order is not the one finally shown.
            sql.AppendLine("order by a.CatCode,a.ProdCustomNo,a.ProdName,a.DescItem,a.Unit,a.AddedTime");
            sql.AppendLine("");

            // If GetData returns null, _list stays empty and DataSourceFirst keeps its earlier
            // value.
            DataTable dtResult = GetData(sql.ToString());
            _list = new List<WarehouseFlowDetailInfo>();
            if (null != dtResult)
            {
                foreach (DataRow row in dtResult.Rows)
                {
                    // BillDate is parsed and re-formatted as yyyy-MM-dd. FlowTime is the 8-digit
                    // bill date followed by the 14-digit AddedTime, so string ordering sorts by
                    // bill date first and creation time second. Amount and StockSurplus use
                    // SafelyConvertTo, while UnitPrice, Quantity and DeductAmount stay nullable.
                    _list.Add(new WarehouseFlowDetailInfo()
                    {
                        BillDate = Convert.ToDateTime(row["BillDate"].ToString()).ToString("yyyy-MM-dd"),
                        BillNo = row["BillNo"].ToString(),
                        BusinessType = row["BusinessType"].ToString(),
                        SupplierName = row["SupplierName"].ToString(),
                        CategoryName = row["CategoryName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        UnitPrice = ConvertToNullable<decimal?>(row["UnitPrice"]),
                        Quantity = ConvertToNullable<double?>(row["Quantity"]),
                        DeductAmount = ConvertToNullable<decimal?>(row["DeductAmount"]),
                        Amount = row["Amount"].SafelyConvertTo<decimal>(),
                        Remarks = row["Remarks"].ToString(),
                        StockSurplus = row["StockSurplus"].SafelyConvertTo<double>(),
                        FlowTime= Convert.ToDateTime(row["BillDate"].ToString()).ToString("yyyyMMdd")+  Convert.ToDateTime(row["AddedTime"].ToString()).ToString("yyyyMMddHHmmss")
                    });

                }
                // This is a deferred LINQ ordering over _list, evaluated when DataSourceFirst is
                // enumerated. It groups rows by category path, product fields and unit, with
                // FlowTime ordering each product's movements.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p => p.FlowTime);
            }
        }
    }
}
