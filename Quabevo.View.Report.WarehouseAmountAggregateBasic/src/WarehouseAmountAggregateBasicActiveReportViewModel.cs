/*
 * Drives the warehouse amount aggregate report. InitTableData turns the date range, product and
 * category filters and the selected bill type into one request. Its callback stores the returned
 * rows, sums eight totals with null counted as zero, and rebuilds the tuple that ExportToXls hands
 * to PrintDataFill. The export therefore reflects the last completed query, or empty data after
 * OnInitialize. Product custom property names from the home report manager feed both the optional
 * visibility columns and the report's DataSet_ProdCustomProp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Report.WarehouseAmountAggregateBasic;
using Quabevo.View.Report.WarehouseAmountAggregateBasic.CustomOutput;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.WarehouseAmountAggregateBasic
{
    public class WarehouseAmountAggregateBasicActiveReportViewModel : ViewModels.PurchaseActiveReportViewModel, Interface.Report.ViewModels.IWarehouseAmountAggregateBasicActiveReportViewModel
    {
        public override string DataSources { get { return ScreenViewModel.GetLanguageValue("EnterAndOutWarehouseBill"); } }
        /// <summary>
        /// Starts at the "All" label, so GetFilterBillType returns an empty string until the user
        /// picks another entry.
        /// </summary>
        private string _billTypeSelected = ScreenViewModel.GetLanguageValue("All");

        public WarehouseAmountAggregateBasicActiveReportViewModel(object objects)
        {
            ReportName = "WarehouseAmountAggregateBasic";
        }

        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// 报表所在程序集清单数据流
        /// </summary>
        public override Stream ReportStream
        {
            // The resource name is prefixed with the assembly's simple name; for assembly "X" it
            // is "X.ActiveReportWarehouseAmountAggregateBasic.rdlx". GetManifestResourceStream
            // returns null when no such resource is embedded.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseAmountAggregateBasic.rdlx", GetType().Assembly.GetName().Name)); }

        }

        /// <summary>
        /// Stays null until OnInitialize, and HideWindow treats null the same as an empty list.
        /// </summary>
        IList<WarehouseAmountAggregateInfo> _list = null;
        CommonTuple<string, IList<WarehouseAmountAggregateInfo>, decimal, decimal, decimal,
                      decimal, decimal, decimal, decimal, decimal> _currentInfo = null;
        List<string> _billTypes;
        /// <summary>
        /// Built once on first read, so the three labels stay in the language that was current at
        /// that moment.
        /// </summary>
        public List<string> BillTypes
        {
            get
            {
                if (_billTypes == null)
                {
                    _billTypes = new List<string>() 
                    {
                        ScreenViewModel.GetLanguageValue("All"),
                        ScreenViewModel.GetLanguageValue("IsNotZero"),
                        ScreenViewModel.GetLanguageValue("IsZero")
                    };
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

        /// <summary>
        /// Compares the selection with the same language values used in BillTypes: IsNotZero gives
        /// "1", IsZero gives "0", and "All" or any other text gives an empty string.
        /// </summary>
        private string GetFilterBillType()
        {
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("IsNotZero"))
                return "1";
            else if (BillTypeSelected == ScreenViewModel.GetLanguageValue("IsZero"))
                return "0";
            return string.Empty;
        }

        /// <summary>
        /// Runs base initialization first, then sets an empty tuple and list before InitReport.
        /// Export and HideWindow therefore have data to work with before any query finishes.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            _currentInfo = new CommonTuple<string, IList<WarehouseAmountAggregateInfo>, decimal, decimal,
                       decimal, decimal, decimal, decimal,
                       decimal, decimal> { Second = new List<WarehouseAmountAggregateInfo>() };


            // The chained assignment points DataSourceFirst and _list at the same empty list
            // instance.
            DataSourceFirst = _list = new List<WarehouseAmountAggregateInfo>();
            InitReport();

        }

        /// <summary>
        /// 获取导出到excel的数据源
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<WarehouseAmountAggregateInfo> infos, decimal summaryPreQuantity, decimal summaryEnterQuantity, decimal summaryPreAmount, decimal summaryEnterWarehouseAmount,
                                          decimal summeryOutQuantity, decimal summaryOutWarehouseAmount, decimal summaryAftQuantity, decimal summaryAftAmount)
        {
            // Replaces the whole tuple instead of mutating it. The constructor's argument order
            // sets which total lands in each slot, and PrintDataFill writes the slots in that
            // order.
            _currentInfo = new CommonTuple<string, IList<WarehouseAmountAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal>(summaryDate,
                    infos, summaryPreQuantity, summaryEnterQuantity, summaryPreAmount, summaryEnterWarehouseAmount,
                                          summeryOutQuantity, summaryOutWarehouseAmount, summaryAftQuantity, summaryAftAmount);
        }

        /// <summary>
        /// 自定义导出到excel方法
        /// </summary>
        public override void ExportToXls()
        {
            // CheckSystemFile runs before the template lookup. When no template matches the module
            // name, the export returns without any message.
            var moduleType = ModuleType.Report_WarehouseAmountAggregateBasic;
            PrintDataHelper.CheckSystemFile(moduleType);
            var printTemplateInfo = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (printTemplateInfo == null) return;
            var printBuilder = new PrintBuilder(printTemplateInfo, SelfView, new Quabevo.View.Report.WarehouseAmountAggregateBasic.CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            // The name suffix is local time to the second, 14 digits, so two exports in the same
            // second get the same name.
            printBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// Base columns are added first, then these. A custom property column is added only when
        /// its name is non-empty, and its key ProdPropValue1..5 matches the info property names.
        /// Indexes 0 to 4 require at least five product custom property entries; fewer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("ProductNo"), ScreenViewModel.GetLanguageValue("ProductNo"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));
            List<CustomPropInfo> customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            if (!customPropInfos[0].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[0].PropName, "ProdPropValue1"));
            if (!customPropInfos[1].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[1].PropName, "ProdPropValue2"));
            if (!customPropInfos[2].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[2].PropName, "ProdPropValue3"));
            if (!customPropInfos[3].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[3].PropName, "ProdPropValue4"));
            if (!customPropInfos[4].PropName.IsNullOrEmpty())
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[4].PropName, "ProdPropValue5"));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("InitUnitCost"), ScreenViewModel.GetLanguageValue("InitUnitCost")));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("InitAmount"), ScreenViewModel.GetLanguageValue("InitAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterBillAmount"), ScreenViewModel.GetLanguageValue("EnterBillAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseCostAmount"), ScreenViewModel.GetLanguageValue("OutWarehouseCostAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EndUnitCost"), ScreenViewModel.GetLanguageValue("EndUnitCost")));
        }


        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // Each call adds another handler. The handler acts only on DataSource1 with
            // DataSet_ProdCustomProp, returning a single-row list with the five property names,
            // and leaves every other data set untouched.
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1") return;
                switch (args.DataSetName)
                {
                    case "DataSet_ProdCustomProp":
                        List<CustomPropInfo> customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                        var data = new ProdCustomProp() { PropValue1 = customPropInfos[0].PropName, PropValue2 = customPropInfos[1].PropName, PropValue3 = customPropInfos[2].PropName, PropValue4 = customPropInfos[3].PropName, PropValue5 = customPropInfos[4].PropName };

                        args.Data = new List<ProdCustomProp> { data };
                        break;
                    default: break;
                }
            };
        }

        public override void InitTableData()
        {
            // Only the date part is sent, so the time of day in StartDate and EndDate has no
            // effect on the request.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string prodNos = GetFilterProdNos();
            string catCodes = GetFilterProdCatCodes();
            string type = GetFilterBillType();

            // The summing and assignment run only inside the typed response callback, so _list and
            // _currentInfo change only after a response arrives.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetWarehouseAmountAggregateBasic(startDate, endDate, catCodes, prodNos, type), x => x.SaftyInvoke<QuabevoWarehouseAmountAggregateInfoResponse>(quabevoResponse =>
            {
                _list = quabevoResponse.Infos;
                decimal summaryPreQuantity = 0;
                decimal summaryEnterQuantity = 0;
                decimal summaryPreAmount = 0;
                decimal summaryEnterWarehouseAmount = 0;
                decimal summeryOutQuantity = 0;
                decimal summaryOutWarehouseAmount = 0;
                decimal summaryAftQuantity = 0;
                decimal summaryAftAmount = 0;

                // Null values add zero, so PreQuantity values of 5, null and 3 give a
                // summaryPreQuantity of 8. An empty response leaves every total at 0.
                foreach (var item in _list)
                {
                    summaryPreQuantity += item.PreQuantity ?? 0;
                    summaryEnterQuantity += item.EnterQuantity ?? 0;
                    summaryPreAmount += item.PreAmount ?? 0;
                    summaryEnterWarehouseAmount += item.EnterAmount ?? 0;
                    summeryOutQuantity += item.OutQuantity ?? 0;
                    summaryOutWarehouseAmount += item.OutCostAmount ?? 0;
                    summaryAftQuantity += item.AftQuantity ?? 0;
                    summaryAftAmount += item.AftAmount ?? 0;
                }

                DataSourceFirst = _list;
                // The label comes from the StatisticalInterval language template filled with the
                // full StartDate and EndDate values, not the formatted strings sent in the
                // request.
                InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate), _list, summaryPreQuantity, summaryPreAmount, summaryEnterQuantity, summaryEnterWarehouseAmount, summeryOutQuantity, summaryOutWarehouseAmount, summaryAftQuantity, summaryAftAmount);
            }));
        }

        /// <summary>
        ///  根据报表数据是否为空，确定对应的报表菜单栏是否隐藏查询菜单
        /// </summary>
        public override void HideWindow()
        {
            // Passes true when no query has filled the list or the last response had no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }


    }
}
