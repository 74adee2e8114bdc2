/*
 * Builds a per-supplier payment summary for a date range with one SQLite query and exposes it as
 * the report's data source. It also turns that summary into pie-chart shares and a one-line text
 * summary. InitTableData fills the shared list that HideWindow, BuildChart and InitParseText read,
 * so it must run before them. Activation initialises the search conditions that supply the dates
 * and the supplier filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;
using Autofac;
using Caliburn.Micro;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Core.Infrastructure.Extensions;
using PaymentrecordReportAggregateInfo = Quabevo.Data.Entity.PaymentrecordReportAggregateInfo;

namespace Quabevo.Module.Report.PaymentrecordAggregate
{
    public class PaymentrecordAggregateActiveReportViewModel : SupplyActiveReportViewModel, IPaymentrecordAggregateReportViewModel
    {
        /// <summary>
        /// Holds the rows of the last query run; it stays null until InitTableData runs.
        /// </summary>
        private IList<PaymentrecordReportAggregateInfo> _list;

        public PaymentrecordAggregateActiveReportViewModel(object objects)
        {
            // Any argument that is not an IReportRepository leaves _repository as it was.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            this.ReportName = "PaymentrecordAggregate";
            this.DisplayName = "供应商付款汇总表";
        }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus the fixed file name.
                // GetManifestResourceStream returns null if no embedded resource has that name.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierPaymentRecordAggregateReport.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<PaymentrecordAggregateActiveReportViewModel>().As<IPaymentrecordAggregateReportViewModel>().SingleInstance();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            this.InitSearchCondition();

        }

        public override void HideWindow()
        {
            // Passes true when no query has run yet or the last query found no suppliers.
            this.HideReportViewByThreeState(this._list == null || !this._list.ToList().Any());
           
        }

        public override void InitTableData()
        {
            StringBuilder builder = new StringBuilder();
            var supplierCondition = this.GetSuppplierCondition();
            builder.AppendLine("--供应商付款汇总表");
            // The outer query sums the two union branches per supplier. Each branch fills only its
            // own columns with zeros in the rest. Example: rows (S,0,0,500) and (S,2,300,0) give
            // BillCount 2, PayedAmount 300, Amount 500, DifferenceAmount 200. total() yields 0.0
            // instead of NULL on an empty group.
            builder.AppendLine("select a.[SupplierName],cast(total(a.BillCount) as float) BillCount,cast(total(a.PayAmount) as float) PayedAmount,cast(total(a.OrderAmount) as float) Amount,cast((total(a.OrderAmount)-total(a.PayAmount)) as float) DifferenceAmount  ");
            builder.AppendLine("from ");
            builder.AppendLine("(");
            // The order branch counts each bill's Amount once per BillNo/Amount pair. It uses the
            // record-info rows tied to the payment whose UpdatedTime equals the latest update
            // among that bill's in-range payments.
            builder.AppendLine("\tselect a.[SupplierName],0 BillCount,0 PayAmount,total(b.[Amount]) OrderAmount  from BILL_PURCHASE_ORDER a");
            builder.AppendLine("\tinner join ");
            builder.AppendLine("\t(");
            builder.AppendLine("\t\tselect distinct a.[BillNo],a.[Amount] from BILL_RECORD_INFO_OF_PAYMENTRECORD a");
            builder.AppendLine("\t\tinner join ");
            builder.AppendLine("\t\t(");
            builder.AppendLine("\t\t\tselect b.[BillNo],a.[BillNo] FK_BILL_NO from BILL_PAYMENTRECORD a");
            builder.AppendLine("\t\t\tinner join ");
            builder.AppendLine("\t\t\t(");
            builder.AppendLine("\t\t\t\tselect  a.[BillNo],max(b.UpdatedTime) lastUpdate ");
            builder.AppendLine("\t\t\t\tfrom BILL_RECORD_INFO_OF_PAYMENTRECORD a");
            builder.AppendLine("\t\t\t\tinner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo");
            // The end bound is the day after EndDate and is exclusive, so payments made anywhere
            // on EndDate are included.
            builder.AppendLine("where b.PAYMENTDATE>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and b.PAYMENTDATE<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0");
            builder.AppendLine("\t\t\t\tgroup by  a.[BillNo]");
            builder.AppendLine("\t\t\t) b on a.UpdatedTime=b.lastUpdate");
            builder.AppendLine("\t\t) b on a.BillNo=b.BillNo and a.FK_BILL_NO=b.FK_BILL_NO");
            builder.AppendLine("\t) b  on a.[BillNo]=b.[BillNo]");
            // An empty condition means no supplier filter. In this branch the filter is appended
            // to the join's ON clause, while the payment branch uses it in WHERE.
            if (supplierCondition != string.Empty)
            {
                builder.AppendLine("\tand a.[SupplierName] in (" + supplierCondition + ") ");
            }
            builder.AppendLine("\tgroup by a.[SupplierName]");
            builder.AppendLine("\tunion all ");
            // The payment branch counts distinct payment bills and sums paid amounts per supplier
            // over the same date range, skipping deleted rows.
            builder.AppendLine("\tselect a.[SupplierName],count(distinct BillNo) BillCount,total(a.[Amount]) PayAmount,0 OrderAmount");
            builder.AppendLine("\tfrom BILL_PAYMENTRECORD a  ");
            builder.AppendLine("\tWHERE  PAYMENTDATE>=date('" + this.StartDate.ToString("yyyy-MM-dd") + "') and PAYMENTDATE<date('" + this.EndDate.ToString("yyyy-MM-dd") + "','+1 day') and isDeleted=0");
            if (supplierCondition != string.Empty)
            {
                builder.AppendLine("\tand a.[SupplierName] in (" + supplierCondition + ") ");
            }
            builder.AppendLine("\tgroup by a.[SupplierName]");
            builder.AppendLine(") a");
            builder.AppendLine("group by a.[SupplierName]");
            var dt = GetData(builder.ToString());
            this._list = new List<PaymentrecordReportAggregateInfo>();
            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Amount and DifferenceAmount are nullable, while the count and the paid
                    // amount are converted to plain values.
                    var view = new PaymentrecordReportAggregateInfo()
                                  {

                                      Amount = ConvertToNullable<double?>(row["Amount"]),
                                      SupplierName = row["SupplierName"].ToString(),
                                      PaymentrecordCount = row["BillCount"].SafelyConvertTo<int>(),
                                      PayedAmount = row["PayedAmount"].SafelyConvertTo<double>(),
                                      DifferenceAmount = ConvertToNullable<double?>(row["DifferenceAmount"]),

                                  };

                    _list.Add(view);
                }
                // The report rows are sorted by supplier name.
                this.DataSourceFirst = this._list.ToList().OrderBy(x => x.SupplierName).ToList();
            }

        }

        public override void BuildChart()
        {
            // Only suppliers with a positive paid amount are charted, largest first.
            var datas = this._list
                .Where(c => c.PayedAmount > 0)
                .OrderByDescending(c => c.PayedAmount)
                .Select(c => new KeyValuePair<string, decimal>(c.SupplierName, Convert.ToDecimal(c.PayedAmount))).ToList();
            var total = datas.Sum(x => x.Value);
            decimal otherV;
            // Past ten suppliers, the remainder is folded into one "其他" slice. Example: with
            // twelve suppliers totalling 100, where the top ten make 90, the chart gets those ten
            // slices plus "其他" = 10.
            if (datas.Count > 10)
            {
                otherV = datas.Take(10).Sum(x => x.Value);
                datas.RemoveRange(10, datas.Count - 10);
                datas.Add(new KeyValuePair<string, decimal>("其他", total - otherV));
            }
            this.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var item in datas)
            {
                this.ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                {
                    Amount = total == 0 ? 0 : item.Value / total,
                    ProdName = String.Empty,
                    SupplierName = item.Key,

                });
            }
        }

        public override void InitParseText()
        {
            var sss = "\r\n    数据来源：付款记录";
            // With no supplier selected, the count shown is the number of all known suppliers.
            var count = this.SelectedSuppliers.Count <= 0 ? this.GetSuppplierInfos().Count : this.SelectedSuppliers.Count;
            var prefix = $"自{StartDate.ToString("yyyy年MM月dd日")}-{EndDate.ToString("yyyy年MM月dd日")}，您选择的{count}个供应商";
            if (_list.Count > 0)
            {
                var payAmount = this._list.Sum(x => x.PayedAmount);
                // Sum over nullable doubles skips null differences.
                var unpayAmount = this._list.Sum(x => x.DifferenceAmount);
                this.ChartText = $"    {prefix}累计付款{payAmount}元，待付款{unpayAmount}元。{sss}";
            }
            else
            {
                // An empty result still states the date range and supplier count.
                this.ChartText = $"    {prefix}无付款记录。{sss}";
            }
        }

    }
}
