/*
 * Builds the supplier payment journal report. One SQLite query combines payment records, each with
 * the invoice amounts linked to it, and received invoices, filtered by date range and optional
 * suppliers. The result rows are mapped to PaymentRecordReportInfo items and sorted into
 * DataSourceFirst. The selected bill type decides whether payments, invoices or both go into the
 * query. OnInitialize sets the defaults and runs the report at once unless a passed condition
 * exists. In that case OnActivate applies the condition first and then runs the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autofac;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.SupplierPaymentRecordJournalAccount
{
    public class SupplierPaymentRecordJournalAccountActiveReportViewModel : SupplyActiveReportViewModel, ISupplierPaymentRecordJournalAccountActiveReportViewModel,IChartReportViewModel
    {
        /// <summary>
        /// Holds the unsorted rows of the last query and stays null until InitTableData first runs;
        /// HideWindow tests it for emptiness.
        /// </summary>
        private IList<PaymentRecordReportInfo> _list;
        private Dictionary<string, double> _orderBillAmounts;
        private string _billTypeSelected;
        private List<string> _billTypes;

        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// Only an IReportRecordService argument is kept; any other object leaves
        /// ReportRecordService unchanged.
        /// </summary>
        public SupplierPaymentRecordJournalAccountActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "SupplierPaymentRecordJournalAccount";
            DisplayName = "供应商付款流水明细表";
        }


        //重载
        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name joined with the .rdlx file name; if no
                // such embedded resource exists, the getter returns null.
                var assembliesName = GetType().Assembly.GetName().Name;
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierPaymentRecordJournalAccount.rdlx", assembliesName));
            }
        }
        private void RegisterType()
        {
             Autofac.ContainerBuilder builder = new Autofac.ContainerBuilder();
             builder
             .RegisterType<SupplierPaymentRecordJournalAccountActiveReportViewModel>()
             .As<ISupplierPaymentRecordJournalAccountActiveReportViewModel>()
             .SingleInstance();
        }

    
        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            // Starts with an empty row list so the report has something to bind to before any
            // query runs.
            DataSourceFirst = new List<ReportFlowDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            NotifyOfPropertyChange(() => BillTypes);
            // BillTypeSelected must be set before a query is built, because InitTableData calls
            // Contains on it; the all option selects both payments and invoices.
            BillTypeSelected = "全部";
            // When a condition was passed in, the first report waits for OnActivate, which applies
            // the condition before querying.
            if (PassConditionInfo==null)
            {
                Report();    
            }
            
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }
        private void InitSearchCondition()
        {
            // Narrows the filter to the passed supplier and to the span from January 1 of the
            // current year through today.
            if (PassConditionInfo!=null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1,1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);

                // Clearing the condition lets later activations keep the user's filters instead of
                // resetting them and running the query again.
                PassConditionInfo = null;
                Report();   
            }
            
        }

        public override void HideWindow()
        {
            // Passes true when the last query returned no rows or no query has run yet.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        //date类型的安全转换
        private DateTime? ConvertDateTimeToNullable(object src)
        {
            try
            {
                // Any value the converter rejects becomes null instead of throwing; the caller
                // then substitutes the current date.
                var convertValue = (DateTime?) new System.ComponentModel.NullableConverter(typeof (DateTime?)).ConvertFrom(src);
                return convertValue;
            }
            catch (Exception )
            {
                return null;
            }
        }
        /// <summary>
        /// 初始化表格数据
        /// </summary>
        public override void InitTableData()
        {
                StringBuilder sb = new StringBuilder();
                var suppliers = GetSuppplierCondition();
            
                sb.AppendLine("--供应商付款流水明细表");
                sb.AppendLine("select  a.[SupplierName],a.[BillDate],a.[BillNo],a.[Amount],a.InvoiceAmount,a.[OurContacterName],a.[Remarks],a.billtype ");
                // This zero-row derived table fixes the eight column names, so each following
                // block can start with union all whichever bill types are selected; with neither
                // type selected, the query returns no rows.
                sb.AppendLine("from (select null [SupplierName],null [BillDate],null [BillNo],null [Amount],null InvoiceAmount,null [OurContacterName],null [Remarks],null  billtype LIMIT 0)a");
                if (BillTypeSelected.Contains("全部")
                    || BillTypeSelected.Contains("付款"))
                {
                    sb.AppendLine("union all");
                    sb.AppendLine("select a.[SupplierName],a.[PaymentDate] BillDate,a.[BillNo],a.[Amount],b.InvoiceAmount,a.[OurContacterName],a.[Remarks],1 billtype");
                    sb.AppendLine("from BILL_PAYMENTRECORD a  ");
                    sb.AppendLine("left join ");
                    sb.AppendLine("(");
                    // In SQLite, total() gives 0.0 for a group whose amounts are all null, while
                    // sum() gives null, so such a group yields a null InvoiceAmount rather than
                    // zero.
                    sb.AppendLine("\tselect  case when total(Amount)=0 then sum(Amount) else total(Amount) end  InvoiceAmount,[FK_BILL_NO] ");
                    sb.AppendLine("\tfrom BILL_INVOICE_INFO_OF_PAYMENTRECORD");
                    sb.AppendLine("\twhere IsDeleted=0");
                    sb.AppendLine("\tgroup by FK_BILL_NO");
                    sb.AppendLine(") b on a.[BillNo]=b.FK_BILL_NO");
                    // The upper bound is midnight after EndDate, so payments at any time on
                    // EndDate are included in this half-open range.
                    sb.AppendLine(string.Format("WHERE  PAYMENTDATE>=date('{0}') and PAYMENTDATE<date('{1}','+1 day') and isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
                    if (suppliers.IsNotNullOrEmpty())
                    {
                        // suppliers is placed directly inside the in list, so the condition string
                        // must already be a quoted, comma-separated list.
                        sb.AppendLine(string.Format("and a.SupplierName in ({0})",suppliers));
                    }
                }
                if (BillTypeSelected.Contains("全部")
                    || BillTypeSelected.Contains("发票"))
                {
                    sb.AppendLine("union all ");
                    // Invoices carry no linked invoice total, so that column is null and InvoiceNo
                    // fills the BillNo column; billtype 2 marks these rows.
                    sb.AppendLine("select  a.[SupplierName],a.[ReceiveDate] BillDate,a.[InvoiceNo],a.[Amount],null InvoiceAmount,a.[OurContacterName],a.[Remarks],2 billtype from BILL_INVOICE a");
                    sb.AppendLine(string.Format("WHERE  a.ReceiveDate>=date('{0}') and a.ReceiveDate<date('{1}','+1 day') and isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
                    if (suppliers.IsNotNullOrEmpty())
                    {
                        sb.AppendLine(string.Format("and a.SupplierName in ({0})", suppliers));
                    }
                }
                var dt = GetData(sb.ToString());
                //获取数据
                _list = new List<PaymentRecordReportInfo>();
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        _list.Add(new PaymentRecordReportInfo()
                        {
                            SupplierName = dr["SupplierName"].ToString(),
                            BillDate = (ConvertDateTimeToNullable(dr["billdate"]) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                            BillNo = dr["BillNo"].ToString(),
                            PaymentRecordAmount =ConvertToNullable<double?>(dr["Amount"]),
                            InvoiceAmount =ConvertToNullable<double?>(dr["InvoiceAmount"]),
                            OurContacterName = dr["OurContacterName"].ToString(),
                            Remarks = dr["Remarks"].ToString(),
                            BillType = dr["billtype"].ToString()=="1" ? "付款" : "发票"
                        });
                    }
                    
                    // Because BillDate is yyyy-MM-dd text, sorting it as a string is
                    // chronological; within one supplier and day, higher bill numbers come first.
                    DataSourceFirst = _list.OrderBy(x => x.SupplierName).ThenBy(x => x.BillDate).ThenByDescending(x => x.BillNo).ToList();


                }
               
            
        }

        /// <summary>
        /// 构造图表
        /// </summary>
        public override void BuildChart()
        {
            // This report produces no chart data; the chart source is reset to an empty list and
            // bindings are notified.
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            NotifyOfPropertyChange(()=>ArChartSource);

        }

        public List<string> BillTypes
        {
            get
            {
                // The list is built on first access and then reused; its first entry is the
                // default that OnInitialize selects.
                if (_billTypes==null)
                {
                    _billTypes=new List<string>() { "全部", "付款", "发票" };
                }
                return _billTypes;
            }
        }
        public string BillTypeSelected
        {
            get { return _billTypeSelected; }
            set
            {
                _billTypeSelected = value;
                NotifyOfPropertyChange(() => BillTypeSelected);
            }
        }
    }
}
