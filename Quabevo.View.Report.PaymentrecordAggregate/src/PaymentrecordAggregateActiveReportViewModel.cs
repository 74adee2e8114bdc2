/*
 * Builds a per-supplier summary of payments, invoices and the purchase-order amounts linked to
 * them, then feeds it to a report, a chart and a text summary. InitTableData composes one SQLite
 * query from the date range and supplier filter, runs it through GetData, and maps the rows into
 * `_list`. HideWindow, BuildChart and InitParseText all read `_list`, so they rely on
 * InitTableData having run first. When a supplier is passed in through PassConditionInfo,
 * OnInitialize skips its default run, and OnActivate narrows the query to that supplier and the
 * current year to date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Report.PaymentrecordAggregate
{
    public class PaymentrecordAggregateActiveReportViewModel : SupplyActiveReportViewModel, IPaymentrecordAggregateReportViewModel
    {
        /// <summary>
        /// Unsorted rows from the latest InitTableData run; null until the first run, and replaced
        /// on every later run.
        /// </summary>
        private IList<PaymentrecordReportAggregateInfo> _list;

        /// <summary>
        /// Only an argument that implements IReportRecordService is used; any other value leaves
        /// ReportRecordService unchanged.
        /// </summary>
        public PaymentrecordAggregateActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "PaymentrecordAggregate";
            DisplayName = "付款及发票汇总表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is built from the assembly name, e.g. "X" gives
                // "X.ActiveReportSupplierPaymentRecordAggregateReport.rdlx".
                // GetManifestResourceStream returns null when no such resource is embedded.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierPaymentRecordAggregateReport.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Gives the bound report an empty source before any query has run.
            DataSourceFirst = new List<PaymentrecordReportAggregateInfo>();

            NotifyOfPropertyChange(() => DataSourceFirst);

            // With a pending jump condition the default report is skipped; InitSearchCondition in
            // OnActivate runs it with the narrowed conditions instead.
            if (PassConditionInfo == null)
            {
                Report(true);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Runs on every activation but acts only while PassConditionInfo is set.
            InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when the last query produced no rows, or when none has run yet.
            HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                //客户转跳
                SelectedSuppliers.Clear();
                // If PassConditionInfo is not a SupplierInfo, `as` yields null and null is what
                // gets added.
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);

                DateTime now = DateTime.Now;
                // The range runs from January 1 of the current year through today.
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);

                // Cleared before reporting so that a later activation does not reapply the jump.
                PassConditionInfo = null;
                Report(true);
            }
        }

        public override void InitTableData()
        {
            //查条件
            StringBuilder sb = new StringBuilder();
            string suppliers = GetSuppplierCondition();

            // The outer query totals four UNION ALL branches per supplier. Each branch fills only
            // its own columns and writes 0 in the rest, so grouping by SupplierName merges them
            // into one row. The differences are order amount minus paid, and invoiced-order amount
            // minus invoiced, rounded to 6 places.
            sb.AppendLine("--付款及发票汇总表");
            sb.AppendLine("select a.[SupplierName],");
            sb.AppendLine("total(a.BillCount) BillCount,");
            sb.AppendLine("total(a.PayAmount) PayedAmount,");
            sb.AppendLine("total(a.OrderAmount) Amount,");
            sb.AppendLine("round(total(a.OrderAmount)-total(a.PayAmount),6) DifferenceAmount ,");
            sb.AppendLine("total(a.InvoiceBillCount) InvoiceBillCount,");
            sb.AppendLine("total(a.InvoiceAmount) InvoiceAmount,");
            sb.AppendLine("total(a.InvoiceOrderAmount) InvoiceOrderAmount,");
            sb.AppendLine("round(total(a.InvoiceOrderAmount)-total(a.InvoiceAmount),6) InvoiceDifferenceAmount ");
            sb.AppendLine("from ");
            sb.AppendLine("(");
            #region PURCHASEORDER BILL_PURCHASE_ORDER
            // Purchase-order branch. For each order BillNo, the innermost query finds the latest
            // UpdatedTime among its in-range, non-deleted payments. The middle query keeps only
            // the payment with that time. The amount is then taken from the matching link row.
            // Example: order PO1 paid by P1 and then by a later-updated P2 counts only the Amount
            // on its P2 link row.
            sb.AppendLine("	select ");
            sb.AppendLine("	a.[SupplierName],");
            sb.AppendLine("	0 BillCount,");
            sb.AppendLine("	0 PayAmount,");
            sb.AppendLine("	total(b.[Amount]) OrderAmount,");
            sb.AppendLine("	0 InvoiceAmount,");
            sb.AppendLine("	0 InvoiceOrderAmount,");
            sb.AppendLine("	0 InvoiceBillCount  ");
            sb.AppendLine("	from BILL_PURCHASE_ORDER a");
            sb.AppendLine("	inner join ");
            sb.AppendLine("	(");
            sb.AppendLine("		select distinct a.[BillNo],a.[Amount] from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a");
            sb.AppendLine("		inner join ");
            sb.AppendLine("		(");
            sb.AppendLine("			select b.[BillNo],a.[BillNo] FK_BILL_NO from BILL_PAYMENTRECORD a");
            sb.AppendLine("			inner join ");
            sb.AppendLine("			(");
            sb.AppendLine("				select  a.[BillNo],max(b.UpdatedTime) lastUpdate ");
            sb.AppendLine("				from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a");
            sb.AppendLine("				inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo");
            // The upper bound is the day after EndDate, exclusive, so timestamps anywhere on the
            // end day are included; an end date of the 31st gives a bound of the 1st of the next
            // month.
            sb.AppendLine(string.Format("				where b.PAYMENTDATE>=date('{0}') and b.PAYMENTDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppliers.IsNotNullOrEmpty())
            {
                // An empty supplier condition adds no filter, so every supplier is included.
                sb.AppendLine(string.Format("	and b.[SupplierName] in ({0}) ", suppliers));
            }
            sb.AppendLine("				group by  a.[BillNo]");
            sb.AppendLine("			) b on a.UpdatedTime=b.lastUpdate");
            sb.AppendLine("		) b on a.BillNo=b.BillNo and a.FK_BILL_NO=b.FK_BILL_NO");
            sb.AppendLine("	) b  on a.[BillNo]=b.[BillNo]	");
            sb.AppendLine("	group by a.[SupplierName]");
            sb.AppendLine("	union all ");
            // Payment branch: counts distinct payment bills and totals their amounts per supplier.
            sb.AppendLine("	select ");
            sb.AppendLine("	a.[SupplierName],");
            sb.AppendLine("	count(distinct BillNo) BillCount,");
            sb.AppendLine("	total(a.[Amount]) PayAmount,");
            sb.AppendLine("	0 OrderAmount,");
            sb.AppendLine("	0 InvoiceAmount,");
            sb.AppendLine("	0 InvoiceOrderAmount,");
            sb.AppendLine("	0 InvoiceBillCount");
            sb.AppendLine("	from BILL_PAYMENTRECORD a  ");
            sb.AppendLine(string.Format("	WHERE  PAYMENTDATE>=date('{0}') and PAYMENTDATE<date('{1}','+1 day') and isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppliers.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("	and a.[SupplierName] in ({0}) ", suppliers));
            }
            sb.AppendLine("	group by a.[SupplierName]");
            #endregion
            sb.AppendLine("	union all ");
            // Invoice-order branch, built like the purchase-order branch but using invoice links,
            // DiffrenceAmount and ReceiveDate.
            sb.AppendLine("select ");
            sb.AppendLine("	a.[SupplierName],");
            sb.AppendLine("	0 BillCount,");
            sb.AppendLine("	0 PayAmount,");
            sb.AppendLine("	0 OrderAmount,");
            sb.AppendLine("	0 InvoiceAmount,");
            sb.AppendLine("	total(b.DiffrenceAmount) InvoiceOrderAmount,");
            sb.AppendLine("	0 InvoiceBillCount  ");
            sb.AppendLine("	from BILL_PURCHASE_ORDER a");
            sb.AppendLine("	inner join ");
            sb.AppendLine("	(");
            sb.AppendLine("		select distinct a.[BillNo],a.[DiffrenceAmount] from  (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a");
            sb.AppendLine("		inner join ");
            sb.AppendLine("		(");
            sb.AppendLine("			select b.[BillNo],a.[BillNo] FK_BILL_NO from BILL_INVOICE a");
            sb.AppendLine("			inner join ");
            sb.AppendLine("			(");
            sb.AppendLine("				select  a.[BillNo],max(b.UpdatedTime) lastUpdate ");
            sb.AppendLine("				from  (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a");
            sb.AppendLine("				inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo");
            sb.AppendLine(string.Format("				where b.ReceiveDate>=date('{0}') and b.ReceiveDate<date('{1}','+1 day') and b.isDeleted=0			", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppliers.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("	and b.[SupplierName] in ({0}) ", suppliers));
            }
            sb.AppendLine("				group by  a.[BillNo]");
            sb.AppendLine("			) b on a.UpdatedTime=b.lastUpdate");
            sb.AppendLine("		) b on a.BillNo=b.BillNo and a.FK_BILL_NO=b.FK_BILL_NO");
            sb.AppendLine("	) b  on a.[BillNo]=b.[BillNo]	");
            sb.AppendLine("	group by a.[SupplierName] ");
            sb.AppendLine("	union all");
            // Invoice branch: totals the amounts of in-range, non-deleted invoices.
            sb.AppendLine("	select a.SupplierName,");
            sb.AppendLine("	0 BillCount,");
            sb.AppendLine("	0 PayAmount,");
            sb.AppendLine("	0 OrderAmount,");
            sb.AppendLine("	total(a.Amount) InvoiceAmount,");
            sb.AppendLine("	0 InvoiceOrderAmount,	");
            sb.AppendLine("	count(DISTINCT a.BillNo) InvoiceBillCount");
            sb.AppendLine("	from BILL_INVOICE a	");
            sb.AppendLine(string.Format("	where ReceiveDate>=date('{0}') and ReceiveDate<date('{1}','+1 day') and a.IsDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppliers.IsNotNullOrEmpty())
            {
                sb.AppendLine(string.Format("	and a.[SupplierName] in ({0}) ", suppliers));
            }
            // Rows here are grouped per invoice BillNo, each carrying its SupplierName. Each count
            // is therefore 1, and the outer total turns these into the number of invoices per
            // supplier.
            sb.AppendLine("				group by  a.[BillNo]");

            sb.AppendLine(") a");
            sb.AppendLine("group by a.[SupplierName]");

            // If GetData returns null, `_list` stays empty and DataSourceFirst keeps its previous
            // value.
            DataTable dataTable = GetData(sb.ToString());

            _list = new List<PaymentrecordReportAggregateInfo>();

            if (dataTable != null)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Payment figures round to 2 places away from zero, while invoice figures use
                    // Math.Round's default round-to-even. For example, 0.125 becomes 0.13 in the
                    // first case and 0.12 in the second.
                    _list.Add(new PaymentrecordReportAggregateInfo()
                        {
                            SupplierName = dataRow["SupplierName"].ToString(),
                            Amount = ConvertToNullable<double?>((dataRow["Amount"] == null ? 0 : Math.Round(dataRow["Amount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero))),
                            PaymentrecordCount = dataRow["BillCount"].SafelyConvertTo<int>(),
                            PayedAmount = Math.Round(dataRow["PayedAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                            DifferenceAmount = ConvertToNullable<double?>((dataRow["DifferenceAmount"] == null ? 0 : Math.Round(dataRow["DifferenceAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero))),
                            InvoiceBillCount = dataRow["InvoiceBillCount"].SafelyConvertTo<int>(),
                            InvoiceAmount = Math.Round(dataRow["InvoiceAmount"].SafelyConvertTo<double>(), 2),
                            InvoiceOrderAmount = Math.Round(dataRow["InvoiceOrderAmount"].SafelyConvertTo<double>(), 2),
                            InvoiceDifferenceAmount = Math.Round(dataRow["InvoiceDifferenceAmount"].SafelyConvertTo<double>(), 2)
                        });
                }

                // The display source is a sorted copy; `_list` keeps the query order.
                DataSourceFirst = _list.OrderBy(x => x.SupplierName).ToList();
            }
        }

        /// <summary>
        /// Chart slices hold each supplier's share of the total paid amount, counting only
        /// suppliers with positive payments, largest first. Example: payments of 50, 30 and 20 give
        /// slices of 0.5, 0.3 and 0.2.
        /// </summary>
        public override void BuildChart()
        {
            //数据源
            var supplierInfos = _list.Where(c => c.PayedAmount > 0).OrderByDescending(c => c.PayedAmount).Select(c => new KeyValuePair<string, decimal>(c.SupplierName, Convert.ToDecimal(c.PayedAmount))).ToList();

            // The total is taken before trimming, so shares still add up to the whole including
            // the merged remainder.
            decimal totalAmount = supplierInfos.Sum(x => x.Value);
            // Beyond ten suppliers, the rest are merged into one "其他" (other) slice. With 12
            // suppliers, the 11th and 12th become a single slice worth their combined amount.
            if (supplierInfos.Count > 10)
            {
                decimal topTenSum = supplierInfos.Take(10).Sum(x => x.Value);
                supplierInfos.RemoveRange(10, supplierInfos.Count - 10);

                supplierInfos.Add(new KeyValuePair<string, decimal>("其他", totalAmount - topTenSum));
            }

            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var poi in supplierInfos)
            {
                ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                {
                    Amount = totalAmount == 0 ? 0 : poi.Value / totalAmount,
                    ProdName = string.Empty,
                    SupplierName = poi.Key,
                });
            }
        }

        public override void InitParseText()
        {
            // Note naming the data sources, appended to both forms of the summary text.
            string strMemo = "\r\n    数据来源：付款记录、发票记录";

            // With no suppliers selected, the text reports the count of all suppliers from
            // GetSuppplierInfos.
            int supplierCount = SelectedSuppliers.Count <= 0 ? GetSuppplierInfos().Count : SelectedSuppliers.Count;
            string supplierCondition = string.Format("自{0}-{1}，您选择的{2}个供应商", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), supplierCount);

            if (_list.Count > 0)
            {
                // Totals add up the values already rounded to 2 places. Sum over double? skips any
                // null differences.
                double totalAmount = _list.Sum(x => x.PayedAmount);
                double? totalDiffrence = _list.Sum(x => x.DifferenceAmount);
                double totalInvoiceAmount = _list.Sum(x => x.InvoiceAmount);
                double totalInvoiceDiffrence = _list.Sum(x => x.InvoiceDifferenceAmount);

                ChartText = string.Format("    {0}，累计付款{1}元，待付款{2}元，累计到票{3}元，未到票{4}元。{5}",
                supplierCondition, totalAmount, totalDiffrence, totalInvoiceAmount, totalInvoiceDiffrence, strMemo);
            }
            else
            {
                // Used when the query returned no rows for the chosen range and suppliers.
                ChartText = string.Format("    {0}均无付款和发票记录。{1}", supplierCondition, strMemo);
            }
        }
    }
}
