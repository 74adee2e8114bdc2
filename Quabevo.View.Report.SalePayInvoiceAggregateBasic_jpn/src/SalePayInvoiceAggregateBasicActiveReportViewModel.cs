/*
 * Runs the sales aggregate report: it requests per-customer order, receipt and invoice figures for
 * the chosen date range and customers, and binds the returned list as the report's data source. It
 * also sums seven totals and packs them, with the interval text, into a tuple that the Excel
 * export hands to PrintDataFill. Customer custom property names from the home report manager drive
 * the visibility settings for the five property columns and fill the report's
 * DataSet_CustomerCustomProp dataset. When the view is activated with a passed condition, the
 * range is reset to the start of the current year through today and the report runs once.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Caliburn.Micro;
using System;
using System.Collections;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Report.SalePayInvoiceAggregateBasic_jpn.CustomOutput;
using Quabevo.Core.Container;
using System.Collections.Generic;
using System.IO;
using GrapeCity.ActiveReports;
using System.Linq;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Report.SalePayInvoiceAggregateBasic_jpn
{
    public class SalePayInvoiceAggregateBasicActiveReportViewModel : PurchaseActiveReportViewModel, ISalePayInvoiceAggregateBasicActiveReportViewModel
    {
        #region 属性

        public override string DataSources
        {
            get { return GetLanguageValue("SaleOrderAndReceiveAmountAndMakeInvoice"); }
        }

        public SalePayInvoiceAggregateBasicActiveReportViewModel(object objects)
        {
            // Report name used by the base report view model.
            ReportName = "SalePayInvoiceAggregateBasic";
        }

        /// <summary>
        /// The embedded resource name is the assembly name followed by the .rdlx file name, so the
        /// file must be embedded in this same assembly.
        /// </summary>
        public override Stream ReportStream => GetType().Assembly.GetManifestResourceStream($"{GetType().Assembly.GetName().Name}.ActiveReportSalePayInvoiceAggregateBasic.rdlx");

        private IList<QuabevoSalePayInvoiceAggregateInfo> _list;
        /// <summary>
        /// Set to an empty tuple in OnInitialize and replaced after each successful query, so it
        /// always reflects the latest result.
        /// </summary>
        private CommonTuple<string, IList<QuabevoSalePayInvoiceAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The empty list means an export before any query gives a detail table with no rows
            // and decimal totals of zero.
            _currentInfo = new CommonTuple<string, IList<QuabevoSalePayInvoiceAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal> { Second = new List<QuabevoSalePayInvoiceAggregateInfo>() };
            DataSourceFirst = new List<ReportSummaryInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            NotifyOfPropertyChange(() => SelectedCustomers);
            InitReport();
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();

            // Indexes 0 to 4 are read, so at least five customer custom property infos must exist,
            // or the indexing throws.
            var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.CustomerCustomPropInfo).ToList();
            // Each property column gets a visibility entry only when its property name is
            // non-empty. An unnamed property therefore never appears in the list.
            if (!infos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[0].PropName, "CustomerPropValue1", false));
            }
            if (!infos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[1].PropName, "CustomerPropValue2", false));
            }
            if (!infos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[2].PropName, "CustomerPropValue3", false));
            }
            if (!infos[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[3].PropName, "CustomerPropValue4", false));
            }
            if (!infos[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[4].PropName, "CustomerPropValue5", false));
            }

            // The localized text serves as both the display name and the key for each fixed
            // column.
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("ReceiveAmountTimes"), GetLanguageValue("ReceiveAmountTimes"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("NoReceivedAmount"), GetLanguageValue("NoReceivedAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("InvoiceCount"), GetLanguageValue("InvoiceCount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("ShouldMakeInvoiceAmount"), GetLanguageValue("ShouldMakeInvoiceAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("HaveMadeInvoiceAmount"), GetLanguageValue("HaveMadeInvoiceAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("NoMakeInvoiceAmount"), GetLanguageValue("NoMakeInvoiceAmount"), true));
        }
        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            // Only DataSet_CustomerCustomProp on DataSource1 is filled here, and every other data
            // source and dataset name returns without setting args.Data.
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                {
                    return;
                }

                switch (args.DataSetName)
                {
                    case "DataSet_CustomerCustomProp":
                        var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.CustomerCustomPropInfo).ToList();
                        // A single row carries the five property names, one per PropValue field,
                        // in index order.
                        var info1 = new CustomerCustomProp { PropValue1 = infos[0].PropName, PropValue2 = infos[1].PropName, PropValue3 = infos[2].PropName, PropValue4 = infos[3].PropName, PropValue5 = infos[4].PropName };
                        args.Data = new List<CustomerCustomProp> { info1 };
                        break;
                }
            };
        }
        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
            // Nothing happens unless another view has passed a condition. Clearing the condition
            // afterwards stops later activations from resetting the range again.
            if (PassConditionInfo == null)
                return;

            var nowDate = DateTime.Now;
            // The range starts on January 1 of the current year and ends at today's date with its
            // time part dropped.
            StartDate = new DateTime(nowDate.Year, 1, 1);
            EndDate = nowDate.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);
            PassConditionInfo = null;
            Report(true);
        }

        private void InitCurrentInfoForXls(string summaryDate,IList<QuabevoSalePayInvoiceAggregateInfo> infos , decimal summaryPaymentCount, decimal summaryOrderAmount, decimal summaryPaymentAmount, decimal summaryPaymentAmountRemain, decimal summaryInvoiceCount, decimal summaryInvoiceAmount, decimal summaryInvoiceAmountRemain)
        
        {
            // summaryOrderAmount is passed twice, filling both the fourth and the eighth slot, so
            // the payable total and the should-invoice total always match.
            _currentInfo = new CommonTuple<string, IList<QuabevoSalePayInvoiceAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal>(summaryDate,infos, summaryPaymentCount, summaryOrderAmount, summaryPaymentAmount, summaryPaymentAmountRemain, summaryInvoiceCount, summaryOrderAmount, summaryInvoiceAmount, summaryInvoiceAmountRemain);
        }

        public override void ExportToXls()
        {
            var moduleType = ModuleType.Report_SalePayInvoiceAggregateBasic;
            PrintDataHelper.CheckSystemFile(moduleType);
            // Export stops without a message when no template's Module matches this module type's
            // name.
            var template = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (template == null)
            {
                return;
            }

            // PrintDataFill gets the tuple from the last completed query, so exported data can lag
            // behind a query that has not yet returned.
            var builder = new PrintBuilder(template, SelfView, new PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            builder.LoadspreadSheet(VisibilityDictionary);
            // The file name ends with a timestamp in yyyyMMddHHmmss form, to the second, which
            // keeps repeated exports from sharing a name.
            builder.ExportExcel($"Abizbest_{DateTime.Now.ToString("yyyyMMddHHmmss")}");
        }

        public override void InitTableData()
        {
            var startDate = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            // The query sends the selected customer numbers together with both dates formatted as
            // yyyy-MM-dd.
            var customerNos = GetFilterCustomers();
            this.QuabevoRequest(
                () => QuabevoReportRequestInfo.GetSalePayInvoiceAggregate(startDate, endDate, customerNos),
                x => x.SaftyInvoke<QuabevoSalePayInvoiceAggregateInfoResponse>(quabevoResponse =>
                {
                    // The report's data source and _list refer to the same list, so HideWindow and
                    // the export see what the report shows.
                    DataSourceFirst = _list = quabevoResponse.Infos;
                    decimal  summaryPaymentCount = 0;
                    decimal summaryOrderAmount = 0;
                    decimal summaryPaymentAmount = 0;
                    decimal summaryPaymentAmountRemain = 0;
                    decimal summaryInvoiceCount = 0;
                    decimal summaryInvoiceAmount = 0;
                    decimal summaryInvoiceAmountRemain = 0;

                    // Each total is a plain running sum. For example, rows with PaymentCount 2 and
                    // 3 give summaryPaymentCount 5, and an empty list leaves every total at 0.
                    foreach (var item in _list)
                    {
                        summaryPaymentCount = summaryPaymentCount+item.PaymentCount;
                        summaryOrderAmount = summaryOrderAmount+item.OrderAmount;
                        summaryPaymentAmount = summaryPaymentAmount+item.PaymentAmount;
                        summaryPaymentAmountRemain = summaryPaymentAmountRemain+item.PaymentAmountRemain;
                        summaryInvoiceCount = summaryInvoiceCount+item.InvoiceCount;
                        summaryInvoiceAmount = summaryInvoiceAmount+item.InvoiceAmount;
                        summaryInvoiceAmountRemain = summaryInvoiceAmountRemain+item.InvoiceAmountRemain;
                    }
                    // The interval text fills the localized StatisticalInterval format string with
                    // StartDate and EndDate. Building the tuple here, inside the response
                    // callback, means the export data changes only when a query succeeds.
                    InitCurrentInfoForXls(string.Format(GetLanguageValue("StatisticalInterval"), StartDate,EndDate), _list, summaryPaymentCount, summaryOrderAmount, summaryPaymentAmount, summaryPaymentAmountRemain, summaryInvoiceCount, summaryInvoiceAmount, summaryInvoiceAmountRemain);
                }));
        }

        public override void HideWindow()
        {
            // The report view is hidden when no query has returned a list yet or the last list was
            // empty.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
    }
}
