/*
 * Loads purchase order detail rows for the chosen date range and filters, feeds them to an
 * embedded ActiveReports layout, builds a per-product chart with summary text, and exports an
 * Excel sheet with optional subtotals. The display mode in SelectedDisplayConfig drives three
 * things together: DisplayTableIndex handed to the layout, the total flag sent with the query, and
 * the grouping used by ExportToXls. InitTableData fills _list, which HideWindow, BuildChart and
 * ExportToXls read afterwards. BuildChart must run before InitParseText, because only BuildChart
 * creates ChartParseSource. Column visibility entries and custom property captions both come from
 * the custom property list held by the home report manager.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report;
using Quabevo.View.Report.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using AViewInterface=Quabevo.View.Interface;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using GrapeCity.ActiveReports;
using Quabevo.View.Report.ProductOrderJournal_jpn.CustomOutput;
namespace Quabevo.View.Report.ProductOrderJournal
{
    public class ProductOrderJournalActiveReportViewModel : PurchaseActiveReportViewModel, IProductOrderJournalActiveReportViewModel, AViewInterface.Report.ViewModels.IChartReportViewModel
    {
        /// <summary>
        /// Latest query result. It is also assigned to DataSourceFirst, so the report and this
        /// class read the same list instance.
        /// </summary>
        private IList<ProductOrderJournalAccountDetailInfo> _list;
        private string _selectedDisplayConfig;
        /// <summary>
        /// Data handed to the Excel export: summary interval text, rows to print (including
        /// subtotal rows), total quantity and total amount.
        /// </summary>
        private CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, decimal> _currentInfo;
        private bool _initState = true;

        public override string DataSources
        {
            get { return ScreenViewModel.GetLanguageValue("PurhcaseOrderBill"); }
        }

        public ProductOrderJournalActiveReportViewModel(object objects)
        {
            ReportName = "ProductOrderJournal";

            InitialReport();
        }

        public override Stream ReportStream
        {
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductOrderJournal.rdlx", GetType().Assembly.GetName().Name)); }
        }

        /// <summary>
        /// Set only by the SelectedDisplayConfig setter and passed to the layout through the
        /// DataSet_Visibility data set.
        /// </summary>
        public int DisplayTableIndex
        {
            get;
            private set;
        }

        public IList<string> DisplayConfigList
        {
            get;
            set;
        }

        public string SelectedDisplayConfig
        {
            get { return _selectedDisplayConfig; }
            // Matches against localized captions, so the value must come from DisplayConfigList or
            // the same language keys. Default maps to 0, by product to 1, by supplier to 2 and by
            // project to 3; any other text also falls back to 0.
            set
            {
                _selectedDisplayConfig = value;
                if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("Default"))
                {
                    DisplayTableIndex = 0;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
                {
                    DisplayTableIndex = 1;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromSupplier"))
                {
                    DisplayTableIndex = 2;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
                {
                    DisplayTableIndex = 3;
                }
                else
                {
                    DisplayTableIndex = 0;
                }
            }
        }

        /// <summary>
        /// Uses the same mapping as DisplayTableIndex, but the default or an unrecognized mode
        /// yields an empty string instead of a number. InitTableData sends this flag with the
        /// query.
        /// </summary>
        private string GetFilterTotalFlag()
        {
            if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("Default"))
            {
                return string.Empty;
            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
            {
                return "1";
            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromSupplier"))
            {
                return "2";
            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
            {
                return "3";
            }
            return string.Empty;
        }

        /// <summary>
        /// One entry per product and bill date: product name, bill date text, and the lowest unit
        /// price among that pair's rows whose amount is positive. BuildChart fills it.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll
        {
            get;
            set;
        }
        /// <summary>
        /// Total amount per product name, largest first. BuildChart fills it and InitParseText
        /// reads it.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource
        {
            get;
            set;
        }

        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                // The chart is rebuilt for the new product before the base property stores the
                // value.
                ChangeArChartData(value);
                base.SelectedProduct = value;

            }
        }
        /// <summary>
        /// 初始化字段显示选项
        /// </summary>
        private void InitialReport()
        {
            //设定显示模式
            DisplayConfigList = new List<string>() { ScreenViewModel.GetLanguageValue("Default"), ScreenViewModel.GetLanguageValue("StatisticalFromProduct"), ScreenViewModel.GetLanguageValue("StatisticalFromSupplier"), ScreenViewModel.GetLanguageValue("StatisticalFromProject") };
            // Assigned through the property so DisplayTableIndex is reset to 0 as well.
            SelectedDisplayConfig = ScreenViewModel.GetLanguageValue("Default");
        }
        /// <summary>
        /// 根据选择的产品Tab切换柱状图数据源
        /// </summary>
        /// <param name="selectedProduct"></param>
        private void ChangeArChartData(string selectedProduct)
        {
            // Before BuildChart has run this is null; ArChartSource then stays unchanged, but the
            // change notification is still raised.
            if (ChartSourceAll != null)
            {
                var list = ChartSourceAll.Where(p => p.First.Equals(selectedProduct)).ToList();

                // Bill dates are strings, so they are ordered as text. This gives date order only
                // when every date uses the same fixed-width format.
                var listByDate = list.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x => x.Key).ToList();

                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var item in listByDate)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Date = item.Key,
                        Amount = item.Value,
                        ProdName = selectedProduct,
                    });
                }
            }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Empty containers make HideWindow and ExportToXls see "no data" instead of null
            // before the first query returns.
            _currentInfo = new CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, decimal> { Second = new List<ProductOrderJournalAccountDetailInfo>() };
            DataSourceFirst = _list = new List<ProductOrderJournalAccountDetailInfo>();

            InitProjects();
            InitReport();
        }
        private void InitCurrentInfoForXls(string summaryDate, IList<ProductOrderJournalAccountDetailInfo> infos, double summaryQuantity, decimal summaryAmount = 0)
        {
            _currentInfo = new CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, decimal>(summaryDate, infos, summaryQuantity, summaryAmount);
        }
        public override void ExportToXls()
        {
            #region   原型设计

            // The localized format text receives the start and end dates as its two arguments.
            string summaryDate = string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate);

            var moduleType = ModuleType.Report_ProductOrderJournalOfDefault;
            // An empty result exports nothing. This return also lets the grouping branches below
            // call First() without an empty check.
            if (_list.Count == 0)
            {
                return;
            }

            List<ProductOrderJournalAccountDetailInfo> displayInfos = new List<ProductOrderJournalAccountDetailInfo>();
            double subTotalQuantity = 0.00, allTotalQuantity = 0.00;
            decimal subTotalAmount = 0, allTotalAmount = 0;

            // Each branch fills displayInfos and the grand totals, then stores them in
            // _currentInfo. The module type it picks selects the Excel template.
            if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("Default"))
            {
                moduleType = ModuleType.Report_ProductOrderJournalOfDefault;

                foreach (var item in _list)
                {
                    allTotalQuantity += item.Quantity ?? 0;
                    allTotalAmount += item.Amount;
                }
                displayInfos = _list.ToList();
                InitCurrentInfoForXls(summaryDate, displayInfos, allTotalQuantity, allTotalAmount);
            }
            else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
            {
                moduleType = ModuleType.Report_ProductOrderJournalOfProd;

                // Rows are sorted by product name and then custom number, but groups break
                // whenever the custom number changes. Example: custom numbers A, A, B with
                // quantities 2, 3, 4 give rows A(2), A(3), a subtotal of 5, B(4) and a subtotal of
                // 4; the grand total quantity is 9.
                var sortList = _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);

                string lastName = sortList.First().ProdCustomNo;
                foreach (var item in sortList)
                {
                    allTotalQuantity += item.Quantity ?? 0.0;
                    allTotalAmount += item.Amount;
                    // A missing Quantity counts as zero both here and in the grand total.
                    if (lastName == item.ProdCustomNo)
                    {
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    else
                    {
                        // A subtotal row for the finished group is inserted before the first row
                        // of the next group. Its label is written in the grouping column.
                        displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                        {
                            ProdCustomNo = "小计",
                            Quantity = subTotalQuantity,
                            Amount = subTotalAmount
                        });
                        subTotalQuantity = 0.0;
                        subTotalAmount = 0;
                        // The counters restart with the current row's values, so the row that
                        // opened the new group is counted in that group.
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    lastName = item.ProdCustomNo;
                    displayInfos.Add(item);
                }
                // The last group never meets a change of key, so its subtotal is added after the
                // loop.
                displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                {
                    ProdCustomNo = "小计",
                    Quantity = subTotalQuantity,
                    Amount = subTotalAmount
                });
                InitCurrentInfoForXls(summaryDate, displayInfos, allTotalQuantity, allTotalAmount);
            }
            else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromSupplier"))
            {
                moduleType = ModuleType.Report_ProductOrderJournalOfSupplier;

                // Groups by supplier name: equal names form one group, and a subtotal follows each
                // group.
                var sortList = _list.OrderBy(x => x.SupplierName);

                string lastName = sortList.First().SupplierName;
                foreach (var item in sortList)
                {
                    allTotalQuantity += item.Quantity ?? 0.0;
                    allTotalAmount += item.Amount;
                    if (lastName == item.SupplierName)
                    {
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    else
                    {
                        displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                        {
                            SupplierName = "小计",
                            Quantity = subTotalQuantity,
                            Amount = subTotalAmount
                        });
                        subTotalQuantity = 0.0;
                        subTotalAmount = 0;
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    lastName = item.SupplierName;
                    displayInfos.Add(item);
                }
                displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                {
                    SupplierName = "小计",
                    Quantity = subTotalQuantity,
                    Amount = subTotalAmount
                });
                InitCurrentInfoForXls(summaryDate, displayInfos, allTotalQuantity, allTotalAmount);
            }
            else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
            {
                moduleType = ModuleType.Report_ProductOrderJournalOfProject;

                // Same subtotal pattern as the supplier branch, grouped by project name.
                var sortList = _list.OrderBy(x => x.ProjectName);

                string lastName = sortList.First().ProjectName;
                foreach (var item in sortList)
                {
                    allTotalQuantity += item.Quantity ?? 0.0;
                    allTotalAmount += item.Amount;
                    if (lastName == item.ProjectName)
                    {
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    else
                    {
                        displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                        {
                            ProjectName = "小计",
                            Quantity = subTotalQuantity,
                            Amount = subTotalAmount
                        });
                        subTotalQuantity = 0.0;
                        subTotalAmount = 0;
                        subTotalQuantity += item.Quantity ?? 0.0;
                        subTotalAmount += item.Amount;
                    }
                    lastName = item.ProjectName;
                    displayInfos.Add(item);
                }
                displayInfos.Add(new ProductOrderJournalAccountDetailInfo
                {
                    ProjectName = "小计",
                    Quantity = subTotalQuantity,
                    Amount = subTotalAmount
                });

                InitCurrentInfoForXls(summaryDate, displayInfos, allTotalQuantity, allTotalAmount);
            }

            // Runs before the template lookup, which is made by the module type's name.
            PrintDataHelper.CheckSystemFile(moduleType);

            var selectedPrintTemplate=PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            // If no template exists for this module, the export silently does nothing.
            if (selectedPrintTemplate == null)
            {
                return;
            }
            // PrintDataFill gets the module type and _currentInfo, so the template receives the
            // rows and totals built above. LoadspreadSheet also gets the column visibility
            // settings.
            var printBuilder1 = new PrintBuilder(selectedPrintTemplate, SelfView, new PrintDataFill(moduleType, _currentInfo,this.MessagePopUpPanel));
            printBuilder1.LoadspreadSheet(VisibilityDictionary);
            // The output name gets a timestamp down to the second, so repeated exports get
            // different names.
            printBuilder1.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));

            #endregion
        }
        /// <summary>
        /// 打开面板和新查询数据时判断数据来源
        /// </summary>
        public override void HideWindow()
        {
            // Passes true when no rows are loaded, whether the list is null or empty.
            HideReportViewByThreeState(_list == null || _list.Any()==false);
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            // Entries are appended after the base entries, in the order added here and in
            // InitCustomProp. Of the fixed columns, only specification model, unit price and
            // amount get true as the third argument.
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));

            InitCustomProp();
        }
        /// <summary>
        /// 初始化属性显示配置
        /// </summary>
        private void InitCustomProp()
        {
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("DeliveryDeadlineDate"), ScreenViewModel.GetLanguageValue("DeliveryDeadlineDate"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("DeliveryAddress"), ScreenViewModel.GetLanguageValue("DeliveryAddress"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SupplierContacterName"), ScreenViewModel.GetLanguageValue("SupplierContacterName"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SupplierMobile"), ScreenViewModel.GetLanguageValue("SupplierMobile"), false));


            //产品自定义属性
            var propInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // Product custom properties are read by position, so the list must hold at least five
            // of them. A slot with an empty name adds no column; a named slot is keyed
            // "ProdPropValue" plus its position.
            if (!propInfos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(propInfos[0].PropName, "ProdPropValue1", false));
            }
            if (!propInfos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(propInfos[1].PropName, "ProdPropValue2", false));
            }
            if (!propInfos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(propInfos[2].PropName, "ProdPropValue3", false));
            }
            if (!propInfos[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(propInfos[3].PropName, "ProdPropValue4", false));
            }
            if (!propInfos[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(propInfos[4].PropName, "ProdPropValue5", false));
            }


            // These three are added after the product custom property columns and before the order
            // custom property columns.
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UnitPrice"), ScreenViewModel.GetLanguageValue("UnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Amount"), ScreenViewModel.GetLanguageValue("Amount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PurchaseProductRemark"), ScreenViewModel.GetLanguageValue("PurchaseProductRemark"), false));

            //订单自定义属性

            var orderPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.OrderBillCustomPropInfo).ToList();
            // Order custom properties follow the same positional rule with three slots, keyed
            // "PurchasePropValue" plus the position.
            if (!orderPropInfos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(orderPropInfos[0].PropName, "PurchasePropValue1", false));
            }
            if (!orderPropInfos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(orderPropInfos[1].PropName, "PurchasePropValue2", false));
            }
            if (!orderPropInfos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(orderPropInfos[2].PropName, "PurchasePropValue3", false));
            }
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OurName"), ScreenViewModel.GetLanguageValue("OurName"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OurContacterName"), ScreenViewModel.GetLanguageValue("OurContacterName"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OurTelNo"), ScreenViewModel.GetLanguageValue("OurTelNo"), false));
        }

        /// <summary>
        /// 初始化查询所得数据
        /// </summary>
        public override void InitTableData()
        {
            // All filter values are read here, before the request is sent, and the request lambda
            // captures them.
            var startDate = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            var catCode = GetFilterProdCatCodes();
            var prodNos = GetFilterProdNos();
            var supplierNos = GetFilterSupplierNos();
            var projects = GetFilterProjects();
            var totalFlag = GetFilterTotalFlag();
            // The first lambda builds the query from the captured values. The second lambda
            // receives the response and passes it to Initialize.
            this.QuabevoRequest(() =>
            {
                return QuabevoReportRequestInfo.GetProductOrderJournalOfDefault(startDate, endDate, catCode, prodNos, supplierNos, projects, totalFlag, null, null);
            }, x =>
            {
                x.SaftyInvoke<QuabevoProductOrderJournalAccountDetailInfoResponse>(Initialize);
            });


            void Initialize(QuabevoProductOrderJournalAccountDetailInfoResponse quabevoResponse)
            {
                // The response list replaces both the report data source and _list, which the
                // chart, summary text and export read next.
                DataSourceFirst = _list = quabevoResponse.Infos;
            }

        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            // The handler supplies extra named data sets that the layout asks for from
            // DataSource1. Any other data set name leaves args.Data unset.
            LocateDataSource += (object sender, LocateDataSourceEventArgs args) =>
            {
                if (args.DataSourceName != "DataSource1")
                    return;
                switch (args.DataSetName)
                {
                    case "DataSet_Visibility":
                        // A single-row data set carries DisplayTableIndex, so the layout can tell
                        // which display mode is active.
                        var viewModel = new List<ReportVisility>
                            {
                                new ReportVisility
                                {
                                    ShowIndex=DisplayTableIndex,
                                }
                            };
                        args.Data = viewModel;
                        break;
                    case "DataSet_ProdCustomProp":
                        // Captions for the five product custom property columns, read by position
                        // as in InitCustomProp.
                        var propInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();

                        var customProp = new ProdCustomProp
                        {
                            PropValue1 = propInfos[0].PropName,
                            PropValue2 = propInfos[1].PropName,
                            PropValue3 = propInfos[2].PropName,
                            PropValue4 = propInfos[3].PropName,
                            PropValue5 = propInfos[4].PropName
                        };
                        args.Data = new List<ProdCustomProp> { customProp };
                        break;
                    case "DataSet_PurchaseCustomProp":
                        // Captions for the three order custom property columns, read by position.
                        var orderPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.OrderBillCustomPropInfo).ToList();

                        var customOrderProp = new PurchaseCustomProp
                        {
                            PropValue1 = orderPropInfos[0].PropName,
                            PropValue2 = orderPropInfos[1].PropName,
                            PropValue3 = orderPropInfos[2].PropName,
                        };
                        args.Data = new List<PurchaseCustomProp> { customOrderProp };
                        break;
                    default:
                        break;
                }

            };
        }

        public override void BuildChart()
        {

            // The local copy hides the field; a null result is treated as an empty list.
            var _list = this._list ?? new List<ProductOrderJournalAccountDetailInfo>();

            // Sums Amount per product and sorts the totals from largest to smallest. Example: rows
            // P1 amount 10, P1 amount 8 and P2 amount 0 give P1 18, then P2 0.
            ChartParseSource = _list.GroupBy(c => c.ProdName).Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount))).OrderByDescending(x => x.Value).ToList();//解析统计图文字使用
            // Only rows with a positive amount count, and each product-date pair keeps its lowest
            // unit price. In the example above, if P1's two rows share a date and have prices 5
            // and 4, the only entry is (P1, that date, 4); P2 is dropped.
            ChartSourceAll = _list.Where(c => c.Amount > 0).GroupBy(c => new { c.ProdName, c.BillDate }).Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice)))).ToList();
            // The product choices are the distinct product names left after the positive-amount
            // filter, in name order.
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();

            // If the current product is missing from the new list, the first product is chosen
            // instead. The setter itself rebuilds the chart; an empty list sets the product to
            // null.
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }

            // Refreshes the chart for the product that is kept, even when it did not change.
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                ChangeArChartData(SelectedProduct);
            }

            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);

        }

        public override void InitParseText()
        {
            string end = ScreenViewModel.GetLanguageValue("InputDataFrom") + ScreenViewModel.GetLanguageValue("PurchaseOrderBill");
            // Reads ChartParseSource, which is created by BuildChart.
            if (ChartParseSource.Count > 0)
            {
                var maxProdAmount = ChartParseSource.Max(x => x.Value);
                // Every product that ties for the highest total is named and joined into one text.
                var enummable = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                var keyJions = MargeStrBySign(enummable);
                var sum = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products, or the full product list's
                // count when none are selected. The dates use a year-month-day pattern with
                // Chinese date characters.
                var headText = string.Format(ScreenViewModel.GetLanguageValue("PurchaseOrderJournalInitParseText1"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, sum);//解析文章开始部分

                if (sum > 0)
                {
                    // The share is the top total as a percentage of the overall sum, rounded to
                    // two places with midpoint values rounded away from zero. Example: totals 60
                    // and 40 give 60 * 100 / 100 = 60.00.
                    ChartText = string.Format(ScreenViewModel.GetLanguageValue("PurchaseOrderJournalInitParseText2"), headText, keyJions, maxProdAmount, sum == 0 ? 0 : Math.Round(maxProdAmount * 100 / sum, 2, MidpointRounding.AwayFromZero), end, GetMoreAdd<string>(enummable));//解析文章最后部分
                }
                else
                {
                    // A sum of zero or less gives the opening sentence and the source note only.
                    ChartText = string.Format("{0}。{1}", headText, end);
                }

            }
            else
            {
                // With no product totals, a separate text states the period, the product count and
                // the source.
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("PurchaseOrderJournalInitParseText3"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, end);
            }
        }
    }

}
