/*
 * Runs a purchase price trend report: it queries prices for a date range and product, category and
 * supplier filters, and shows them in an ActiveReports layout with a price chart. When it starts
 * without a passed condition, OnInitialize queries at once. With a passed condition, OnActivate
 * makes the passed product the only filter, sets the current-year range and then queries. The
 * response handler in InitTableData replaces the rows, chart points and trend product list, and
 * stores the summary text and rows in _currentInfo. ExportToXls hands that tuple to one of two
 * data-fill classes, chosen by ReportTypeSelectedIndex.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Caliburn.Micro;
using GrapeCity.ActiveReports;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Core.Infrastructure;
using Quabevo.View.PrintData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.ProdPriceTrendAnalysis
{
    public class ProdPriceTrendAnalysisActiveReportViewModel :
        PurchaseActiveReportViewModel, IProdPriceTrendAnalysisActiveReportViewModel
    {
        /// <summary>
        /// Sent with the query and given to the layout as ShowIndex. In ExportToXls, 0 picks the
        /// price trend module and any other value picks the enter-warehouse trace module.
        /// </summary>
        private int _reportTypeSelectedIndex;

        /// <summary>
        /// Holds one entry, so a bound selector can only choose index 0 unless ReportTypes is
        /// replaced.
        /// </summary>
        private ObservableCollection<string> _reportTypes =
            new ObservableCollection<string>
            {
                ScreenViewModel.GetLanguageValue("PurhcaseOrderBill")
            };

        /// <summary>
        /// Rows of the last response; the same list is also DataSourceFirst and the Second of
        /// _currentInfo. HideWindow reads it to decide whether to hide the report.
        /// </summary>
        private IList<PurchaseProdPriceTrendAnalysisInfo> _list;

        /// <summary>
        /// Product custom number picked in the trend product selector; null means the next response
        /// selects the first product.
        /// </summary>
        string _trendSelectedProduct;

        /// <summary>
        /// True only while the response handler assigns TrendSelectedProduct, so that assignment
        /// does not start another query.
        /// </summary>
        bool _isTriggerByCode;

        /// <summary>
        /// Summary text and rows for export. It is created in OnInitialize with an empty list, so
        /// an export before any response has no detail rows.
        /// </summary>
        CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>>
            _currentInfo;

        /// <summary>
        /// The argument is not used; only ReportName is set.
        /// </summary>
        public ProdPriceTrendAnalysisActiveReportViewModel(object objects)
        {
            ReportName = "ProdPriceTrendAnalysis";
        }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is built from the assembly name: an assembly named X looks up
                // "X.ActiveReportProdPriceTrendAnalysis.rdlx". GetManifestResourceStream returns
                // null if no resource has that name.
                return GetType().Assembly.GetManifestResourceStream(string.Format(@"{0}.ActiveReportProdPriceTrendAnalysis.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        public override string DataSources
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("PurhcaseOrderBill");
            }
        }

        public ObservableCollection<string> ReportTypes
        {
            get { return _reportTypes; }
            set
            {
                _reportTypes = value;
                NotifyOfPropertyChange(() => ReportTypes);
            }
        }

        public int ReportTypeSelectedIndex
        {
            get
            {
                return _reportTypeSelectedIndex;
            }
            set
            {
                _reportTypeSelectedIndex = value;
                NotifyOfPropertyChange(() => ReportTypeSelectedIndex);
            }
        }

        public bool IsShowTrendProductSource
        {
            get
            {
                // False when the list is null or empty.
                return TrendProductSource != null && TrendProductSource.Count > 0;
            }
        }

        public IList<ProdReportInfo> TrendProductSource
        {
            get;
            set;
        }

        public string TrendSelectedProduct
        {
            get { return _trendSelectedProduct; }
            set
            {
                _trendSelectedProduct = value;
                // A change made by the user re-runs the query with the new product. The handler's
                // own assignment is skipped by the flag.
                if (!_isTriggerByCode)
                {
                    InitTableData();
                }
            }
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));

            // Needs at least five custom-property entries with module type 0, or the indexes below
            // throw. A product property column is offered only when its name is non-empty.
            var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => (int)info.ModuleType == 0).ToList();
            if (!infos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[0].PropName, "ProdPropValue1", false));
            }
            if (!infos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[1].PropName, "ProdPropValue2", false));
            }
            if (!infos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[2].PropName, "ProdPropValue3", false));
            }
            if (!infos[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[3].PropName, "ProdPropValue4", false));
            }
            if (!infos[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(infos[4].PropName, "ProdPropValue5", false));
            }
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("BillNo"), ScreenViewModel.GetLanguageValue("BillNo"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Supplier"), ScreenViewModel.GetLanguageValue("Supplier"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Project"), ScreenViewModel.GetLanguageValue("Project"), false));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Second starts as an empty list, not null, so the data-fill GetData can loop over it
            // before the first response.
            _currentInfo = new CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>>()
            {
                Second = new List<PurchaseProdPriceTrendAnalysisInfo>()
            };
            _list = new List<PurchaseProdPriceTrendAnalysisInfo>();
            DataSourceFirst = _list;
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            NotifyOfPropertyChange(() => ArChartSource);
            InitProjects();
            InitReport();

            // With a passed condition, the query is left to OnActivate, which first applies that
            // condition.
            if (PassConditionInfo == null)
            {
                Report(needQuery: true);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo == null)
            {
                return;
            }
            // The passed condition is read as a ProdInfo and replaces all selected products.
            SelectedProds.Clear();
            SelectedProds.Add(PassConditionInfo as ProdInfo);

            var now = DateTime.Now;
            // The range runs from January 1 of the current year to today's date, with no time
            // part.
            StartDate = new DateTime(now.Year, 1, 1);
            EndDate = now.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);

            // Cleared before querying, so a later activation does not apply the same product and
            // range again.
            PassConditionInfo = null;

            Report(needQuery: true);
        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // Answers only requests for DataSource1. It returns data for three named datasets; any
            // other name leaves args.Data as it is.
            LocateDataSource += (object sender, LocateDataSourceEventArgs args) =>
            {
                if (args.DataSourceName != "DataSource1")
                {
                    return;
                }

                switch (args.DataSetName)
                {
                    case "DataSet_Visibility":
                        List<ReportVisility> visilities = new List<ReportVisility>
                        {
                            new ReportVisility()
                            {
                                ShowIndex=ReportTypeSelectedIndex
                            }
                        };
                        args.Data = visilities;
                        break;
                    case "DataSet_ProdCustomProp":
                        // Same five-entry requirement as InitialBaseVisibilityDictionary;
                        // PropValue1 to PropValue5 take the names in list order.
                        var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => (int)info.ModuleType == 0).ToList();
                        var list = new ProdCustomProp()
                        {
                            PropValue1 = infos[0].PropName,
                            PropValue2 = infos[1].PropName,
                            PropValue3 = infos[2].PropName,
                            PropValue4 = infos[3].PropName,
                            PropValue5 = infos[4].PropName
                        };
                        args.Data = new List<ProdCustomProp> { list };
                        break;
                    case "DataSet_ReportInfos_2":
                        var src1 = new List<ActiiveRePortsReportInfo>();
                        src1.Add(new ActiiveRePortsReportInfo()
                        {
                            ChartText = ChartText,
                            ReportText = TimeSegments + ScreenViewModel.GetLanguageValue("InputDataFrom") + ScreenViewModel.GetLanguageValue("EnterBill")
                        });

                        args.Data = src1;
                        break;
                }

            };
        }

        public override void InitTableData()
        {
            // Dates go to the request as yyyy-MM-dd strings, so any time part is dropped.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string catCode = GetFilterProdCatCodes();
            string prodNos = GetFilterProdNos();
            string supplierNos = GetFilterSupplierNos();

            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetProdPriceTrendAnalysis(startDate, endDate,
                catCode, prodNos, supplierNos, ReportTypeSelectedIndex, TrendSelectedProduct), x =>
                {
                    x.SaftyInvoke<QuabevoPurchaseProdPriceTrendAnalysisInfoResponse>(i =>
                    {
                        // The response list replaces the table source and _list in one assignment.
                        DataSourceFirst = _list = i.Infos;

                        ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                        // Missing chart prices count as an empty list, which leaves the chart with
                        // no points.
                        var ps = i.ProdPrices ?? new List<QuabevoPurchaseProdPriceTrendChartInfo>();
                        foreach (var p in ps)
                        {
                            ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                            {
                                Date = p.PurchaseOrderDate,
                                Amount = p.UnitPrice,
                                ProdName = p.ProdName
                            });
                        }
                        NotifyOfPropertyChange(() => ArChartSource);

                        // A null product list becomes empty, so IsShowTrendProductSource turns
                        // false and the lookups below find nothing.
                        TrendProductSource = i.ProdNames ?? new List<ProdReportInfo>();
                        NotifyOfPropertyChange(() => TrendProductSource);
                        NotifyOfPropertyChange(() => IsShowTrendProductSource);

                        _isTriggerByCode = true;

                        // A previous selection stays only if the new list still holds its custom
                        // number. For example, if "A01" was picked and is gone, the selection
                        // becomes null, and the next response picks the first product.
                        var selectedProd = TrendSelectedProduct == null ?
                           TrendProductSource.FirstOrDefault() :
                           TrendProductSource.FirstOrDefault(r => r.ProdCustomNo == TrendSelectedProduct);

                        TrendSelectedProduct = selectedProd == null ? null : selectedProd.ProdCustomNo;
                        NotifyOfPropertyChange(() => TrendSelectedProduct);

                        _isTriggerByCode = false;

                        // The format resource receives StartDate and EndDate as arguments 0 and 1.
                        InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate), _list);
                    });
                });
        }

        public override void BuildChart()
        {
        }

        public override void InitParseText()
        {
            // Only notifies the view; ChartText itself is not computed here.
            NotifyOfPropertyChange(() => ChartText);
        }

        public override void HideWindow()
        {
            // Passes true when there are no rows, whether _list is null or empty.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseProdPriceTrendAnalysisInfo> infos)
        {
            _currentInfo.First = summaryDate;
            _currentInfo.Second = infos;
        }

        public override void ExportToXls()
        {
            // This choice of module must match the choice of fill class below, since the template
            // and the column metadata both come from the module.
            ModuleType moduleType = ReportTypeSelectedIndex == 0 ? ModuleType.Report_ProdPriceTrendAnalysis : ModuleType.Report_PurchaseEnterwarehouseTraceBasic;
            PrintDataHelper.CheckSystemFile(moduleType);
            var printTemplateInfo = PrintDataHelper.PrinteTemplates.FirstOrDefault(
                x => x.Module == moduleType.ToString());
            // With no template for the module, the export ends without a message.
            if (printTemplateInfo == null)
            {
                return;
            }

            IPrintDataFill printDataFill;

            if (ReportTypeSelectedIndex == 0)
            {
                printDataFill = new CustomOutput.PurchasePrintDataFill(moduleType, _currentInfo, MessagePopUpPanel);
            }
            else
            {
                // The other fill class receives the same tuple and builds its own column types.
                printDataFill = new PurchaseEnterwarehouseTraceBasic.CustomOutput.EnterwareHousePrintDataFill(moduleType, _currentInfo, MessagePopUpPanel);
            }

            var bulider = new PrintBuilder(printTemplateInfo, SelfView, printDataFill);
            bulider.LoadspreadSheet(VisibilityDictionary);
            // The file name is a fixed prefix plus a yyyyMMddHHmmss timestamp, so two exports in
            // the same second get the same name.
            bulider.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }
    }
}
