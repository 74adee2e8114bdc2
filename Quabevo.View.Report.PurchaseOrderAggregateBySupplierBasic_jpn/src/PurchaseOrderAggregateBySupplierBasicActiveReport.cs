/*
 * Drives a purchase report that aggregates orders by supplier, shown on a report view and
 * exportable to Excel. OnInitialize creates empty data holders, and InitTableData requests
 * aggregated rows for the date range and chosen suppliers. OnAggregateLoaded keeps those rows for
 * the on-screen report and packs them, with summed purchase times and amount, into a tuple.
 * ExportToXls hands that tuple to PrintDataFill, which turns it into detail and summary tables.
 * Supplier custom property names decide which extra columns get visibility entries, and the same
 * names are fed to the report as their own data set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn
{
    /// <summary>
    /// Interaction logic for PurchaseOrderAggregateBySupplierBasicActiveReportView.xaml
    /// </summary>
    public partial class PurchaseOrderAggregateBySupplierBasicActiveReportView : System.Windows.Controls.UserControl {
        public PurchaseOrderAggregateBySupplierBasicActiveReportView()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Keeps two views of the loaded data: _list feeds the on-screen report through
    /// DataSourceFirst, and _currentInfo carries the same rows plus totals for Excel export.
    /// </summary>
    public class PurchaseOrderAggregateBySupplierBasicActiveReportViewModel : Quabevo.View.Report.ViewModels.PurchaseActiveReportViewModel, IPurchaseOrderAggregateBySupplierBasicActiveReportViewModel
    {
        /// <summary>
        /// 数据源集合
        /// </summary>
        IList<PurchaseOrderAggregateBySupplierBasicInfo> _list;

        /// <summary>
        /// 当前打印信息
        /// </summary>
        CommonTuple<string, IList<PurchaseOrderAggregateBySupplierBasicInfo>, double, decimal> _currentInfo;

        public override string DataSources
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("PurchaseOrderBill");
            }
        }

        /// <summary>
        /// The argument is not used; ReportName is the only thing set here.
        /// </summary>
        public PurchaseOrderAggregateBySupplierBasicActiveReportViewModel(object objects)
        {
            this.ReportName = "PurchaseOrderAggregateBySupplierBasic";
        }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is prefixed with the assembly name, so an assembly named
                // Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn yields
                // Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn.ActiveReportPurchaseOrderAggregateBySupplierBasic.rdlx.
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportPurchaseOrderAggregateBySupplierBasic.rdlx",
                                                                             this.GetType().Assembly.GetName().Name));
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Second starts as an empty list because PrintDataFill.GetData loops over it, so an
            // export before any data arrives writes no detail rows; First stays null and Third and
            // Fourth stay zero.
            this._currentInfo = new CommonTuple<string, IList<PurchaseOrderAggregateBySupplierBasicInfo>, double, decimal> { Second = new List<PurchaseOrderAggregateBySupplierBasicInfo>() };
            // Both fields point at one empty list until OnAggregateLoaded replaces them.
            this.DataSourceFirst = this._list = new List<PurchaseOrderAggregateBySupplierBasicInfo>();
            this.InitReport();
        }

        public override void HideWindow()
        {
            // Passes true when _list is null or holds no rows.
            this.HideReportViewByThreeState(this._list == null || !this._list.ToList().Any());
        }

        /// <summary>
        /// Fills the tuple in the order PrintDataFill reads it: First and the two totals form the
        /// single summary row, Second supplies one detail row per supplier.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseOrderAggregateBySupplierBasicInfo> infos, double times, decimal summaryAmount)
        {
            this._currentInfo.First  = summaryDate;
            this._currentInfo.Second = infos;
            this._currentInfo.Third  = times;
            this._currentInfo.Fourth = summaryAmount;
        }

        public override void ExportToXls()
        {
            var fromType = ModuleType.Report_PurchaseOrderAggregateBySupplierBasic;
            PrintData.PrintDataHelper.CheckSystemFile(fromType);
            // When no template's Module matches the module name, the export ends without output or
            // message.
            var template = PrintData.PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == fromType.ToString());
            if (template == null)
                return;
            var provider = new Report.CustomOutput.PrintBuilder(template,
                                                            this.SelfView,
                                                            new Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn.CustomOutput.PrintDataFill(fromType, this._currentInfo, this.MessagePopUpPanel));
            // Hands over the column visibility entries built in InitialBaseVisibilityDictionary.
            provider.LoadspreadSheet(this.VisibilityDictionary);
            // The file name ends in a timestamp of 14 digits, from year down to seconds.
            provider.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            // Entries 0 to 4 map to SupplierPropValue1 to SupplierPropValue5, so this needs at
            // least five supplier custom property infos in that order.
            var infos = Core.Container.ClassFactory.GetInstance<Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SupplierCustomPropInfo).ToList();
            // A property whose name is null or empty gets no visibility entry; named ones are
            // added with the flag false.
            if (!infos[0].PropName.IsNullOrEmpty())
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(infos[0].PropName, "SupplierPropValue1", false));
            if (!infos[1].PropName.IsNullOrEmpty())
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(infos[1].PropName, "SupplierPropValue2", false));
            if (!infos[2].PropName.IsNullOrEmpty())
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(infos[2].PropName, "SupplierPropValue3", false));
            if (!infos[3].PropName.IsNullOrEmpty())
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(infos[3].PropName, "SupplierPropValue4", false));
            if (!infos[4].PropName.IsNullOrEmpty())
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(infos[4].PropName, "SupplierPropValue5", false));
            // The localized PurchaseTimes text serves as both name and key, and unlike the custom
            // properties this entry gets the flag true.
            this.VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PurchaseTimes"),
                                                                     ScreenViewModel.GetLanguageValue("PurchaseTimes"),
                                                                     true));
        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // Answers only requests from DataSource1 for DataSet_SupplierCustomProp, handing back
            // a one-row list holding the five supplier custom property names; other data sets are
            // not filled here.
            this.LocateDataSource += (sender, args) => {
                                         if (args.DataSourceName != "DataSource1")
                                             return;
                                         switch (args.DataSetName)
                                         {
                                             case "DataSet_SupplierCustomProp":
                                                 // Reads the first five supplier custom property
                                                 // infos by index, so fewer than five entries would
                                                 // throw.
                                                 var customs = Core.Container.ClassFactory.GetInstance<Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SupplierCustomPropInfo).ToList();
                                                 var supplierCustom = new SupplierCustomProp { PropValue1 = customs[0].PropName,
                                                                                               PropValue2 = customs[1].PropName,
                                                                                               PropValue3 = customs[2].PropName,
                                                                                               PropValue4 = customs[3].PropName,
                                                                                               PropValue5 = customs[4].PropName
                                                                                             };
                                                 args.Data = new List<SupplierCustomProp> {
                                                                 supplierCustom
                                                             };
                                                 break;
                                         }
                                     };
        }

        public override void InitTableData()
        {
            // Dates are sent as year-month-day text, covering StartDate through EndDate.
            var startDate   = this.StartDate.ToString("yyyy-MM-dd");
            var endDate     = this.EndDate.ToString("yyyy-MM-dd");
            var supplierNos = this.GetFilterSupplierNos();
            // The response is handled by OnAggregateLoaded through SaftyInvoke.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetPurchaseOrderAggregateBySupplierBasic(startDate, endDate, supplierNos),
                             x => x.SaftyInvoke<QuabevoPurchaseOrderAggregateBySupplierBasicInfoResponse>(OnAggregateLoaded));
        }

        private void OnAggregateLoaded(QuabevoPurchaseOrderAggregateBySupplierBasicInfoResponse quabevoResponse)
        {
            this._list = quabevoResponse.Infos;
            decimal PurchaseAmount = 0;
            double Times = 0;
            // Totals are summed across all rows; for example, amounts 100.5 and 200 with times 3
            // and 4 give PurchaseAmount 300.5 and Times 7.
            foreach (var value in this._list)
            {
                PurchaseAmount = PurchaseAmount + value.PurchaseAmount;
                Times = Times + value.PurchaseTimes;
            }

            // The screen report and the export tuple both take the same row list.
            this.DataSourceFirst = this._list;
            // The localized StatisticalInterval format receives StartDate and EndDate as its two
            // arguments, and the result becomes the summary row's first column.
            InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), this.StartDate, this.EndDate), this._list, Times, PurchaseAmount);
        }
    }
}
