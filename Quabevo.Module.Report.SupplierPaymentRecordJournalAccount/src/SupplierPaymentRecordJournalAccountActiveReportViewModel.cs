/*
 * Builds a supplier payment report for a date range and, optionally, a set of suppliers.
 * InitTableData runs one SQL query over the payment records, joined with their per-bill invoice
 * and purchase totals. It turns the rows into a list sorted by supplier and date. InitParseText
 * then uses that shared list to write a summary sentence of total paid and still to pay.
 * HideWindow also reads the list to decide whether the report view shows. InitTableData must run
 * first, because the other two methods read the list it fills.
 */
using System;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Modules;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.Repositories;
using Quabevo.Module.Report.ViewModels;
using Autofac;
using Caliburn.Micro;
using System.Collections.Generic;
using Quabevo.Module.Interface.Report.ViewModels;
using System.Data;
using System.IO;
using System.Text;
using Quabevo.Domain.Modules.ReportInfo;

namespace Quabevo.Module.Report.SupplierPaymentRecordJournalAccount
{
    /// <summary>
    /// 供应商付款流水明细表
    /// </summary>
    public class SupplierPaymentRecordJournalAccountActiveReportViewModel : SupplyActiveReportViewModel,
                                                                            ISupplierPaymentRecordJournalAccountActiveReportViewModel,
                                                                            IChartReportViewModel
    {
        /// <summary>
        /// Rows of the last query; HideWindow and InitParseText both read it.
        /// </summary>
        private IList<PaymentRecordReportInfo> _list;
        private Dictionary<String, Double> _orderBillAmounts;//SupplierName,累计采购订单金额
        /// <summary>
        /// Keeps the repository only when the argument is an IReportRepository; for any other
        /// object, _repository is left untouched.
        /// </summary>
        public SupplierPaymentRecordJournalAccountActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                this._repository = objects as IReportRepository;
            }
            this.ReportName = "SupplierPaymentRecordJournalAccount";
            this.DisplayName = "供应商付款流水明细表";
        }

        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// The embedded report layout is looked up by the name "&lt;assembly
        /// name&gt;.ActiveReportSupplierPaymentRecordJournalAccount.rdlx", so the resource must sit
        /// at the assembly's root namespace, or the stream comes back null.
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                return this.GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.{1}", this.GetType().Assembly.GetName().Name,
                                  "ActiveReportSupplierPaymentRecordJournalAccount.rdlx"));
            }
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierPaymentRecordJournalAccountActiveReportViewModel>().As<ISupplierPaymentRecordJournalAccountActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// Search conditions are set up after the base activation, on each activation.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            this.InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when there are no rows and null otherwise.
            HideReportViewByThreeState(_list == null || !_list.Any() ? true : (bool?)null);
        }

        public override void InitTableData()
        {
            StringBuilder sb = new StringBuilder();
            #region sql
            String suppliers = this.GetSuppplierCondition();
            sb.AppendLine("--供应商付款流水明细表");
            // Amounts are cast to float so each row's values can be read into the Double? fields
            // below.
            sb.AppendLine(@"select a.[SupplierName],a.[PaymentDate],a.[BillNo],cast(a.[Amount] as float) Amount,cast(ifnull(b.InvoiceAmount,0) as float) InvoiceAmount,a.[OurContacterName],cast(ifnull(c.Amount,0) as float) OrderAmount,a.[Remarks]");
            sb.AppendLine("from BILL_PAYMENTRECORD a  ");
            sb.AppendLine("left join ");
            sb.AppendLine("(");
            // Invoice amounts are summed per bill, giving at most one joined row per payment
            // record so payments are not counted twice.
            sb.AppendLine("	select ifnull(sum(Amount),0) InvoiceAmount,[FK_BILL_NO] ");
            sb.AppendLine("	from BILL_INVOICE_INFO_OF_PAYMENTRECORD");
            sb.AppendLine("	group by FK_BILL_NO");
            sb.AppendLine(") b on a.[BillNo]=b.FK_BILL_NO");
            sb.AppendLine("Left join ");
            sb.AppendLine("	(");
            // Purchase amounts from the payment's record lines are summed per bill number for the
            // OrderAmount column.
            sb.AppendLine("		select distinct a.[BillNo],sum(a.[Amount]) Amount ");
            sb.AppendLine("		from BILL_RECORD_INFO_OF_PAYMENTRECORD a");
            sb.AppendLine("		group by  a.[BillNo]");
            sb.AppendLine("	) c  on a.[BillNo]=c.[BillNo]");
            // The end bound is the day after EndDate, exclusive, so payments at any time on
            // EndDate are still included.
            sb.AppendLine(string.Format("WHERE  PAYMENTDATE>=date('{0}') and PAYMENTDATE<date('{1}','+1 day') and isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
             // An empty supplier condition means no supplier filter, so every supplier is
             // reported.
             if (suppliers != string.Empty)
            {
                sb.AppendLine(string.Format("and a.SupplierName in ({0})",suppliers));
            }
            #endregion
            DataTable dt = this.GetData(sb.ToString());

            // The list is replaced even when the query returns no table, so HideWindow then sees
            // an empty list.
            this._list = new List<PaymentRecordReportInfo>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    this._list.Add(new PaymentRecordReportInfo()
                    {
                        SupplierName = row["SupplierName"].ToString(),//供应商名称
                        BillDate = Convert.ToDateTime(row["PaymentDate"].ToString()).ToString("yyyy-MM-dd"),//付款日期
                        BillNo = row["BillNo"].ToString(),//单据编号
                        PaymentRecordAmount = this.ConvertToNullable<Double?>(row["Amount"]),//金额
                        InvoiceAmount = this.ConvertToNullable<Double?>(row["InvoiceAmount"]),//开票金额
                        OurContacterName = row["OurContacterName"].ToString(),//经手人
                        Remarks=row["Remarks"].ToString(),//备注
                        OrderAmount = this.ConvertToNullable<Double?>(row["OrderAmount"]),//对应采购金额
                    });
                }
                // BillDate is a yyyy-MM-dd string, so ordering it as text also orders it by date
                // within each supplier.
                this.DataSourceFirst = this._list.OrderBy(x => x.SupplierName).ThenBy(x => x.BillDate).ToList();//付款日期
            }
        }

        public override void InitParseText()
        {
            String tips = string.Format(@"
    数据来源:付款记录");

            if (this._list.Count > 0)
            {
                // Sum over Double? skips null amounts and gives 0 for no rows.
                Double? sumPaymentRecordAmount = this._list.Sum(x => x.PaymentRecordAmount);//累计付款
                Double? sumOrderAmount = this._list.Sum(p => p.OrderAmount);//累计采购订单金额合计
                // Still to pay is purchase total minus paid, e.g. orders of 1000 with 600 paid
                // gives 400.
                Double? unPaymentAmount = sumOrderAmount - sumPaymentRecordAmount;//待付款=采购订单金额-累计付款
                ChartText = string.Format(@"    自{0}-{1}，您选择的{2}个供应商，累计付款{3}元，待付款{4}元。{5}"
                       , this.StartDate.ToString("yyyy年MM月dd日")
                       , this.EndDate.ToString("yyyy年MM月dd日")
                       , this.SelectedSuppliers.Count > 0 ? this.SelectedSuppliers.Count : this.GetSuppplierInfos().Count
                       , sumPaymentRecordAmount
                       , unPaymentAmount
                       , tips);
            }
            else
            {
                ChartText = string.Format(@"    自{0}-{1}，您选择的{2}个供应商无付款记录。{3}"
                       , this.StartDate.ToString("yyyy年MM月dd日")
                       , this.EndDate.ToString("yyyy年MM月dd日")
                       , this.SelectedSuppliers.Count > 0 ? this.SelectedSuppliers.Count : this.GetSuppplierInfos().Count
                       , tips);
            }
        }
    }
}
