/*
 * Backs a sale order journal report screen: InitTableData requests journal rows, and the response
 * handler ap stores them both in _list and in DataSourceFirst, which the report binds to. The
 * chosen display configuration maps to one of four layouts; that choice drives the total flag sent
 * with the request, the visibility dataset the report template reads, and the grouping used when
 * exporting to Excel. BuildChart derives per-product series and per-product amount totals from
 * _list, feeding the chart and the summary text. InitParseText reads ChartParseSource, so
 * BuildChart must run first. ExportToXls only works on rows already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel.Composition;

using Caliburn.Micro;
using GrapeCity.ActiveReports;

using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Report.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ProductSaleOrderJournal_jpn.CustomOutput;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Core.Container;

namespace Quabevo.View.Report.ProductSaleOrderJournal_jpn
{
    /// <summary>
    /// Exported through MEF under its interface, so callers resolve it by the interface rather than
    /// by the concrete type.
    /// </summary>
    [Export(typeof(IProductSaleOrderJournalActiveReportViewModel))]
    public class ProductSaleOrderJournalActiveReportViewModel : PurchaseActiveReportViewModel,
        IProductSaleOrderJournalActiveReportViewModel
    {
        #region 字段

        private IList<ProductSaleOrderJournalAccountDetailInfo> _list;
        private string _selectedDisplayConfig;
        /// <summary>
        /// The tuple holds, in order: the statistical interval text, the rows to export (with
        /// subtotal rows mixed in), the total quantity and the total amount. ExportToXls replaces
        /// it on each export.
        /// </summary>
        private CommonTuple<string, IList<ProductSaleOrderJournalAccountDetailInfo>, double, decimal> _currentInfo; //用于设置导出excel中的合计

        #endregion

        #region 属性
        /// <summary>
        /// Returns a localized label through the language lookup rather than a fixed name.
        /// </summary>
        public override string DataSources
        {
            get { return ScreenViewModel.GetLanguageValue("SaleOrderBill"); }
        }

        private bool _initState = true;

        /// <summary>
        /// The constructor sets the report name and then fills the display choices. Filling them
        /// selects the default entry, so DisplayTableIndex starts at 0.
        /// </summary>
        public ProductSaleOrderJournalActiveReportViewModel(object objects)
            : base()
        {
            ReportName = "ProductSaleOrderJournal";
            InitialReport();
        }

        /// <summary>
        /// Loads the report layout from an embedded resource named after the assembly, e.g. an
        /// assembly named A yields "A.ActiveReportProductSaleOrderJournal.rdlx"; a missing resource
        /// gives back whatever GetManifestResourceStream returns for an unknown name.
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductSaleOrderJournal.rdlx",
                 GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// The layout index handed to the report template through the DataSet_Visibility dataset: 0
        /// default, 1 by product, 2 by customer, 3 by project.
        /// </summary>
        public int DisplayTableIndex { get; private set; }

        public IList<string> DisplayConfigList { get; set; }

        /// <summary>
        /// Compares against localized labels, so the value must be one of the DisplayConfigList
        /// entries built from the same lookups. Any other text falls back to index 0.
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
        /// 按类型过滤合计行
        /// </summary>
        /// <returns></returns>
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
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromCustomer"))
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
        /// 记录图表的产品，日期，数量
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// Total Amount per product name, sorted descending. BuildChart fills it and InitParseText
        /// reads it.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// The chart is rebuilt for the incoming value before the base property changes, so
        /// ArChartSource already matches the new product when its change is raised.
        /// </summary>
        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                ChangeArChartData(value);
                base.SelectedProduct = value;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Builds the four display choices in the same order as the index mapping, then selects the
        /// default, which also sets DisplayTableIndex.
        /// </summary>
        private void InitialReport()
        {
            DisplayConfigList = new List<string> { ScreenViewModel.GetLanguageValue("Default"), ScreenViewModel.GetLanguageValue("StatisticalFromProduct"), ScreenViewModel.GetLanguageValue("StatisticalFromCustomer"),                
                ScreenViewModel.GetLanguageValue("StatisticalFromProject") };
            SelectedDisplayConfig = ScreenViewModel.GetLanguageValue("Default");
        }

        /// <summary>
        /// Filters ChartSourceAll to entries for the given product, sorts them by their date key as
        /// text, and rebuilds ArChartSource from scratch. When ChartSourceAll is null the old chart
        /// list is kept, but the change notification is still raised.
        /// </summary>
        private void ChangeArChartData(string selectedProduct)
        {
            if (ChartSourceAll != null)
            {
                var pp = ChartSourceAll.Where(p => p.First.Equals(selectedProduct)).ToList();
                var parse = pp.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x => x.Key).ToList();
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var keyValuePair in parse)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                    {
                        Date = keyValuePair.Key,
                        Amount = keyValuePair.Value,
                        ProdName = selectedProduct
                    });
                }
            }
            NotifyOfPropertyChange(() => ArChartSource);
        }

        /// <summary>
        /// Runs after the base initialization, so the export tuple and an empty row list exist
        /// before InitProjects and InitReport run. DataSourceFirst and _list share one list
        /// instance.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            _currentInfo = new CommonTuple<string, IList<ProductSaleOrderJournalAccountDetailInfo>, double, decimal>();
            _currentInfo.Second = new List<ProductSaleOrderJournalAccountDetailInfo>();
            DataSourceFirst = _list = new List<ProductSaleOrderJournalAccountDetailInfo>();
            InitProjects();
            InitReport();
        }

        /// <summary>
        /// Bundles the export totals into the shared _currentInfo that PrintDataFill reads. The
        /// amount defaults to zero when omitted.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<ProductSaleOrderJournalAccountDetailInfo> infos,
           double summaryQuantity, decimal summaryAmount = decimal.Zero)
        {
            _currentInfo = new CommonTuple<string, IList<ProductSaleOrderJournalAccountDetailInfo>, double, decimal>
                (summaryDate, infos, summaryQuantity, summaryAmount);
        }

        /// <summary>
        /// Builds the rows for the Excel export according to the selected layout. It then looks up
        /// the print template for the matching module type and exports through PrintBuilder using
        /// the current column visibility.
        /// </summary>
        public override void ExportToXls()
        {
            var statisticalInterval = string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate);
            ModuleType moduleType = ModuleType.Report_ProductSaleOrderJournalOfDefault;
            // Returning on an empty list is what lets the grouped branches below call First()
            // without throwing.
            if (_list.Count == 0)
            {
                return;
            }

            var parseInfos = new List<ProductSaleOrderJournalAccountDetailInfo>();
            double childQuantity = 0;
            decimal childAmount = 0;
            double summaryQuantity = 0;
            decimal summaryAmount = 0;

            // Default layout: the rows are exported unchanged as a copy, with only the grand
            // totals computed. A missing Quantity counts as 0.
            if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("Default"))
            {
                moduleType = ModuleType.Report_ProductSaleOrderJournalOfDefault;
                foreach (ProductSaleOrderJournalAccountDetailInfo info in _list)
                {
                    summaryQuantity += info.Quantity ?? 0;
                    summaryAmount += info.Amount;
                }
                parseInfos = _list.ToList();
                InitCurrentInfoForXls(statisticalInterval, parseInfos, summaryQuantity, summaryAmount);
            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
            {
                // Sorted by ProdName then ProdCustomNo, but groups break on ProdCustomNo changes
                // only.
                moduleType = ModuleType.Report_ProductSaleOrderJournalOfProd;
                var replenishInfos =
                    _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);
                // Seeds the group key with the first row's value so the first row extends the
                // first group instead of emitting an empty subtotal.
                string saleSubTotalValue = replenishInfos.First().ProdCustomNo;
                // Each row adds to the grand totals and to the running group totals. When the key
                // changes, a subtotal row for the previous group is added and the running totals
                // restart from the current row. The row itself is always added after any subtotal,
                // so each subtotal follows its group.
                foreach (ProductSaleOrderJournalAccountDetailInfo info in replenishInfos)
                {
                    summaryQuantity += info.Quantity ?? 0;
                    summaryAmount += info.Amount;
                    if (saleSubTotalValue == info.ProdCustomNo)
                    {
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    else
                    {
                        parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                        {
                            ProdCustomNo = "小计",
                            Quantity = childQuantity,
                            Amount = childAmount
                        });
                        childQuantity = 0;
                        childAmount = 0;
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    saleSubTotalValue = info.ProdCustomNo;
                    parseInfos.Add(info);
                }
                // Closes the last group; the loop only emits a subtotal when a new key appears, so
                // without this the final group would have none.
                parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                {
                    ProdCustomNo = "小计",
                    Quantity = childQuantity,
                    Amount = childAmount
                });
                InitCurrentInfoForXls(statisticalInterval, parseInfos, summaryQuantity, summaryAmount);

            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromCustomer"))
            {
                // Same subtotal scheme keyed on CustomerName. For example, rows A(qty 2, amt 10),
                // A(3, 5), B(1, 4) give A, A, subtotal(5, 15), B, subtotal(1, 4), with grand
                // totals 6 and 19.
                moduleType = ModuleType.Report_ProductSaleOrderJournalOfCustomer;
                var replenishInfos =
                    _list.OrderBy(x => x.CustomerName);
                string saleSubTotalValue = replenishInfos.First().CustomerName;
                foreach (ProductSaleOrderJournalAccountDetailInfo info in replenishInfos)
                {
                    summaryQuantity += info.Quantity ?? 0;
                    summaryAmount += info.Amount;
                    if (saleSubTotalValue == info.CustomerName)
                    {
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    else
                    {
                        // The subtotal marker goes in CustomerName here, the column this layout
                        // groups by.
                        parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                        {
                            CustomerName = "小计",
                            Quantity = childQuantity,
                            Amount = childAmount
                        });
                        childQuantity = 0;
                        childAmount = 0;
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    saleSubTotalValue = info.CustomerName;
                    parseInfos.Add(info);
                }
                parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                {
                    CustomerName = "小计",
                    Quantity = childQuantity,
                    Amount = childAmount
                });
                InitCurrentInfoForXls(statisticalInterval, parseInfos, summaryQuantity, summaryAmount);

            }
            else if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
            {
                // Same subtotal scheme keyed on ProjectName, with the marker placed in
                // ProjectName.
                moduleType = ModuleType.Report_ProductSaleOrderJournalOfProject;
                var replenishInfos =
                    _list.OrderBy(x => x.ProjectName);
                string saleSubTotalValue = replenishInfos.First().ProjectName;
                foreach (ProductSaleOrderJournalAccountDetailInfo info in replenishInfos)
                {
                    summaryQuantity += info.Quantity ?? 0;
                    summaryAmount += info.Amount;
                    if (saleSubTotalValue == info.ProjectName)
                    {
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    else
                    {
                        parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                        {
                            ProjectName = "小计",
                            Quantity = childQuantity,
                            Amount = childAmount
                        });
                        childQuantity = 0;
                        childAmount = 0;
                        childQuantity += info.Quantity ?? 0;
                        childAmount += info.Amount;
                    }
                    saleSubTotalValue = info.ProjectName;
                    parseInfos.Add(info);
                }
                parseInfos.Add(new ProductSaleOrderJournalAccountDetailInfo()
                {
                    ProjectName = "小计",
                    Quantity = childQuantity,
                    Amount = childAmount
                });
                InitCurrentInfoForXls(statisticalInterval, parseInfos, summaryQuantity, summaryAmount);

            }
            PrintDataHelper.CheckSystemFile(moduleType);
            // Templates are matched by the enum member's name. If no template matches, the export
            // silently stops.
            var printTemplateInfo = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (printTemplateInfo == null)
            {
                return;
            }
            // PrintDataFill receives _currentInfo, so the InitCurrentInfoForXls call in the chosen
            // branch must come before this line.
            var printBuilder = new PrintBuilder(printTemplateInfo, SelfView, new PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            // The file name ends with the local time to the second, so two exports within the same
            // second get the same name.
            printBuilder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        public override void HideWindow()
        {
            // Passes true when there is no data, whether the list is null or empty.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        /// <summary>
        /// 初始化默认可配置字段
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            // The base entries come first; the entries below are appended after them, so their
            // order is the order they appear in the list.
            base.InitialBaseVisibilityDictionary();

            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SaleBillNo"),
            ScreenViewModel.GetLanguageValue("SaleBillNo"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"),
            ScreenViewModel.GetLanguageValue("SpecificationModel"), true));
            // 产品自定义
            List<CustomPropInfo> customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                   .Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // Each custom column is offered only when its property has a name. The key ties it to
            // a fixed report field, and it starts hidden.
            if (!customPropInfos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[0].PropName, "ProdPropValue1", false));
            }
            if (!customPropInfos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[1].PropName, "ProdPropValue2", false));
            }
            if (!customPropInfos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[2].PropName, "ProdPropValue3", false));
            }
            if (!customPropInfos[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[3].PropName, "ProdPropValue4", false));
            }
            if (!customPropInfos[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[4].PropName, "ProdPropValue5", false));
            }
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UnitPrice"),
            ScreenViewModel.GetLanguageValue("UnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Amount"),
            ScreenViewModel.GetLanguageValue("Amount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SaleProductRemark"),
            ScreenViewModel.GetLanguageValue("SaleProductRemark"), false));
            // 销售自定义
            customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                   .Where(info => info.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
            if (!customPropInfos[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[0].PropName, "SalePropValue1", false));
            }
            if (!customPropInfos[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[1].PropName, "SalePropValue2", false));
            }
            if (!customPropInfos[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(customPropInfos[2].PropName, "SalePropValue3", false));
            }
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SaleOrderBillRemark"),
            ScreenViewModel.GetLanguageValue("SaleOrderBillRemark"), false));
        }

        /// <summary>
        /// 请求数据
        /// </summary>
        public override void InitTableData()
        {
            //这里需要组装产品类别分类以及产品资料编码
            var startDate = StartDate.ToString("yyyy-MM-dd");
            // Both dates are sent as yyyy-MM-dd text.
            var endDate = EndDate.ToString("yyyy-MM-dd");
            var catCode = GetFilterProdCatCodes();
            var prodNos = GetFilterProdNos();
            var customerNos = GetFilterCustomers();
            var projects = GetFilterProjects();
            // The total flag follows the current display choice, so changing the layout before a
            // query changes what the request asks for.
            var totalFlag = GetFilterTotalFlag();
            // The two trailing null arguments are passed as is. The response goes through
            // SaftyInvoke to ap, which replaces the row list.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetProductSaleOrderJournalOfDefault(startDate, endDate, catCode,
            prodNos, customerNos, projects, totalFlag, null, null), (x => x.SaftyInvoke<QuabevoProductSaleOrderJournalAccountDetailInfoResponse>(ap)));
        }

        /// <summary>
        /// 填充报表通用数据源
        /// </summary>
        protected override void GenerateReportContent(bool needQuery = true)
        {
            // The base content is generated before the handler is attached. Each call attaches one
            // more handler to LocateDataSource.
            base.GenerateReportContent(needQuery);
            LocateDataSource += (sender, args) =>
            {
                // Only the DataSource1 source is handled here; other sources and unknown dataset
                // names leave args.Data unchanged.
                if (args.DataSourceName != "DataSource1") return;
                switch (args.DataSetName)
                {
                    case "DataSet_Visibility":
                        {
                            // 控制可见性的数据源
                            args.Data = new List<ReportVisility> { new ReportVisility { ShowIndex = DisplayTableIndex } };
                            break;
                        }
                    case "DataSet_ProdCustomProp":
                        {
                            // 产品自定义属性
                            List<CustomPropInfo> customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                          .Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                            // Supplies the five product custom property names as one row so the
                            // template can use them as column headings.
                            var prodCustomProp = new ProdCustomProp
                            {
                                PropValue1 = customPropInfos[0].PropName,
                                PropValue2 = customPropInfos[1].PropName,
                                PropValue3 = customPropInfos[2].PropName,
                                PropValue4 = customPropInfos[3].PropName,
                                PropValue5 = customPropInfos[4].PropName
                            };
                            args.Data = new List<ProdCustomProp>
                        {
                          prodCustomProp
                        };
                            break;
                        }
                    case "DataSet_SaleCustomProp":
                        {
                            // 销售自定义属性
                            List<CustomPropInfo> customPropInfos = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                              .Where(info => info.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
                            // Sale custom property names are carried in a PurchaseCustomProp row
                            // with three values, matching the three sale columns.
                            var purCustomProp = new PurchaseCustomProp
                            {
                                PropValue1 = customPropInfos[0].PropName,
                                PropValue2 = customPropInfos[1].PropName,
                                PropValue3 = customPropInfos[2].PropName,
                            };
                            args.Data = new List<PurchaseCustomProp>
                        {
                          purCustomProp
                        };
                            break;
                        }
                }
            };
        }

        /// <summary>
        /// Builds chart data from the loaded rows; a null list is treated as empty.
        /// </summary>
        public override void BuildChart()
        {
            IList<ProductSaleOrderJournalAccountDetailInfo> combine_temp = _list ?? new List<ProductSaleOrderJournalAccountDetailInfo>();

            // Only rows with a positive Amount are kept. Each product and bill date pair becomes
            // one entry whose value is the lowest UnitPrice in that group. For example, two rows
            // for one product on one date with prices 5 and 4 give a single entry of 4.
            ChartSourceAll =
                combine_temp.Where(c => c.Amount > 0)
                     .GroupBy(c => new { c.ProdName, c.BillDate })
                     .Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName,
                         templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice)))).ToList();

            // Unlike the series above, this sums Amount over all rows per product, including zero
            // or negative amounts.
            ChartParseSource = combine_temp.GroupBy(c => c.ProdName)
                .Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount)))
                .OrderByDescending(x => x.Value).ToList();

            // The product picker lists the distinct product names from the positive-amount series
            // in sorted order.
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();


            // Keeps the current product if it is still listed; otherwise it moves to the first
            // one, or null when the list is empty.
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }

            // Rebuilds the chart for the kept product too, because the setter only runs when the
            // selection changes.
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                ChangeArChartData(SelectedProduct);
            }

            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);
        }

        /// <summary>
        /// Builds the summary text from ChartParseSource, which BuildChart must have filled.
        /// </summary>
        public override void InitParseText()
        {

            var g = ScreenViewModel.GetLanguageValue("InputDataFrom") + ScreenViewModel.GetLanguageValue("SaleOrderBill");
            // With no per-product totals, the shorter third template is used, with only the
            // period, the product count and the source label.
            if (ChartParseSource.Count > 0)
            {
                var maxProdAmount = ChartParseSource.Max(x => x.Value);
                // Ties are kept: every product sharing the top amount goes into the name list that
                // MargeStrBySign builds.
                var p = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                var maxProdName = MargeStrBySign(p);
                var sumValue = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products when any are selected,
                // otherwise the count of all product infos.
                var str = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText1"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, sumValue);

                // The share is the top amount over the total, times 100, rounded to two places
                // with halves going away from zero. For example, totals 60 and 40 give 60.00.
                if (sumValue > decimal.Zero)
                {
                    ChartText = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText2"), str, maxProdName, maxProdAmount, sumValue == decimal.Zero ? decimal.Zero :
                    Math.Round(maxProdAmount * 100 / sumValue, 2, MidpointRounding.AwayFromZero), g
                        ,
                    GetMoreAdd(p));
                }
                else
                {
                    // When the total is zero or less, the text drops the top-product part and only
                    // joins the period summary and the source label.
                    ChartText = string.Format("{0}。{1}", str, g);
                }


            }
            else
            {
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText3"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,
                   g);
            }
        }


        /// <summary>
        /// Replaces the rows with the response's list; DataSourceFirst and _list again point to the
        /// same list.
        /// </summary>
        private void ap(QuabevoProductSaleOrderJournalAccountDetailInfoResponse quabevoResponse)
        {
            DataSourceFirst = _list = quabevoResponse.Infos;
        }


        #endregion
    }
}
