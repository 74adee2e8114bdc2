/*
 * Builds the data behind the goods received and returned detail report. InitTableData runs one SQL
 * query for the chosen date range and products. The query nets receipts against returns for each
 * product and supplier, and adds each product's category path. Its rows fill _list, which feeds
 * the sorted DataSourceFirst and ChartSourceAll. Setting SelectedProduct then turns ChartSourceAll
 * into per-supplier shares in ArChartSource. InitTableData must have filled ChartSourceAll before
 * SelectedProduct is set.
 */
using Quabevo.Module.Interface.Report.Repositories;
using System.Collections;
using Autofac;
using System.Linq;
using System.Collections.Generic;
using Quabevo.Module.Interface.Report.ViewModels;
using System.ComponentModel;
using System;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using System.IO;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.ReportInfo;


namespace Quabevo.Module.Report.PurchaseProdDetail
{
    public class PurchaseProdDetailActiveReportViewModel : PurchaseActiveReportViewModel, IPurchaseProdDetailActiveReportViewModel
    {
        #region Fields
        

        /// <summary>
        /// Rows from the last InitTableData call; HideWindow treats null or empty the same.
        /// </summary>
        private IList<ReportDetailInfo> _list;

        #endregion

        #region Properties

        /// <summary>
        /// One entry per product and supplier with a positive amount, holding product name,
        /// supplier name and net amount.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override Stream ReportStream
        {
            get
            {
                // Reads the report layout embedded in this assembly; its resource name is prefixed
                // with the assembly name.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportPurchaseProdDetail.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }

        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                base.SelectedProduct = value;
                // Keeps the supplier amounts for the chosen product, in the same order as _list.
                var parseSource = this.ChartSourceAll.Where(p => p.First.Equals(value)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
                var sum = parseSource.Sum(x => x.Value);

                decimal sum10;
                // Beyond ten suppliers, the first ten in list order are kept and the rest are
                // merged into "其他". For example, with 12 suppliers totalling 120 where the first
                // ten sum to 100, the result is ten entries plus "其他" at 20.
                if (parseSource.Count > 10)
                {
                    sum10 = parseSource.Take(10).Sum(x => x.Value);
                    parseSource.RemoveRange(10, parseSource.Count - 10);
                    parseSource.Add(new KeyValuePair<string, decimal>("其他", sum - sum10));
                }


                // Rebuilt on every selection, so earlier chart data is discarded.
                this.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var supplierAmount in parseSource)
                {
                    // Amount becomes a fraction of the product total: a supplier with 30 out of
                    // 120 gets 0.25. The zero check prevents division by zero.
                    this.ArChartSource.Add(new ActiiveRePortsChartDataInfo() { Amount = sum == 0 ? 0 : supplierAmount.Value / sum, ProdName = value, SupplierName = supplierAmount.Key });
                }
                // The base setter runs again, now after ArChartSource holds the new shares.
                base.SelectedProduct = value;
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Only an IReportRepository argument is stored; any other object leaves _repository as it
        /// was.
        /// </summary>
        public PurchaseProdDetailActiveReportViewModel(object objects)
        {

            if (objects is IReportRepository)
            {
                this._repository = objects as IReportRepository;
            }
            this.ReportName = "PurchaseProdDetail";
            this.DisplayName = "物品收退货明细表";
        }

        private void RegisterType()
        {
            ContainerBuilder builder = new ContainerBuilder();
            builder.RegisterType<PurchaseProdDetailActiveReportViewModel>().As<IPurchaseProdDetailActiveReportViewModel>().SingleInstance();
        }

        #endregion

        #region Functions

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs after base activation so the search conditions are set up for this report each
            // time it is activated.
            InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when no query has run yet or it returned no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        public override void InitTableData()
        {
            var sbSql = new System.Text.StringBuilder();
            // An empty string means no product filter; otherwise the text is placed inside the IN
            // lists below.
            var strProdNo = base.GetProdCondition();
            sbSql.AppendLine("--物品收退货明细表");
             sbSql.AppendLine("select a.SupplierName,c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,a.Quantity,a.Amount,a.AvgragePrice ");
            sbSql.AppendLine("from ");
            sbSql.AppendLine("(");
            sbSql.AppendLine("	select a.[ProdNo],a.SupplierName ,total(BillCount) BillCount,total(AvgragePrice) AvgragePrice,total(Quantity) Quantity,total(Amount) Amount");
            sbSql.AppendLine("	from ");
            sbSql.AppendLine("	(");
            sbSql.AppendLine("		select a.[ProdNo],b.SupplierName,");
            // Average price is the total amount divided by the received quantity, or 0 when that
            // quantity is 0. Adding 0.0 forces real division: an amount of 300 over 4 units gives
            // 75.
            sbSql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when total(c.[ActualReceivedQuantity])= 0 then 0 else (total(a.[Amount])+0.0)/(total(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            sbSql.AppendLine("		total(c.[ActualReceivedQuantity]) Quantity,total(a.[Amount]) Amount");
            sbSql.AppendLine("		from BILL_PROD_INFO a");
            // Comparing against the day after EndDate makes the whole end day inclusive, including
            // any time of day.
            sbSql.AppendLine(string.Format("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}')" +
                                " and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	",
                                    StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sbSql.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            if (strProdNo != string.Empty)
            {
                sbSql.AppendLine(string.Format("where a.ProdNo in ({0})", strProdNo));
            }
            sbSql.AppendLine("		group by a.[ProdNo],b.SupplierName");
            sbSql.AppendLine("		union all ");
            // Returns contribute zero bills and zero price but negative quantity and amount. The
            // outer sum therefore nets them against receipts.
            sbSql.AppendLine("		select a.[ProdNo],b.SupplierName,0 BillCount,0 AvgragePrice,");
            sbSql.AppendLine("		-total(a.[Quantity]) Quantity,-total(a.[Amount]) Amount");
            sbSql.AppendLine("		from BILL_PROD_INFO a");
            sbSql.AppendLine(string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}')" +
                                " and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0",
                                    StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (strProdNo != string.Empty)
            {
                sbSql.AppendLine(string.Format("where a.ProdNo in ({0})", strProdNo));
            }
            sbSql.AppendLine("		group by a.[ProdNo],b.SupplierName");
            sbSql.AppendLine("	) a");
            // Summing AvgragePrice adds the receipt-side average to the returns' 0, so it stays
            // the receipt average.
            sbSql.AppendLine("	group by a.[ProdNo],a.SupplierName");
            sbSql.AppendLine(") a");
            sbSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sbSql.AppendLine("inner join ");
            sbSql.AppendLine("(");
            // Builds full category paths for levels 1 to 3, joined with '>', such as
            // "Parent>Child>Leaf". Products whose category is deleted or outside these levels are
            // dropped by the inner join.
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
            sbSql.AppendLine("");
            sbSql.AppendLine("");
            // If GetData returns null, _list stays empty and DataSourceFirst and ChartSourceAll
            // keep their earlier values.
            var data = GetData(sbSql.ToString());
            _list = new List<ReportDetailInfo>();
            if (data != null)
            {
                foreach (System.Data.DataRow dr in data.Rows)
                {
                    _list.Add(new ReportDetailInfo()
                    {
                        CategoryName = dr["CategoryName"].ToString(),
                        ProdNo = dr["ProdNo"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        SupplierName = dr["SupplierName"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        Quantity = this.ConvertToNullable<double?>(dr["Quantity"]),
                        Amount = Math.Round(dr["Amount"].SafelyConvertTo<decimal>(),2),
                        AvgragePrice = dr["AvgragePrice"].SafelyConvertTo<decimal>(),
                        BillCount = dr["BillCount"].SafelyConvertTo<int>(),

                    });
                }
                // Sorts by category, then product fields, then supplier, so one product's
                // suppliers stay together.
                this.DataSourceFirst = _list.OrderBy(p => p.CategoryName)
                    .ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName)
                    .ThenBy(p => p.DescItem).ThenBy(p => p.Unit)
                    .ThenBy(p => p.SupplierName);
                
                // Products with a net amount of zero or less, for example fully returned goods,
                // are left out of the chart.
                this.ChartSourceAll = _list.Where(c => c.Amount > 0) .Select(c => new CommonTuple<string, string, decimal>(c.ProdName, c.SupplierName, c.Amount)).ToList(); 
            }

        }

        #endregion 
    }
}
