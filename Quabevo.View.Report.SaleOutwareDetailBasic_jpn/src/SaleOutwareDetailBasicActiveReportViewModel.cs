/*
 * Drives a sales outbound detail report: it queries detail rows for the chosen dates and filters,
 * passes them to an ActiveReports template loaded from an embedded resource, builds a per-product
 * price chart with an analysis text, and exports to Excel with optional grouping. The selected
 * display configuration sets DisplayTableIndex, which the report receives as a visibility dataset
 * and which export uses to pick its grouping. InitTableData stores the response in _list and
 * DataSourceFirst. BuildChart then derives ChartParseSource and ChartSourceAll, which
 * InitParseText and ChangeArChartData read; only BuildChart assigns ChartParseSource. Setting
 * SelectedProduct rebuilds the chart series before the base setter stores the value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using  Quabevo.Data.Entity.QuabevoRequestInfo;

using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.SaleOutwareDetailBasic_jpn
{
    /// <summary>
    /// Exported through MEF under ISaleOutwareDetailBasicReportViewModel, so consumers resolve it
    /// by that interface and not by the concrete type.
    /// </summary>
    [Export(typeof(ISaleOutwareDetailBasicReportViewModel))]
    public class SaleOutwareDetailBasicActiveReportViewModel : PurchaseActiveReportViewModel, ISaleOutwareDetailBasicReportViewModel
    {
        /// <summary>
        /// Latest query result, shared by export, chart building and HideWindow; InitTableData
        /// replaces it as a whole, and it is the same instance as DataSourceFirst.
        /// </summary>
        private IList<SaleOutwareDetailDetailInfo> _list;
        /// <summary>
        /// Holds (statistical interval text, rows to print, total quantity, total amount) for
        /// PrintDataFill; ExportToXls rebuilds it on each export.
        /// </summary>
        private CommonTuple<string, IList<SaleOutwareDetailDetailInfo>, double, decimal> _currentInfo;

        /// <summary>
        /// Localized label naming where the report's data comes from.
        /// </summary>
        public override string DataSources
        {
            get { return ScreenViewModel.GetLanguageValue("OutWarehouseBillOrSaleOutWarehouseBill"); }
        }

        /// <summary>
        /// 是否初始化报表数据
        /// </summary>
        private bool _initState = true;

        /// <summary>
        /// 显示配置集合
        /// </summary>
        private readonly List<string> _displayConfigList = new List<string>()
        {
            ScreenViewModel.GetLanguageValue("Default"), ScreenViewModel.GetLanguageValue("StatisticalFromProduct"), ScreenViewModel.GetLanguageValue("StatisticalFromCustomer"),
        };

        /// <summary>
        /// Starts at the localized "Default" entry so that it agrees with DisplayTableIndex's
        /// initial value of 0.
        /// </summary>
        private string _selectedDisplayConfig = ScreenViewModel.GetLanguageValue("Default");

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="objects"></param>
        public SaleOutwareDetailBasicActiveReportViewModel(object objects)
        {
            // The constructor ignores its argument and only sets the report name.
            ReportName = "SaleOutwareDetailBasic";
        }

        /// <summary>
        /// 当前类型报表　自己的静态模板
        /// </summary>
        public override Stream ReportStream
        {
            // The resource name is the assembly name followed by
            // ".ActiveReportSaleOutwareDetailBasic.rdlx"; if no resource has that name,
            // GetManifestResourceStream returns null.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSaleOutwareDetailBasic.rdlx", GetType().Assembly.GetName().Name)); }
        }

        /// <summary>
        /// 图表数据源;(商品名称 日期 价格)
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 分析文本的临时数据源
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                // Runs before base.SelectedProduct is assigned, so the chart series is built from
                // the new value while the getter still returns the old one.
                ChangeArChartData(value);
                base.SelectedProduct = value;
            }
        }

        /// <summary>
        /// 当前报表显示的table 下标
        /// </summary>
        public int DisplayTableIndex { get; private set; }

        /// <summary>
        /// 显示配置
        /// </summary>
        public IList<string> DisplayConfigList
        {
            get
            {
                return _displayConfigList;
            }
        }

        /// <summary>
        /// 选中的显示配置
        /// </summary>
        public string SelectedDisplayConfig
        {
            get
            {
                return _selectedDisplayConfig;
            }
            set
            {
                _selectedDisplayConfig = value;
                // Matches against the localized strings used in the display list, giving 0 for
                // default, 1 for by product and 2 for by customer; any other text falls back to 0.
                // The setter raises no change notification and does not refresh the report.
                if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("Default"))
                {
                    DisplayTableIndex = 0;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
                {
                    DisplayTableIndex = 1;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromCustomer"))
                {
                    DisplayTableIndex = 2;
                }
                else
                {
                    DisplayTableIndex = 0;
                }
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Gives _currentInfo a non-null empty row list before any export has filled it.
            _currentInfo = new CommonTuple<string, IList<SaleOutwareDetailDetailInfo>, double, decimal>
            {
                Second = new List<SaleOutwareDetailDetailInfo>()
            };

            // DataSourceFirst and _list point to one empty list until the first query returns.
            DataSourceFirst = _list = new List<SaleOutwareDetailDetailInfo>();
            InitStoreRooms(false);
            InitProjects();
            //动态加载配置信息
            InitReport();
        }

        /// <summary>
        /// Runs only when a condition was passed in: it filters on that product, sets the range
        /// from January 1 of the current year to today, and clears PassConditionInfo so it runs
        /// once before querying.
        /// </summary>
        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => SelectedProds);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }

        /// <summary>
        /// 动态添加配置属性
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            // Base entries are added first; the entries below are appended in the order they are
            // listed.
            base.InitialBaseVisibilityDictionary();
            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("BillNo"), ScreenViewModel.GetLanguageValue("BillNo")));

            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel")));

            //初始化自定义列
            var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // Indexes the first five product custom-property entries directly, so fewer than five
            // throws ArgumentOutOfRangeException. Entries with an empty name get no column; those
            // that have one are mapped to ProdPropValue1 through ProdPropValue5 and passed false
            // as the third argument.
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

            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UnitPrice"), ScreenViewModel.GetLanguageValue("UnitPrice")));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SaleAmount"), ScreenViewModel.GetLanguageValue("SaleAmount")));
            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), false));

            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Contacter"), ScreenViewModel.GetLanguageValue("Contacter")));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Telephone"), ScreenViewModel.GetLanguageValue("Telephone")));

            //数据的列头对应报表参数列头
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Project"), ScreenViewModel.GetLanguageValue("Project"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Agent"), ScreenViewModel.GetLanguageValue("Agent"), false));
        }

        /// <summary>
        /// 向报表传入数据源
        /// </summary>
        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            // The handler answers only requests for DataSource1. Unknown dataset names return
            // without setting args.Data.
            LocateDataSource += (sender, args) =>
                {
                    if (args.DataSourceName != "DataSource1") return;
                    switch (args.DataSetName)
                    {
                        case "DataSet_Visibility":
                            // One row carries DisplayTableIndex to the template, so the template
                            // can choose among its three tables.
                            var reportVisiltity = new List<ReportVisility> { new ReportVisility { ShowIndex = DisplayTableIndex } };
                            args.Data = reportVisiltity;
                            break;
                        case "DataSet_CustomProp":
                            // Reads the custom-property names again on each request, which also
                            // requires at least five entries; slot n fills PropValuen.
                            var infos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                            var prodCustomProp = new ProdCustomProp
                            {
                                PropValue1 = infos[0].PropName,
                                PropValue2 = infos[1].PropName,
                                PropValue3 = infos[2].PropName,
                                PropValue4 = infos[3].PropName,
                                PropValue5 = infos[4].PropName
                            };
                            args.Data = new List<ProdCustomProp> { prodCustomProp };
                            break;
                        default:
                            return;
                    }
                };
        }

        private void InitCurrentInfoForXls(string summaryDate, IList<SaleOutwareDetailDetailInfo> infos, double summaryQuantity, decimal summaryAmount)
        {
            // Replaces the tuple rather than changing it, so PrintDataFill gets the values
            // computed by this export.
            _currentInfo = new CommonTuple<string, IList<SaleOutwareDetailDetailInfo>, double, decimal>(summaryDate, infos, summaryQuantity, summaryAmount);
        }

        public override void ExportToXls()
        {
            var summaryDate = string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate);
            var moduleType = ModuleType.Report_SaleOutwareDetailBasicOfDefault;
            // With no rows, nothing is exported; this also keeps the First() calls below from
            // throwing on an empty sequence.
            if (_list.Count == 0)
            {
                return;
            }

            IList<SaleOutwareDetailDetailInfo> summaryInfos = new List<SaleOutwareDetailDetailInfo>();
            double summaryQuantity = 0;
            decimal summaryAmount = 0;
            double subtotalQuantity = 0;
            decimal subtotalAmount = 0;

            // Grand totals add every row, with a null Quantity counted as 0. Cases 1 and 2 also
            // insert a subtotal row after each run of equal keys. Example for case 1 with sorted
            // rows A(qty 2, amt 10), A(3, 5), B(1, 4): output is A, A, subtotal(5, 15), B,
            // subtotal(1, 4), with grand totals 6 and 19.
            switch (DisplayTableIndex)
            {
                case 0:
                    moduleType = ModuleType.Report_SaleOutwareDetailBasicOfDefault;
                    foreach (var info in _list)
                    {
                        summaryQuantity += info.Quantity ?? 0;
                        summaryAmount += info.Amount;
                    }
                    InitCurrentInfoForXls(summaryDate, _list, summaryQuantity, summaryAmount);
                    break;
                case 1:
                    moduleType = ModuleType.Report_SaleOutwareDetailBasicOfProd;
                    // Sorts by product name then custom number, but runs are split on ProdCustomNo
                    // only; the deferred query is enumerated twice, once by First() and once by
                    // foreach.
                    var list1 = _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);
                    var nextNo1 = list1.First().ProdCustomNo;
                    foreach (var info in list1)
                    {
                        summaryQuantity += info.Quantity ?? 0;
                        summaryAmount += info.Amount;

                        // nextNo1 holds the previous row's key, so a change of key closes the
                        // running subtotal before the current row is counted.
                        if (nextNo1 == info.ProdCustomNo)
                        {
                            subtotalQuantity += info.Quantity ?? 0;
                            subtotalAmount += info.Amount;
                        }
                        else
                        {
                            // A subtotal row is marked by placing the localized label in
                            // ProdCustomNo; the counters then restart from the current row's
                            // values.
                            summaryInfos.Add(new SaleOutwareDetailDetailInfo { ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"), Quantity = subtotalQuantity, Amount = subtotalAmount });
                            subtotalQuantity = 0;
                            subtotalAmount = 0;
                            subtotalQuantity += info.Quantity ?? 0;
                            subtotalAmount += info.Amount;
                        }
                        nextNo1 = info.ProdCustomNo;
                        summaryInfos.Add(info);
                    }
                    // Closes the last run, so one subtotal row is always appended after the final
                    // group.
                    summaryInfos.Add(new SaleOutwareDetailDetailInfo { ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"), Quantity = subtotalQuantity, Amount = subtotalAmount });
                    InitCurrentInfoForXls(summaryDate, summaryInfos, summaryQuantity, summaryAmount);
                    break;
                case 2:
                    moduleType = ModuleType.Report_SaleOutwareDetailBasicOfCustomer;
                    // Same run-and-subtotal logic as case 1, keyed on CustomerName, with the label
                    // stored in CustomerName.
                    var list2 = _list.OrderBy(x => x.CustomerName);
                    var nextNo2 = list2.First().CustomerName;
                    foreach (var info in list2)
                    {
                        summaryQuantity += info.Quantity ?? 0;
                        summaryAmount += info.Amount;

                        if (nextNo2 == info.CustomerName)
                        {
                            subtotalQuantity += info.Quantity ?? 0;
                            subtotalAmount += info.Amount;
                        }
                        else
                        {
                            summaryInfos.Add(new SaleOutwareDetailDetailInfo { CustomerName = ScreenViewModel.GetLanguageValue("SubAggregate"), Quantity = subtotalQuantity, Amount = subtotalAmount });
                            subtotalQuantity = 0;
                            subtotalAmount = 0;
                            subtotalQuantity += info.Quantity ?? 0;
                            subtotalAmount += info.Amount;
                        }
                        nextNo2 = info.CustomerName;
                        summaryInfos.Add(info);
                    }

                    summaryInfos.Add(new SaleOutwareDetailDetailInfo { CustomerName = ScreenViewModel.GetLanguageValue("SubAggregate"), Quantity = subtotalQuantity, Amount = subtotalAmount });
                    InitCurrentInfoForXls(summaryDate, summaryInfos, summaryQuantity, summaryAmount);
                    break;
            }

            // Prepares the system print file for this module type before the template lookup.
            PrintDataHelper.CheckSystemFile(moduleType);

            // The template is matched by the enum's name; if none matches, the export ends quietly
            // after the totals were computed.
            var printTemplate = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (printTemplate == null)
                return;
            // PrintDataFill receives the module type and _currentInfo, so the rows and totals
            // prepared above feed the spreadsheet.
            var printBuilder = new PrintBuilder(printTemplate, SelfView, new Quabevo.View.Report.SaleOutwareDetailBasic_jpn.CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            // The file name is "Abizbest_" followed by the current local time in yyyyMMddHHmmss
            // format.
            printBuilder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        public override void HideWindow()
        {
            // Hides the report view when there is no data, whether the list is null or empty.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        public override void InitTableData()
        {
            // Dates are sent as yyyy-MM-dd strings; each filter string comes from the base helper
            // methods.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string prodNos = GetFilterProdNos();
            string catCodes = GetFilterProdCatCodes();
            string customers = GetFilterCustomers();
            string projects = GetFilterProjects();
            string storeRoom = GetFilterStoreRooms();

            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetSaleOutwareDetailDetail(startDate, endDate, catCodes, prodNos, customers, projects, storeRoom, null, null),
                x => x.SaftyInvoke<QuabevoSaleOutwareDetailDetailInfoResponse>(quabevoResponse =>
                {
                    // Assigned inside the response callback, so _list changes only after a
                    // successful typed response arrives.
                    DataSourceFirst = _list = quabevoResponse.Infos;
                }));
        }

        public override void BuildChart()
        {
            var filterInfos = ProdNameHandler(_list.ToList());
            // Total amount per product name, sorted by amount from largest to smallest;
            // InitParseText reads this.
            ChartParseSource = filterInfos.GroupBy(c => c.ProdName).Select(g =>
                new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount)))
                .OrderByDescending(x => x.Value).ToList();
            // Drops rows whose amount is zero or below, then keeps one point per (product, bill
            // date) holding the lowest unit price. For example, two rows of one product on one
            // date priced 120 and 100 give a single point of 100.
            ChartSourceAll = filterInfos.Where(c => c.Amount > 0)
                .GroupBy(c => new { c.ProdName, c.BillDate })
                .Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice))))
                .ToList();
            // Distinct product names, sorted, for the product picker.
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();
            // If the current selection is no longer listed, the first product is chosen, or null
            // when the list is empty. This goes through the property setter, which already
            // rebuilds the series once.
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                // Rebuilds the series for the kept selection, since the setter above runs only
                // when the selection changed.
                ChangeArChartData(SelectedProduct);
            }
            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);
        }

        /// <summary>
        /// 点击选中商品改变导航图的数据
        /// </summary>
        /// <param name="selectedProduct"></param>
        private void ChangeArChartData(string selectedProduct)
        {
            // When BuildChart has not run yet, ArChartSource is left as it is, but a change
            // notification is still raised.
            if (ChartSourceAll != null)
            {
                var showBuildChartData =
                    ChartSourceAll.Where(p => p.First.Equals(selectedProduct)).ToList();

                // Points are ordered by the date string, so the order is textual rather than by
                // calendar date.
                var navChartData =
                    showBuildChartData.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third))
                        .OrderBy(x => x.Key)
                        .ToList();
                // A new list is created each time, so the bound chart gets a fresh instance along
                // with the notification below.
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var pair in navChartData)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo { Date = pair.Key, Amount = pair.Value, ProdName = selectedProduct });
                }
            }
            NotifyOfPropertyChange(() => ArChartSource);
        }

        public override void InitParseText()
        {
            var dataFrom = ScreenViewModel.GetLanguageValue("InputDataFrom") + ScreenViewModel.GetLanguageValue("OutBill");
            // With no product totals, the third localized template is used, giving only the range,
            // product count and data origin.
            if (ChartParseSource.Count > 0)
            {
                var maxProdAmount = ChartParseSource.Max(x => x.Value);
                // Every product sharing the highest amount is included, and MargeStrBySign joins
                // their names.
                var maxprodNameList = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                var maxProdName = MargeStrBySign(maxprodNameList);
                var sum = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products, or all products when none
                // are selected.
                var firstPart = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText1"), StartDate.ToString("yyyy年MM月dd日"),
                                              EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, sum);

                // The share is the top amount as a percentage of the total, rounded to two places
                // away from zero; for example 300 of 1200 gives 25.
                if (sum > 0)
                {
                    ChartText = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText2"), firstPart, maxProdName, maxProdAmount, sum == 0 ? 0 : Math.Round(maxProdAmount * 100 / sum, 2, MidpointRounding.AwayFromZero), dataFrom,
                                              GetMoreAdd(maxprodNameList));
                }
                else
                {
                    // When the total is zero or negative, only the first sentence and the data
                    // origin are shown.
                    ChartText = string.Format("{0}。{1}", firstPart, dataFrom);
                }
            }
            else
            {
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText3"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                                          SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, dataFrom);
            }
        }
    }
}
