/*
 * Loads, charts and exports an outgoing-goods detail report. InitTableData sends the date range,
 * the product, department, employee, project and store-room filters and a grouping flag, then
 * stores the returned rows in _list, which is also the report's first data source.
 * SelectedDisplayConfig maps a localized option to DisplayTableIndex, and the same choice drives
 * the query flag, the report's visibility data set and how ExportToXls groups and subtotals rows.
 * BuildChart reads _list and fills ChartParseSource and ChartSourceAll, so it must run before
 * InitParseText or ChangeArChartData can show anything. Excel export puts its result in
 * _currentInfo and hands that to PrintBuilder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using GrapeCity.ActiveReports;
using System.Windows;

namespace Quabevo.View.Report.FetchOutwareDetail_jpn
{
    /// <summary>
    ///   出荷伝票抽出
    /// </summary>
    public class FetchOutwareDetailActiveReportViewModel : PurchaseActiveReportViewModel, IFetchOutwareDetailReportViewModel
    {
        /// <summary>
        /// 数据源
        /// </summary>
        public override string DataSources
        {
            // Shown as the report's source label, resolved through the language table on each
            // read.
            get { return ScreenViewModel.GetLanguageValue("OutWarehouseBillOrUsingOutWarehouseBill"); }
        }

        /// <summary>
        /// 使用数据
        /// </summary>
        private IList<FetchOutwareDetailDetailInfo> _list;

        /// <summary>
        /// 设置部门都不显示状态（初始状态中需设为true）
        /// </summary>
        private bool _initState = true;

        /// <summary>
        /// 当前报表信息
        /// </summary>
        private CommonTuple<string, IList<FetchOutwareDetailDetailInfo>, double, decimal> _currentInfo;

        /// <summary>
        /// 数据统计选项集合
        /// </summary>
        private readonly List<string> _displayConfigList = new List<string>
            {
                ScreenViewModel.GetLanguageValue("Default"),
                ScreenViewModel.GetLanguageValue("StatisticalFromProduct"),
                ScreenViewModel.GetLanguageValue("StatisticalFromDepartment"),
                ScreenViewModel.GetLanguageValue("StatisticalFromUsingEmployee")
            };

        /// <summary>
        /// 数据统计默认选项
        /// </summary>
        private string _selectedDisplayConfig = ScreenViewModel.GetLanguageValue("Default");
        /// <summary>
        /// Only ReportName is set here; the row lists, filters and report are built later in
        /// OnInitialize.
        /// </summary>
        public FetchOutwareDetailActiveReportViewModel(object objects)
        {
            ReportName = "FetchOutwareDetail";
        }
        /// <summary>
        /// Gets the report template, which may be rdl or rdlc file
        /// </summary>
        /// <returns>The report template.</returns>
        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus
                // ".ActiveReportFetchOutwareDetail.rdlx", so an assembly named X yields
                // "X.ActiveReportFetchOutwareDetail.rdlx"; GetManifestResourceStream returns null
                // if no such resource is embedded.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportFetchOutwareDetail.rdlx", GetType().Assembly.GetName().Name));
            }
        }
        /// <summary>
        ///  ActiveReport图表数据
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 图表解析所有值
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                // The chart is rebuilt from the incoming value because base.SelectedProduct still
                // holds the old product at this point.
                ChangeArChartData(value);
                base.SelectedProduct = value;
            }
        }

        /// <summary>
        /// 记录前端显示的统计表的索引
        /// </summary>
        public int DisplayTableIndex { get; private set; }
        /// <summary>
        /// 数据统计选项集合
        /// </summary>
        public IList<string> DisplayConfigList
        {
            get { return _displayConfigList; }
        }

        /// <summary>
        /// 数据统计选项
        /// </summary>
        public string SelectedDisplayConfig
        {
            get
            {
                return _selectedDisplayConfig;
            }
            set
            {
                // The value is compared against the same localized strings that fill
                // _displayConfigList, so it must match one exactly: the product, department and
                // employee options give indexes 1, 2 and 3, and "Default" or any other text falls
                // through to 0.
                _selectedDisplayConfig = value;
                if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
                {
                    DisplayTableIndex = 1;
                    return;
                }

                if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromDepartment"))
                {
                    DisplayTableIndex = 2;
                    return;
                }

                if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromUsingEmployee"))
                {
                    DisplayTableIndex = 3;
                    return;
                }

                DisplayTableIndex = 0;
            }
        }

        /// <summary>
        /// Uses the same mapping as the DisplayTableIndex setter but returns text for the query:
        /// "1", "2" or "3" for the grouped options and an empty string for the default view.
        /// </summary>
        private string GetFilterTotalFlag()
        {
            if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
            {
                return "1";
            }

            if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromDepartment"))
            {
                return "2";
            }

            if (SelectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromUsingEmployee"))
            {
                return "3";
            }

            return string.Empty;
        }

        /// <summary>
        /// Method to handle initializing the viewModel after its construction and before binding.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Starts with an empty row list so that anything reading Second before the first
            // export sees an empty list rather than null.
            _currentInfo = new CommonTuple<string, IList<FetchOutwareDetailDetailInfo>, double, decimal> { Second = new List<FetchOutwareDetailDetailInfo>() };
            _list = new List<FetchOutwareDetailDetailInfo>();
            // DataSourceFirst and _list share one list instance until InitTableData replaces both
            // with the response rows.
            DataSourceFirst = _list;
            DataSourceSecond = new List<ProdInfo>();
            
            //仓库信息
            InitStoreRooms(false);

            //项目信息
            InitProjects();

            //使用部门
            InitDepartment();

            //使用人
            InitEmployee();

            //初始化报表
            InitReport();
        }

        /// <summary>
        /// 从月度销售聚合表过来的查询条件统一再这个方法里面处理
        /// </summary>
        private void InitSearchCondition()
        {
            // Runs only when another screen has passed a condition. It replaces the product
            // selection with that item, sets the range from January 1 of the current year to
            // today, refreshes the bound properties and runs the report.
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
                // The condition is cleared before Report runs so it is applied once and a later
                // refresh does not reset the user's filters.
                this.PassConditionInfo = null;
                Report(true);
            }
        }
      

        /// <summary>
        /// 初始化销售流水表编辑界面不同列可见性
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            // The base columns come first, then the bill number and specification columns with the
            // flag set to true.
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("BillNo"), ScreenViewModel.GetLanguageValue("BillNo"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));

            // The code indexes entries 0 through 4 of the product custom-property list, so the
            // list must hold at least five entries. With fewer, ArgumentOutOfRangeException is
            // thrown.
            var list = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // A custom property becomes a column only when it has a name. The columns are keyed
            // ProdPropValue1 to ProdPropValue5 and pass false for the flag.
            if (!list[0].PropName.IsNullOrEmpty())
            {
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(list[0].PropName, "ProdPropValue1", false));
            }

            if (!list[1].PropName.IsNullOrEmpty())
            {
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(list[1].PropName, "ProdPropValue2", false));
            }

            if (!list[2].PropName.IsNullOrEmpty())
            {
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(list[2].PropName, "ProdPropValue3", false));
            }

            if (!list[3].PropName.IsNullOrEmpty())
            {
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(list[3].PropName, "ProdPropValue4", false));
            }

            if (!list[4].PropName.IsNullOrEmpty())
            {
                this.VisibilityDictionary.Add(new ReportVisibilityConfig(list[4].PropName, "ProdPropValue5", false));
            }

            // Unit price and amount pass true; remark, project and agent pass false.
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UnitPrice"), ScreenViewModel.GetLanguageValue("UnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UsingAmount"), ScreenViewModel.GetLanguageValue("UsingAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Project"), ScreenViewModel.GetLanguageValue("Project"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Agent"), ScreenViewModel.GetLanguageValue("Agent"), false));
        }

        /// <summary>
        /// Packs the title text, the rows to print and the grand quantity and amount totals into
        /// _currentInfo, which PrintDataFill receives in ExportToXls.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<FetchOutwareDetailDetailInfo> infos, double summaryQuantity, decimal summaryAmount)
        {
            _currentInfo = new CommonTuple<string, IList<FetchOutwareDetailDetailInfo>, double, decimal>(summaryDate, infos, summaryQuantity, summaryAmount);
        }

        /// <summary>
        /// Excel出力
        /// </summary>
        public override void ExportToXls()
        {
            // The localized interval format is filled with StartDate and EndDate for the sheet's
            // summary line.
            var summaryDate = string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate);
            var moduleType = ModuleType.Report_FetchOutwareDetail;
            // With no rows, nothing is exported. This check also keeps the grouped cases from
            // calling First on an empty sequence, which would throw.
            if (_list.Count == 0)
            {
                return;
            }

            var list = new List<FetchOutwareDetailDetailInfo>();
            double quantity = 0;
            var amount = new decimal(0);
            double subQuantity = 0;
            var subAmount = new decimal(0);
            // Cases 1 to 3 share one pattern. Rows are sorted by the group key, a subtotal row is
            // inserted whenever the key changes, and one more subtotal closes the last group;
            // grand totals cover every original row.
            switch (DisplayTableIndex)
            {
                case 0:
                    moduleType = ModuleType.Report_FetchOutwareDetail;
                    foreach (var info in _list)
                    {
                        // A null Quantity counts as 0 in every total.
                        quantity += info.Quantity ?? 0;
                        amount += info.Amount;
                    }

                    // The default view exports the rows as they are, with only grand totals.
                    InitCurrentInfoForXls(summaryDate, _list, quantity, amount);
                    break;

                case 1:
                    moduleType = ModuleType.Report_FetchOutwareDetailOfProd;
                    // Rows are sorted by ProdName and then ProdCustomNo, but groups break on
                    // ProdCustomNo. Example: rows A(qty 2, 100), A(3, 50), B(1, 20) produce A, A,
                    // subtotal(5, 150), B, subtotal(1, 20), with grand totals 6 and 170.
                    var listByProd = _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);
                    // Seeding with the first row's key means the first row joins the running
                    // subtotal instead of emitting an empty subtotal row.
                    var currentProdName = listByProd.First().ProdCustomNo;
                    foreach (var info in listByProd)
                    {
                        quantity += info.Quantity ?? 0;
                        amount += info.Amount;
                        if (currentProdName == info.ProdCustomNo)
                        {
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        else
                        {
                            // On a key change, the finished group's subtotal is emitted before the
                            // current row. It is labeled with the localized "SubAggregate" text in
                            // the product-number column.
                            list.Add(
                                new FetchOutwareDetailDetailInfo
                                {
                                    ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                    Quantity = subQuantity,
                                    Amount = subAmount
                                });
                            // The running subtotal is reset and then started with the current row,
                            // because that row is the first row of the new group.
                            subQuantity = 0;
                            subAmount = new decimal(0);
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        currentProdName = info.ProdCustomNo;
                        list.Add(info);
                    }
                    // The loop emits subtotals only on key changes, so the last group's subtotal
                    // is added here.
                    list.Add(new FetchOutwareDetailDetailInfo
                                {
                                    ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                    Quantity = subQuantity,
                                    Amount = subAmount
                                });
                    InitCurrentInfoForXls(summaryDate, list, quantity, amount);

                    break;
                case 2:
                    moduleType = ModuleType.Report_FetchOutwareDetailOfDepartment;
                    // Department grouping follows the same pattern as the product case, with the
                    // subtotal label placed in UseDepartment.
                    var listByDeparment = _list.OrderBy(x => x.UseDepartment);
                    var currentDepartment = listByDeparment.First().UseDepartment;
                    foreach (var info in listByDeparment)
                    {
                        quantity += info.Quantity ?? 0;
                        amount += info.Amount;
                        if (currentDepartment == info.UseDepartment)
                        {
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        else
                        {
                            list.Add(
                                new FetchOutwareDetailDetailInfo
                                {
                                    UseDepartment = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                    Quantity = subQuantity,
                                    Amount = subAmount
                                });
                            subQuantity = 0;
                            subAmount = new decimal(0);
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        currentDepartment = info.UseDepartment;
                        list.Add(info);
                    }
                    list.Add(new FetchOutwareDetailDetailInfo
                    {
                        UseDepartment = ScreenViewModel.GetLanguageValue("SubAggregate"),
                        Quantity = subQuantity,
                        Amount = subAmount
                    });
                    InitCurrentInfoForXls(summaryDate, list, quantity, amount);
                    break;
                case 3:
                    moduleType = ModuleType.Report_FetchOutwareDetailOfEmployee;
                    // Employee grouping follows the same pattern, keyed and labeled on UsePerson.
                    var listByPerson = _list.OrderBy(x => x.UsePerson);
                    var currentPerson = listByPerson.First().UsePerson;
                    foreach (var info in listByPerson)
                    {
                        quantity += info.Quantity ?? 0;
                        amount += info.Amount;
                        if (currentPerson == info.UsePerson)
                        {
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        else
                        {
                            list.Add(
                                new FetchOutwareDetailDetailInfo
                                {
                                    UsePerson = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                    Quantity = subQuantity,
                                    Amount = subAmount
                                });
                            subQuantity = 0;
                            subAmount = new decimal(0);
                            subQuantity += info.Quantity ?? 0;
                            subAmount += info.Amount;
                        }
                        currentPerson = info.UsePerson;
                        list.Add(info);
                    }
                    list.Add(new FetchOutwareDetailDetailInfo
                    {
                        UsePerson = ScreenViewModel.GetLanguageValue("SubAggregate"),
                        Quantity = subQuantity,
                        Amount = subAmount
                    });
                    InitCurrentInfoForXls(summaryDate, list, quantity, amount);
                    break;
            }

            // If no print template is registered under this module's name, the export stops
            // without output.
            PrintDataHelper.CheckSystemFile(moduleType);
            var template = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (template == null)
            {
                return;
            }

            // PrintDataFill gets the _currentInfo built by the chosen case above, together with
            // the module type that selected the template.
            var prinBuilder = new PrintBuilder(template, SelfView, new CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            prinBuilder.LoadspreadSheet(VisibilityDictionary);
            // The file name is "Evdevex_" plus a 14-digit timestamp in yyyyMMddHHmmss format,
            // which is unique to the second.
            prinBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// 判断报表可见还是隐藏，可见则显示报表，隐藏则隐藏报表
        /// </summary>
        public override void HideWindow()
        {
            // The report view is hidden when no rows have been loaded, whether _list is null or
            // empty.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        /// <summary>
        /// 从数据源获取数据
        /// </summary>
        public override void InitTableData()
        {
            // Both dates are sent as yyyy-MM-dd text, with no time part.
            var startDate = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            var catCodes = GetFilterProdCatCodes();
            var prodNos = GetFilterProdNos();
            var departments = GetFilterDepartments();
            var employees = GetFilterEmployees();
            var projects = GetFilterProjects();
            // The grouping choice is sent with the query as the flag from GetFilterTotalFlag.
            var totalFlag = GetFilterTotalFlag();
            var storeRoom = this.GetFilterStoreRooms();
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetFetchOutwareDetail(startDate, endDate, catCodes, prodNos, departments, employees, projects, totalFlag, storeRoom, null, null),
                x => x.SaftyInvoke<QuabevoFetchOutwareDetailDetailInfoResponse>(quabevoResponse =>
                                                                                 {
                                                                                     // The response rows replace both the report data
                                                                                     // source and _list, which the chart and the export
                                                                                     // read afterwards.
                                                                                     DataSourceFirst = _list = quabevoResponse.Infos;
                                                                                 }));
        }

        /// <summary>
        /// Generate the report
        /// </summary>
        protected override void GenerateReportContent(bool needQuery = true)
        {
            // After the base setup, a handler answers only for "DataSource1". DataSet_Visibility
            // gets a single row carrying DisplayTableIndex, which selects the displayed table.
            // DataSet_CustomProp gets a single row with the five product custom-property names.
            base.GenerateReportContent(needQuery);
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                    return;

                switch (args.DataSetName)
                {
                    case "DataSet_Visibility":
                        var reportVisilitys = new List<ReportVisility> { new ReportVisility { ShowIndex = this.DisplayTableIndex } };
                        args.Data = reportVisilitys;
                        break;
                    case "DataSet_CustomProp":
                        // As in InitialBaseVisibilityDictionary, at least five product
                        // custom-property entries are required here.
                        var customPropList = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                        var prodCustomProp = new ProdCustomProp
                        {
                            PropValue1 = customPropList[0].PropName,
                            PropValue2 = customPropList[1].PropName,
                            PropValue3 = customPropList[2].PropName,
                            PropValue4 = customPropList[3].PropName,
                            PropValue5 = customPropList[4].PropName
                        };
                        args.Data = new List<ProdCustomProp> { prodCustomProp };
                        break;
                }
            };
        }

        /// <summary>
        /// 构建ActiveReport图表的数据源 和ViewModel
        /// </summary>
        public override void BuildChart()
        {
            // ChartParseSource gives each product's total amount, largest first. Example: A rows
            // of 100 and 50 and a B row of 20 give [(A, 150), (B, 20)].
            var temp = ProdNameHandler(_list.ToList());
            //解析数据
            ChartParseSource =
                temp.GroupBy(c => c.ProdName)
                    .Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount)))
                    .OrderByDescending(x => x.Value)
                    .ToList();
            // Only rows with a positive amount count. Each product-and-bill-date pair becomes one
            // point whose value is the lowest UnitPrice in that pair, converted to decimal.
            ChartSourceAll = temp.Where(c => c.Amount > 0)
                .GroupBy(c => new { c.ProdName, c.BillDate })
                .Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice))))
                .ToList();

            //给ViewMode赋值
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();
            // If the current selection is not among the charted products, the first product is
            // chosen. When ProductSource is empty, All returns true and the selection becomes
            // null.
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                // Assigning through the property setter also rebuilds the chart for the new
                // product.
                SelectedProduct = ProductSource.FirstOrDefault();
            }
            // Covers the case where the selection was kept: the rows have changed, so the chart
            // for that product is rebuilt explicitly.
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                ChangeArChartData(SelectedProduct);
            }

            //执行更新ViewModel
            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);
        }

        /// <summary>
        /// 根据选取的商品类型改变图表的数据
        /// </summary>
        /// <param name="selectedProduct">商品类型</param>
        private void ChangeArChartData(string selectedProduct)
        {
            // Without chart data, ArChartSource is left as it was, but the change is still
            // announced.
            if (ChartSourceAll != null)
            {
                // Equals on each point's product name is used, so a null selectedProduct matches
                // nothing and leaves an empty chart.
                var filterSourceAll = ChartSourceAll.Where(p => p.First.Equals(selectedProduct)).ToList();
                // Points are keyed by their bill-date string and ordered by that text.
                var query = filterSourceAll.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x => x.Key).ToList();
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var chartData in query)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Date = chartData.Key,
                        Amount = chartData.Value,
                        ProdName = selectedProduct
                    });
                }
            }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        /// <summary>
        /// 初始化表格上面的解析文字
        /// </summary>
        public override void InitParseText()
        {
            // This source note is appended to every variant of the chart text.
            var bill = string.Format("{0}{1}", ScreenViewModel.GetLanguageValue("InputDataFrom"), ScreenViewModel.GetLanguageValue("OutBill"));
            // ChartParseSource is set only in BuildChart, so this method needs BuildChart to have
            // run first.
            if (ChartParseSource.Count > 0)
            {
                var maxProdAmount = ChartParseSource.Max(x => x.Value);
                // All products tied at the top amount are kept and passed together to
                // MargeStrBySign and GetMoreAdd.
                var maxProds = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                var maxProdNames = MargeStrBySign(maxProds);

                var totalAmount = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products, or the count from
                // GetProdInfos when none are selected.
                var parseText1 = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText1"),
                                               StartDate.ToString("yyyy年MM月dd日"),
                                               EndDate.ToString("yyyy年MM月dd日"),
                                               SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,
                                               totalAmount);
                // The share is maxProdAmount * 100 / totalAmount, rounded to two places with
                // midpoints rounded away from zero. Example: 150 out of 170 gives 88.235..., which
                // becomes 88.24.
                if (totalAmount > 0)
                {
                    ChartText = string.Format(
                        ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText2"),
                        parseText1,
                        maxProdNames,
                        maxProdAmount,
                        (totalAmount == 0 ? 0 : Math.Round(maxProdAmount * 100 / totalAmount, 2, MidpointRounding.AwayFromZero)),
                        bill,
                        this.GetMoreAdd(maxProds));
                }
                else
                {
                    // When the total is zero or negative, no top-product sentence is added; only
                    // the first sentence and the source note are shown.
                    ChartText = string.Format("{0}。{1}", parseText1, bill);
                }
            }
            else
            {
                // When there are no chart rows, a separate text is used that shows only the date
                // range, the product count and the source note.
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("SaleOrderJournalInitParseText3"),
                                          StartDate.ToString("yyyy年MM月dd日"),
                                          EndDate.ToString("yyyy年MM月dd日"),
                                          SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,
                                          bill);
            }
        }
    }
}
