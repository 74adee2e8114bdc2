/*
 * Runs the purchase-order trace report. Activation with a passed-in condition sets the date range
 * and starts a query. InitTableData requests the trace rows, sums seven amount columns, publishes
 * the rows as the report data source and packs the rows and totals into a tuple. ExportToXls later
 * passes that tuple to PrintDataFill through PrintBuilder. Visibility settings and a
 * LocateDataSource handler supply the supplier custom-prop names, and HideWindow hides the report
 * while there are no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using GrapeCity.ActiveReports;
namespace Quabevo.View.Report.PurchaseOrderTraceBasic_jpn
{
    public class PurchaseOrderTraceBasicActiveReportViewModel : PurchaseActiveReportViewModel,
        IPurchaseOrderTraceBasicActiveReportViewModel
    {
        #region 私有字段

        /// <summary>
        /// Holds the latest query result; HideWindow checks it to decide whether the report is
        /// shown.
        /// </summary>
        private IList<PurchaseOrderTraceInfo> _list;
        /// <summary>
        /// Is rebuilt after each query and read only by ExportToXls, which passes it to
        /// PrintDataFill.
        /// </summary>
        private CommonTuple<string, IList<PurchaseOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;
        #endregion

        #region 属性

        public override string DataSources
        {
            get
            {
                // The returned text is looked up by language key, so it follows the current
                // language.
                return GetLanguageValue("PurchaseOrderAndPaymentAndDeliveredInvoiceAndEnterBill");
            }
        }
        #endregion

        public PurchaseOrderTraceBasicActiveReportViewModel(object objects)
        {
            ReportName = "PurchaseOrderTraceBasic";
        }


        public override System.IO.Stream ReportStream
        {
            get
            {
                // Looks for an embedded resource named after the assembly of the runtime type,
                // followed by ".ActiveReportPurchaseOrderTraceBasic.rdlx";
                // GetManifestResourceStream returns null when no such resource exists.
                return GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.ActiveReportPurchaseOrderTraceBasic.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        #region 初始化
        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            DataSourceFirst = new List<ReportSummaryInfo>();
            // Starting from an empty tuple with an empty list means an export before any query
            // produces an empty detail table and a summary row whose label is null and whose
            // totals are all zero.
            _currentInfo=new CommonTuple<string, IList<PurchaseOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal>();
            _currentInfo.Second = new List<PurchaseOrderTraceInfo>();
            // The list replaces the summary list assigned above, so the report starts bound to an
            // empty trace list.
            DataSourceFirst = _list = new List<PurchaseOrderTraceInfo>();
            
            // Projects are set up before the report itself.
            InitProjects();
            InitReport();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
            // Runs only when a condition was passed in. Clearing it afterwards keeps later
            // activations from resetting the user's dates and querying again.
            if(PassConditionInfo != null)
            {
                var currentDate = DateTime.Now;
                // The range runs from January 1 of the current year to today with the time
                // removed; a day in mid-March gives January 1 through that mid-March date.
                StartDate = new DateTime(currentDate.Year, 1, 1);
                EndDate = currentDate.Date;

                // The notifications let bound date controls show the new range before the query
                // runs.
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);

                PassConditionInfo = null;
                Report();
            }
        }
        #endregion

        /// <summary>
        /// The names of the invoice and payment parameters cross over: InitTableData passes its
        /// payment totals into the parameters named for invoices and its invoice totals into those
        /// named for payments. The constructor below crosses them back, so Sixth and Seventh
        /// receive the totals named for invoices and Eighth and Ninth the totals named for
        /// payments.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseOrderTraceInfo> infos, decimal summaryOrderAmount, decimal summaryEnterWareAmount, decimal summaryEnterWareAmountRemain, decimal summaryInvoiceAmount, decimal summaryInvoiceAmountRemain, decimal summaryPaymentAmount, decimal summaryPaymentAmountRemain)
        {
            _currentInfo = new CommonTuple<string, IList<PurchaseOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal>(summaryDate, infos, summaryOrderAmount, summaryEnterWareAmount, summaryEnterWareAmountRemain, summaryPaymentAmount,
                summaryPaymentAmountRemain, summaryInvoiceAmount, summaryInvoiceAmountRemain);
        }

        #region 导出Xls
        public override void ExportToXls()
        {
            var module = ModuleType.Report_PurchaseOrderTraceBasic;
            PrintDataHelper.CheckSystemFile(module);
            // The template is found by comparing its Module string with the enum name; if no
            // template matches, the export ends without output or message.
            var printTemplate = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == module.ToString());
            if(printTemplate == null)
            {
                return;
            }
            // Passes the tuple from the last query, or the empty one from OnInitialize, so the
            // export reflects the rows currently loaded.
            var printBuilder=new PrintBuilder(printTemplate,SelfView, new CustomOutput.PrintDataFill(module, _currentInfo, MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            // The file name is a fixed prefix plus a timestamp down to the second, so two exports
            // within the same second share a name.
            printBuilder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
            
        }
        #endregion



        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            // Indexes 0 to 4 are read below, so there must be at least five supplier custom-prop
            // entries, otherwise indexing throws ArgumentOutOfRangeException.
            var listCustomProp = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => (info.ModuleType == CustomPropType.SupplierCustomPropInfo)).ToList();
            // A supplier custom-prop column gets a visibility entry only when its property name is
            // set, and unnamed slots are left out.
            if (!listCustomProp[0].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(listCustomProp[0].PropName, "SupplierPropValue1", false));
            if (!listCustomProp[1].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(listCustomProp[1].PropName, "SupplierPropValue2", false));
            if (!listCustomProp[2].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(listCustomProp[2].PropName, "SupplierPropValue3", false));
            if (!listCustomProp[3].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(listCustomProp[3].PropName, "SupplierPropValue4", false));
            if (!listCustomProp[4].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(listCustomProp[4].PropName, "SupplierPropValue5", false));
            // Each status and amount column uses its language value both as display name and as
            // key, and the Project entry at the end is the only one of these given false.
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("EnterBillStatus"), GetLanguageValue("EnterBillStatus"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("HaveEnterBillAmount"), GetLanguageValue("HaveEnterBillAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("NoEnterBillAmount"), GetLanguageValue("NoEnterBillAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("PaymentStatus"), GetLanguageValue("PaymentStatus"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("HavePaymentAmount"), GetLanguageValue("HavePaymentAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("NoPaymentAmount"), GetLanguageValue("NoPaymentAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("ReceiveInvoiceStatus"), GetLanguageValue("ReceiveInvoiceStatus"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("HaveReceivedInvoiceAmount"), GetLanguageValue("HaveReceivedInvoiceAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("NoReceiveInvoiceAmount"), GetLanguageValue("NoReceiveInvoiceAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("Project"), GetLanguageValue("Project"), false));
        }
        protected override void GenerateReportContent(bool needQuery = true)
        {
            // The base content is generated first, and then the handler is attached so the report
            // can fetch its extra data set.
            base.GenerateReportContent(needQuery);
            LocateDataSource += delegate(object sender, LocateDataSourceEventArgs args)
            {
                // Only requests for DataSource1 are answered here, and data set names other than
                // DataSet_SupplierCustomProp fall through the switch with no data set.
                if (args.DataSourceName != "DataSource1")
                    return;
                switch (args.DataSetName)
                {
                    case "DataSet_SupplierCustomProp":
                        // The same five-entry precondition as in InitialBaseVisibilityDictionary
                        // applies to these indexes.
                        var list = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => (info.ModuleType == CustomPropType.SupplierCustomPropInfo)).ToList();
                        var propDataSource = new SupplierCustomProp
                        {
                            PropValue1 = list[0].PropName,
                            PropValue2 = list[1].PropName,
                            PropValue3 = list[2].PropName,
                            PropValue4 = list[3].PropName,
                            PropValue5 = list[4].PropName
                        };
                        // The report receives a single row that carries all five supplier
                        // custom-prop names.
                        args.Data = new List<SupplierCustomProp> { propDataSource };
                        break;
                }
            };
        }

        #region 报表初始化

        public override void InitTableData()
        {
            // The dates are sent as yyyy-MM-dd strings, so any time of day in StartDate and
            // EndDate has no effect on the query.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string supplierNos = GetFilterSupplierNos();
            string billNos = GetFilterPurchaseOrderNos();
            string projects = GetFilterProjects();
            this.QuabevoRequest(()=>QuabevoReportRequestInfo.GetPurchaseOrderTraceBasic(startDate, endDate, supplierNos, billNos,projects, null, null),
                                        x=> x.SaftyInvoke<QuabevoPurchaseOrderTraceInfoResponse>(quabevoResponse =>
                                        {
                                            // The rows from the response replace the current list
                                            // before the totals are computed over them.
                                            _list = quabevoResponse.Infos;
                                            decimal summaryOrderAmount = decimal.Zero;
                                            decimal summaryEnterWareAmount = decimal.Zero;
                                            decimal summaryEnterWareAmountRemain = decimal.Zero;
                                            decimal summaryPaymentAmount = decimal.Zero;
                                            decimal summaryPaymentAmountRemain = decimal.Zero;
                                            decimal summaryInvoiceAmount = decimal.Zero;
                                            decimal summaryInvoiceAmountRemain = decimal.Zero;
                                            // Each of the seven amounts is summed as a decimal
                                            // over all rows; with no rows every total stays zero.
                                            foreach (var info in _list)
                                            {
                                                summaryOrderAmount += info.OrderAmount;
                                                summaryEnterWareAmount += info.EnterWareAmount;
                                                summaryEnterWareAmountRemain += info.EnterWareAmountRemain;
                                                summaryPaymentAmount += info.PaymentAmount;
                                                summaryPaymentAmountRemain += info.PaymentAmountRemain;
                                                summaryInvoiceAmount += info.InvoiceAmount;
                                                summaryInvoiceAmountRemain += info.InvoiceAmountRemain;
                                            }
                                            // The report is bound to the new rows before the
                                            // export tuple is rebuilt.
                                            DataSourceFirst = _list;
                                            // StartDate and EndDate are passed as DateTime values
                                            // to the language format string, so any date format
                                            // has to come from that string's placeholders.
                                            InitCurrentInfoForXls(string.Format(GetLanguageValue("StatisticalInterval"), StartDate, EndDate), _list, summaryOrderAmount, summaryEnterWareAmount, summaryEnterWareAmountRemain, summaryPaymentAmount
                                                , summaryPaymentAmountRemain, summaryInvoiceAmount, summaryInvoiceAmountRemain);
                                        }));
        }
        #endregion
        #region 显示或隐藏报表等控件

        public override void HideWindow()
        {
            // Passes true when the query returned null or no rows, which hides the report view.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
        #endregion
    }
}
