/*
 * View model for the sales report aggregated by product. OnInitialize sets empty data, and
 * InitTableData sends a date-range and product/category-filtered request. The response callback
 * sums the rows, binds the list as DataSourceFirst and stores a tuple of period label, rows and
 * totals in _currentInfo. ExportToXls passes that tuple to PrintDataFill. GenerateReportContent
 * hooks LocateDataSource so the report layout gets the product custom property names, and
 * HideWindow uses _list to pick the view state.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Core.Container;
using System.Collections;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using System.IO;
using Quabevo.View.Report.SaleAggregateByProductBasic_jpn.CustomOutput;

namespace Quabevo.View.Report.SaleAggregateByProductBasic_jpn
{
    public class SaleAggregateByProductBasicActiveReportViewModel : PurchaseActiveReportViewModel, ISaleAggregateByProductBasicActiveReportViewModel
    {
        /// <summary>
        /// This holds the rows of the latest response and is what HideWindow tests.
        /// </summary>
        private IList<SaleSummaryInfo> _list;
        /// <summary>
        /// This is replaced whole by InitCurrentInfoForXls; until a query succeeds, it holds the
        /// empty tuple made in OnInitialize.
        /// </summary>
        private CommonTuple<string, IList<SaleSummaryInfo>, double, double, decimal> _currentInfo;
        public override string DataSources
        {
            get
            {
                return GetLanguageValue("SaleOrderBill");
            }
        }
        public SaleAggregateByProductBasicActiveReportViewModel(object objects)
        {
            ReportName = "SaleAggregateByProductBasic";
        }
        public override Stream ReportStream
        {
            // The resource name is the assembly name plus a fixed .rdlx file name;
            // GetManifestResourceStream returns null when no embedded resource has that name.
            get { return GetType().Assembly.GetManifestResourceStream(String.Format("{0}.ActiveReportSaleAggregateByProductBasic.rdlx", GetType().Assembly.GetName().Name)); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // This starts with an empty list so an export made before any query hands
            // PrintDataFill a non-null Second, with a null label and zero totals.
            _currentInfo = new CommonTuple<string, IList<SaleSummaryInfo>, double, double, decimal>();
            _currentInfo.Second = new List<SaleSummaryInfo>();

            DataSourceFirst = _list = new List<SaleSummaryInfo>();
            InitReport();
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("ProductNo"), GetLanguageValue("ProductNo")));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("SpecificationModel"), GetLanguageValue("SpecificationModel")));
            // Exactly five product custom properties are expected here; indexing 0 to 4 throws
            // when fewer are returned for CustomPropType.ProdCustomPropInfo.
            var customlist = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();

            // Each custom property with a non-blank name gets a visibility entry keyed by the
            // matching ProdPropValue field; a blank name leaves that column without an entry.
            if (!customlist[0].PropName.IsNullOrEmpty()) VisibilityDictionary.Add(new ReportVisibilityConfig(customlist[0].PropName, "ProdPropValue1", false));
            if (!customlist[1].PropName.IsNullOrEmpty()) VisibilityDictionary.Add(new ReportVisibilityConfig(customlist[1].PropName, "ProdPropValue2", false));
            if (!customlist[2].PropName.IsNullOrEmpty()) VisibilityDictionary.Add(new ReportVisibilityConfig(customlist[2].PropName, "ProdPropValue3", false));
            if (!customlist[3].PropName.IsNullOrEmpty()) VisibilityDictionary.Add(new ReportVisibilityConfig(customlist[3].PropName, "ProdPropValue4", false));
            if (!customlist[4].PropName.IsNullOrEmpty()) VisibilityDictionary.Add(new ReportVisibilityConfig(customlist[4].PropName, "ProdPropValue5", false));
            
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("SaleTimes"), GetLanguageValue("SaleTimes")));
            VisibilityDictionary.Add(new ReportVisibilityConfig(GetLanguageValue("SaleAveragePrice"), GetLanguageValue("SaleAveragePrice")));
        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // The handler answers only requests for DataSet_ProdCustomProp on DataSource1; any
            // other request is left untouched here.
            this.LocateDataSource += (sender, args) =>
            {

                if (args.DataSourceName != "DataSource1")
                    return;

                switch (args.DataSetName)
                {

                    case "DataSet_ProdCustomProp":

                        // The same five-entry assumption applies here: a single ProdCustomProp row
                        // carries the five property names for the report layout.
                        var propList = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                        var data = new ProdCustomProp()
                        {
                            PropValue1 = propList[0].PropName,
                            PropValue2 = propList[1].PropName,
                            PropValue3 = propList[2].PropName,
                            PropValue4 = propList[3].PropName,
                            PropValue5 = propList[4].PropName,
                        };
                        args.Data = new List<ProdCustomProp>() { data };
                        break;
                }
            };
        }
        
        public override void InitTableData()
        {
            // The dates are sent as yyyy-MM-dd strings, while the period label below formats the
            // original StartDate and EndDate values.
            var start = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            var prodNos = GetFilterProdNos();
            var catCodes = GetFilterProdCatCodes();

            this.QuabevoRequest(delegate          
            {
                return QuabevoReportRequestInfo.GetSaleAggregateByProductBasic(start, endDate, catCode: catCodes, prodNo: prodNos);
            }, 
            delegate(QuabevoResponseInfoBase x)
            {              
               
                x.SaftyInvoke<QuabevoSaleSummaryInfoResponse>(delegate(QuabevoSaleSummaryInfoResponse quabevoResponse)
                {
                    _list = quabevoResponse.Infos;
                    Decimal summaryAmount = 0;
                    double summaryQuantity = 0;
                    double saleTimes = 0;
                    foreach (var item in _list)
                    {
                        // A null Quantity counts as zero; for example, quantities 3, null and 2
                        // give a summaryQuantity of 5.
                        summaryQuantity = summaryQuantity + (item.Quantity ?? 0);
                        // BillCount is summed as a double and Amount as a decimal, matching the
                        // third and fifth types of the tuple.
                        saleTimes = saleTimes + item.BillCount;
                        summaryAmount = summaryAmount + item.Amount;
                    }

                    //绑定报表
                    DataSourceFirst = _list;

                    // The argument order sets the tuple members: sale count third, quantity fourth
                    // and amount fifth, which is the column order PrintDataFill uses for the
                    // header table.
                    InitCurrentInfoForXls(string.Format(GetLanguageValue("StatisticalInterval"), StartDate, EndDate),
                    _list, saleTimes, summaryQuantity, summaryAmount);
                });
            }
            );
        }

        private void InitCurrentInfoForXls(string summaryDate, IList<SaleSummaryInfo> infos, double saleTimes, double summaryQuantity, decimal summaryAmount)
        {
            _currentInfo = new CommonTuple<string, IList<SaleSummaryInfo>, double, double, decimal>(summaryDate, infos, saleTimes, summaryQuantity, summaryAmount);
        }
       
        public override void ExportToXls()
        {
            var module = ModuleType.Report_SaleAggregateByProductBasic;
            // The system file check runs before the template lookup; when no template matches the
            // module, the export ends with no message.
            PrintDataHelper.CheckSystemFile(module);
            var templete = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == module.ToString());
            if (templete == null) return;
            var builder = new PrintBuilder(templete, this.SelfView,
                 new CustomOutput.PrintDataFill(module, _currentInfo, MessagePopUpPanel));
            builder.LoadspreadSheet(VisibilityDictionary);
            // The file name is stamped with the current local time down to the second.
            builder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        public override void HideWindow()
        {
            // A null or empty list passes true and any rows pass false, so the view state follows
            // whether the last query returned data.
            if (_list == null || !_list.ToList().Any())
                base.HideReportViewByThreeState(true);
            else
                base.HideReportViewByThreeState(false);
        }
    }
}
