/*
 * Drives the sale order trace report. It queries trace records between two dates with customer,
 * order, project and custom-property filters, exposes them through DataSourceFirst, and keeps a
 * copy with seven summed totals for spreadsheet export. OnInitialize seeds empty lists,
 * InitTableData sends the request, and OnSaleOrderTraceBasicResponse stores the result in _list,
 * DataSourceFirst and _currentInfo together. ExportToXls hands _currentInfo to PrintDataFill, so
 * an export reflects the last response received. Both the visibility setup and the report's
 * property data set read the first five entries of the home report manager's sale custom
 * properties.
 */
using Quabevo.Core.Infrastructure.Extensions;
using System.IO;
using System;
using Quabevo.Shell.Interface.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows.Controls;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Core.Infrastructure;
using Quabevo.View.PrintData;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Service.Base;

using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.SaleOrderTraceBasic
{
    public class SaleOrderTraceBasicActiveReportViewModel : PurchaseActiveReportViewModel, ISaleOrderTraceBasicActiveReportViewModel
    {
        /// <summary>
        /// Records from the latest response. HideWindow tests this to decide whether the report
        /// view has data.
        /// </summary>
        IList<QuabevoSaleOrderTraceInfo> _list;

        #region 报表数据打印填充
        /// <summary>
        /// Title, records and totals in the shape PrintDataFill expects; replaced on each response.
        /// </summary>
        Core.Infrastructure.CommonTuple<string, IList<QuabevoSaleOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;

        #endregion
        public override string DataSources
        {
            get { return GetLanguageValue("SaleOrderAndOutBillAndReceiveAmountAndMakeInvoice"); }
        }

        public SaleOrderTraceBasicActiveReportViewModel(object objects)
        {
            ReportName = "SaleOrderTraceBasic";
        }

        #region Override Method

        public override Stream ReportStream
        {
            // Reads the layout embedded as the assembly name plus
            // ".ActiveReportSaleOrderTraceBasic.rdlx". For an assembly named
            // Quabevo.View.Report.SaleOrderTraceBasic that is
            // Quabevo.View.Report.SaleOrderTraceBasic.ActiveReportSaleOrderTraceBasic.rdlx.
            // GetManifestResourceStream returns null if nothing is embedded under that name.
            get { return this.GetType().Assembly.GetManifestResourceStream(String.Format("{0}.ActiveReportSaleOrderTraceBasic.rdlx", this.GetType().Assembly.GetName().Name)); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Seeds an empty record list so that an export before the first query iterates an
            // empty list rather than a null one.
            _currentInfo = new Core.Infrastructure.CommonTuple<string, IList<QuabevoSaleOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal> { Second = new List<QuabevoSaleOrderTraceInfo>() };
            // _list and DataSourceFirst share one empty list, so HideWindow sees no data until a
            // response arrives.
            DataSourceFirst = _list = new List<QuabevoSaleOrderTraceInfo>();

            #region 项目

            InitProjects();

            #endregion
            #region 客户自定义属性

            InitCustomPropNames();

            #endregion

            InitReport();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation, but InitSearchCondition acts only when another tab has
            // passed conditions.
            InitSearchCondition();
        }

        /// <summary>
        /// 其他Tab传递条件过来
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                DateTime now = DateTime.Now;
                // The range becomes January 1 of the current year through today, with the time
                // part dropped from the end date.
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                // The bound date fields are notified before the query so they show the range being
                // used.
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                // Cleared before querying so a later activation does not reset the range and query
                // again.
                PassConditionInfo = null;
                Report(true);
            }
        }

        /// <summary>
        /// 初始化存储报表信息对象
        /// </summary>
        /// <param name="infos">数据集</param>
        private void InitCurrentInfoForXls(string summaryDate,IList<QuabevoSaleOrderTraceInfo> infos, decimal summarySaleAmount, decimal summaryOutAmount,
            decimal summaryNoOutAmount, decimal summaryReceiveAmount, decimal summaryNoReceiveAmount, decimal summaryInvoiceAmount, decimal summaryNoInvoiceAmount)
        {
            _currentInfo = new Core.Infrastructure.CommonTuple<string, IList<QuabevoSaleOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal>(
                summaryDate,infos, summarySaleAmount, summaryOutAmount, summaryNoOutAmount, summaryReceiveAmount, summaryNoReceiveAmount, summaryInvoiceAmount, summaryNoInvoiceAmount);
        }

        /// <summary>
        /// 报表导出Excel
        /// </summary>
        public override void ExportToXls()
        {
            ModuleType moduleType = ModuleType.Report_SaleOrderTraceBasic;
            //主要用于在打印时检验文件是否存在
            PrintDataHelper.CheckSystemFile(moduleType);
            // Templates are matched by the module's enum name. With no template, the export
            // returns without doing anything.
            var printTemplateInfo = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (printTemplateInfo == null) return;
            // _currentInfo holds the last response's data, or the empty tuple from OnInitialize if
            // no query has returned yet.
            PrintBuilder dlg = new PrintBuilder(printTemplateInfo, SelfView, new CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            dlg.LoadspreadSheet(VisibilityDictionary);
            // The file name ends in a 14-digit local timestamp running from year to seconds.
            dlg.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            // Indexes 0 to 4 below require at least five sale custom properties. Entry i maps to
            // column CustomerPropValue(i+1).
            List<CustomPropInfo> listProp = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
            // A property gets a visibility entry only when it has a name; unnamed properties add
            // nothing.
            if (!(listProp[0].PropName).IsNullOrEmpty())
                VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(listProp[0].PropName, "CustomerPropValue1", false));
            if (!(listProp[1].PropName).IsNullOrEmpty())
                VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(listProp[1].PropName, "CustomerPropValue2", false));
            if (!(listProp[2].PropName).IsNullOrEmpty())
                VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(listProp[2].PropName, "CustomerPropValue3", false));
            if (!(listProp[3].PropName).IsNullOrEmpty())
                VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(listProp[3].PropName, "CustomerPropValue4", false));
            if (!(listProp[4].PropName).IsNullOrEmpty())
                VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(listProp[4].PropName, "CustomerPropValue5", false));
            // These entries use the localized text as both the first and second argument. All of
            // them except Project pass true as the flag.
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("OutWarehouseStatus"), GetLanguageValue("OutWarehouseStatus"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("HaveOutWarehouseAmount"), GetLanguageValue("HaveOutWarehouseAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("NoOutWarehouseAmount"), GetLanguageValue("NoOutWarehouseAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("DeliveredAmountStatus"), GetLanguageValue("DeliveredAmountStatus"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("HaveReceivedAmount"), GetLanguageValue("HaveReceivedAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(GetLanguageValue("NoReceivedAmount"), GetLanguageValue("NoReceivedAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(
                GetLanguageValue("MakeInvoiceStatus"), GetLanguageValue("MakeInvoiceStatus"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(
                GetLanguageValue("HaveMakeInvoiceAmount"), GetLanguageValue("HaveMakeInvoiceAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(
                GetLanguageValue("NoMakeInvoiceAmount"), GetLanguageValue("NoMakeInvoiceAmount"), true));
            VisibilityDictionary.Add(new Quabevo.Data.Entity.ReportInfo.ReportVisibilityConfig(
                GetLanguageValue("Project"), GetLanguageValue("Project"), false));
        }
        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            // The handler answers only the DataSet_CustomerCustomProp query on DataSource1. Any
            // other data source or data set is left untouched.
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                    return;
                switch (args.DataSetName)
                {
                    case "DataSet_CustomerCustomProp":
                        List<CustomPropInfo> listProp = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
                        // The five sale property names are carried in a SupplierCustomProp, one
                        // name per PropValue, and returned as a single-row data set.
                        SupplierCustomProp prop_SupplierCustomProp = new SupplierCustomProp
                        {
                            PropValue1 = listProp[0].PropName,
                            PropValue2 = listProp[1].PropName,
                            PropValue3 = listProp[2].PropName,
                            PropValue4 = listProp[3].PropName,
                            PropValue5 = listProp[4].PropName
                        };
                        args.Data = new List<SupplierCustomProp> { prop_SupplierCustomProp };

                        break;
                }
            };
        }
        #endregion

        #region Implement Abstract Method
        public override void InitTableData()
        {
            // Dates are sent as yyyy-MM-dd, so any time part of StartDate or EndDate is dropped.
            var startDate = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            string customerNos = GetFilterCustomers();
            string billNos = GetFilterSaleOrderNos();
            string projects = GetFilterProjects();
            string propMappingName = null;
            string propValue = null;
            // The custom property filter is sent only when the chosen name is a key of
            // CustomPropNames; otherwise both values stay null.
            if (CustomPropNames != null && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                propMappingName = GetSearchValue(FilterCustomPropName);
                propValue = GetSearchValue(FilterCustomPropValue);
            }
            // The reply is routed to OnSaleOrderTraceBasicResponse through SaftyInvoke.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetSaleOrderTraceBasic(startDate, endDate, billNos, customerNos, projects, propMappingName, propValue), x => x.SaftyInvoke<QuabevoSaleOrderTraceInfoResponse>(OnSaleOrderTraceBasicResponse));
        }

        public override void HideWindow()
        {
            // Passes true when there are no records, whether _list is null or empty.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        protected override string GetCustomPropModuleType
        {
            get { return CustomPropModuleType.SaleOrder; }
        }
        #endregion

        /// <summary>
        /// Replaces the current records and totals with those from a new response.
        /// </summary>
        private void OnSaleOrderTraceBasicResponse(QuabevoSaleOrderTraceInfoResponse quabevoResponse)
        {
            _list = quabevoResponse.Infos;
            decimal summarySaleAmount = 0;
            decimal summaryOutAmount = 0;
            decimal summaryNoOutAmount = 0;
            decimal summaryReceiveAmount = 0;
            decimal summaryNoReceiveAmount = 0;
            decimal summaryInvoiceAmount = 0;
            decimal summaryNoInvoiceAmount = 0;
            // Each total is a plain sum over the records. For example, two orders of 100 and 250
            // give a summarySaleAmount of 350, and no records leave every total at 0.
            foreach (var v in _list)
            {
                summarySaleAmount += v.OrderAmount;
                summaryOutAmount += v.OutWareAmount;
                summaryNoOutAmount += v.OutWareAmountRemain;
                summaryReceiveAmount += v.PaymentAmount;
                summaryNoReceiveAmount += v.PaymentAmountRemain;
                summaryInvoiceAmount += v.InvoiceAmount;
                summaryNoInvoiceAmount += v.InvoiceAmountRemain;
            }
            // DataSourceFirst is pointed at the new list so the report shows the latest records.
            DataSourceFirst = _list;
            // StatisticalInterval is formatted with StartDate and EndDate as its arguments. The
            // totals are passed in the order PrintDataFill writes them into the summary row.
            InitCurrentInfoForXls(string.Format(GetLanguageValue("StatisticalInterval"), StartDate, EndDate),_list, summarySaleAmount, summaryOutAmount,
            summaryNoOutAmount, summaryReceiveAmount, summaryNoReceiveAmount, summaryInvoiceAmount, summaryNoInvoiceAmount);
        }
    }
}
