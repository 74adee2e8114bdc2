/*
 * Builds a warehouse enter/out journal report and exports it to a spreadsheet. InitTableData sends
 * the user's filters to the server. When the reply arrives, it copies each row's Enter- or
 * Out-prefixed fields into shared fields and stores the rows in _list and DataSourceFirst.
 * SelectedDisplayConfig sets DisplayTableIndex, and that one value drives three things: the
 * subtotal flag sent with the query, the ShowIndex row handed to the report layout through
 * LocateDataSource, and the grouping ExportToXls uses when it inserts subtotal rows into
 * _currentInfo for PrintDataFill. InitParseText counts enter and out rows in _list to build
 * ChartText. OnInitialize sets _list to an empty list, so the methods that read _list depend on it
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using GrapeCity.ActiveReports;
using Quabevo.Core.Infrastructure;
using Quabevo.View.Report.WarehouseProdJournal_jpn.CustomOutput;

namespace Quabevo.View.Report.WarehouseProdJournal_jpn
{
    public class WarehouseProdJournalActiveReportViewModel : PurchaseActiveReportViewModel,
                                                                     IWarehouseProdJournalActiveReportViewModel
    {
        #region Fields
    
        /// <summary>
        /// Cache for the BillTypes getter, built on first read and reused after that.
        /// </summary>
        private List<string> _billTypes;
        /// <summary>
        /// Localized label of the chosen bill type. GetFilterType turns it into the numeric code
        /// the query expects.
        /// </summary>
        private string _billTypeSelected;
        /// <summary>
        /// Rows from the latest query, after InitTableData has normalized them. ExportToXls,
        /// HideWindow and InitParseText all read this list, and InitTableData replaces it as a
        /// whole on each reply.
        /// </summary>
        private IList<WarehouseFlowDetailInfo> _list;
        private IList<CommonTuple<string, double>> _prodWarehouses;
        /// <summary>
        /// Export payload: interval label, rows (with subtotal rows when grouped), enter quantity,
        /// enter amount, out quantity, out amount. ExportToXls rebuilds it and passes it to
        /// PrintDataFill.
        /// </summary>
        private CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal> _currentInfo;
        #endregion

        #region Properties

        /// <summary>
        /// Localized name of the source documents. InitParseText does not use this; it reads the
        /// same language key directly.
        /// </summary>
        public override string DataSources
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("EnterAndOutWarehouseBill");
            }
        }

        /// <summary>
        /// The order of these labels matches the DisplayTableIndex values 0 to 3 that the
        /// SelectedDisplayConfig setter assigns.
        /// </summary>
        readonly List<string> _displayConfigList = new List<string>()
        {
            ScreenViewModel.GetLanguageValue("Default"),
            ScreenViewModel.GetLanguageValue("StatisticalFromProduct"),
            ScreenViewModel.GetLanguageValue("StatisticalFromProject"),
            ScreenViewModel.GetLanguageValue("StatisticalFromMonth"),
        };
        /// <summary>
        /// Starts on the "Default" label, which agrees with DisplayTableIndex keeping its initial
        /// value of 0.
        /// </summary>
        private string _selectedDisplayConfig = ScreenViewModel.GetLanguageValue("Default");

        /// <summary>
        /// The constructor argument is not used. Only ReportName is set here; the rest of the setup
        /// happens in OnInitialize.
        /// </summary>
        public WarehouseProdJournalActiveReportViewModel(object objects)
        {
            ReportName = "WarehouseProdJournal";
        }

        /// <summary>
        /// Reads the layout from an embedded resource whose name is the assembly name followed by
        /// the rdlx file name. GetManifestResourceStream returns null if no resource has that name.
        /// </summary>
        public override System.IO.Stream ReportStream
        {
            get
            {
                // GetType() returns the runtime type, so a derived class in another assembly would
                // look for the resource in its own assembly.
                var currentAssembly = GetType().Assembly;
                string nameSpace = currentAssembly.GetName().Name;
                return currentAssembly.GetManifestResourceStream(
                       string.Format("{0}.ActiveReportWarehouseProdJournal.rdlx", nameSpace));
            }
        }
        #endregion

        public List<CommonTuple<string, string, decimal>> ChartSourceAll
        {
            get; set;
        }

        #region Methods
        /// <summary>
        /// Sets up empty data holders before the base report setup runs, so _list and _currentInfo
        /// are never null once initialization is done.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The tuple starts with an empty row list, so its row collection is not null before
            // the first export.
            _currentInfo = new CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal>();
            _currentInfo.Second = new List<WarehouseFlowDetailInfo>();
            // DataSourceFirst and _list point to the same new list until InitTableData replaces
            // both.
            DataSourceFirst = _list = new List<WarehouseFlowDetailInfo>();
            DataSourceSecond = new List<ProdInfo>();
            // Raising the change for BillTypes makes the view read the getter, which builds the
            // cached list.
            NotifyOfPropertyChange(() => BillTypes);
            // "All" matches none of the checks in GetFilterType, so the first query goes out with
            // an empty type filter.
            BillTypeSelected = ScreenViewModel.GetLanguageValue("All");
            InitStoreRooms(false);
            InitProjects();
            InitDepartment();
            InitReport();
        }

        /// <summary>
        /// Replaces the whole tuple, not single items, so an export never mixes totals from two
        /// groupings.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<WarehouseFlowDetailInfo> infos,
            double summaryEnterQuantity, decimal summaryEnterAmount, double summaryOutQuantity, decimal summaryOutAmount)
        {
            _currentInfo = new CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal>
                (
                summaryDate,
                infos,
                summaryEnterQuantity,
                summaryEnterAmount,
                summaryOutQuantity,
                summaryOutAmount);
        }

        /// <summary>
        /// Builds the spreadsheet export. The grouping comes from DisplayTableIndex: 0 exports the
        /// rows as they are, while 1 to 3 sort by product, project or month and add a
        /// "SubAggregate" row after each group. Grand totals cover every row in all cases.
        /// </summary>
        public override void ExportToXls()
        {
            // Interval label shown in the export, made by filling StartDate and EndDate into the
            // localized pattern.
            var skey = string.Format(
                    ScreenViewModel.GetLanguageValue("StatisticalInterval"),
                    StartDate, EndDate);
            // Default module type. Each switch case then sets the type that matches its grouping.
            var type = ModuleType.Report_WarehouseProdJournal;
            // With no rows nothing is exported. This return also keeps the First() calls in the
            // grouped cases from running on an empty sequence.
            if (_list.Count == 0)
            {
                return;
            }
            // Holds the output for the grouped modes: data rows with a subtotal row placed after
            // each group.
            var infos = new List<WarehouseFlowDetailInfo>();
            // Running subtotals for the current group. Each group change resets them.
            double subEnterQuantities = 0;
            decimal subEnterAmounts = 0;
            double subOutQuantities = 0;
            decimal subOutAmounts = 0;
            // Grand totals over all rows, summed the same way in every mode. A null quantity or
            // amount counts as 0.
            double summaryEnterQuantities = 0;
            double summaryOutQuantities = 0;
            decimal summaryEnterAmounts = 0;
            decimal summaryOutAmounts = 0;
            switch (DisplayTableIndex)
            {
                // Default mode: the rows are passed as they are, with only grand totals.
                case 0:
                    type = ModuleType.Report_WarehouseProdJournal;
                    foreach (var dto in _list)
                    {
                        summaryEnterQuantities += dto.EnterQuantity ?? 0;
                        summaryEnterAmounts += dto.EAmount ?? 0;
                        summaryOutQuantities += dto.OutQuantity ?? 0;
                        summaryOutAmounts += dto.OAmount ?? 0;
                    }
                    InitCurrentInfoForXls(skey, _list, summaryEnterQuantities, summaryEnterAmounts, summaryOutQuantities, summaryOutAmounts);
                    break;
                case 1:
                    type = ModuleType.Report_WarehouseProdJournalOfProd;
                    // Sorts by ProdName and then ProdCustomNo, but starts a new group whenever
                    // ProdCustomNo changes from the previous row.
                    var dtosForProd = _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);
                    string prodCompera = dtosForProd.First().ProdCustomNo;
                    foreach (var dto in dtosForProd)
                    {
                        summaryEnterQuantities += dto.EnterQuantity ?? 0;
                        summaryEnterAmounts += dto.EAmount ?? 0;
                        summaryOutQuantities += dto.OutQuantity ?? 0;
                        summaryOutAmounts += dto.OAmount ?? 0;

                        // Example: rows A(qty 2), A(3), B(5). The first two rows match, so the
                        // subtotal reaches 5. At B the code adds a subtotal row of 5, resets,
                        // starts a new subtotal at 5 and adds B. The trailing row then adds a
                        // final subtotal of 5.
                        if (prodCompera == dto.ProdCustomNo)
                        {
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        else
                        {
                            // The subtotal row sits before the row that starts the new group. Its
                            // label goes in the same column the grouping uses, here ProdCustomNo.
                            infos.Add(new WarehouseFlowDetailInfo()
                            {
                                ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                EnterQuantity = subEnterQuantities,
                                EAmount = subEnterAmounts,
                                OutQuantity = subOutQuantities,
                                OAmount = subOutAmounts,
                            });
                            // After the reset, the current row's values are added at once, because
                            // this row is the first member of the new group.
                            subEnterQuantities = subOutQuantities = 0;
                            subEnterAmounts = subOutAmounts = 0;
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        // The tracked key is updated after every row, so each comparison is
                        // against the row just before it.
                        prodCompera = dto.ProdCustomNo;
                        infos.Add(dto);
                    }
                    // The last group never meets a key change, so its subtotal is added after the
                    // loop. Because the list is not empty, this row is always written.
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        ProdCustomNo = ScreenViewModel.GetLanguageValue("SubAggregate"),
                        EnterQuantity = subEnterQuantities,
                        EAmount = subEnterAmounts,
                        OutQuantity = subOutQuantities,
                        OAmount = subOutAmounts,
                    });
                    InitCurrentInfoForXls(skey, infos, summaryEnterQuantities, summaryEnterAmounts, summaryOutQuantities, summaryOutAmounts);
                    break;
                case 2:
                    type = ModuleType.Report_WarehouseProdJournalOfProject;
                    // Groups by ProjectName. InitTableData has turned empty names into null, and
                    // the default string ordering sorts null first, so rows with no project come
                    // out as the first group.
                    var dtosForProject = _list.OrderBy(x => x.ProjectName);
                    string projectCompera = dtosForProject.First().ProjectName;
                    foreach (var dto in dtosForProject)
                    {
                        summaryEnterQuantities += dto.EnterQuantity ?? 0;
                        summaryEnterAmounts += dto.EAmount ?? 0;
                        summaryOutQuantities += dto.OutQuantity ?? 0;
                        summaryOutAmounts += dto.OAmount ?? 0;
                        // A null name and an empty name count as the same key here, so the two
                        // never split into separate groups.
                        if (projectCompera == dto.ProjectName || (projectCompera.IsNullOrEmpty()
                            && dto.ProjectName.IsNullOrEmpty()))
                        {
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        else
                        {
                            // Subtotal row for the project grouping, labelled in the ProjectName
                            // column.
                            infos.Add(new WarehouseFlowDetailInfo()
                            {
                                ProjectName = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                EnterQuantity = subEnterQuantities,
                                EAmount = subEnterAmounts,
                                OutQuantity = subOutQuantities,
                                OAmount = subOutAmounts,
                            });
                            subEnterQuantities = subOutQuantities = 0;
                            subEnterAmounts = subOutAmounts = 0;
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        projectCompera = dto.ProjectName;
                        infos.Add(dto);
                    }
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        ProjectName = ScreenViewModel.GetLanguageValue("SubAggregate"),
                        EnterQuantity = subEnterQuantities,
                        EAmount = subEnterAmounts,
                        OutQuantity = subOutQuantities,
                        OAmount = subOutAmounts,
                    });
                    InitCurrentInfoForXls(skey, infos, summaryEnterQuantities, summaryEnterAmounts, summaryOutQuantities, summaryOutAmounts);
                    break;
                case 3:
                    type = ModuleType.Report_WarehouseProdJournalOfMonth;
                    // Groups by BillMonth using ordinal string sorting of the month text, not a
                    // date comparison.
                    var dtosForMonth = _list.OrderBy(x => x.BillMonth);
                    string monthCompera = dtosForMonth.First().BillMonth;
                    foreach (var dto in dtosForMonth)
                    {
                        summaryEnterQuantities += dto.EnterQuantity ?? 0;
                        summaryEnterAmounts += dto.EAmount ?? 0;
                        summaryOutQuantities += dto.OutQuantity ?? 0;
                        summaryOutAmounts += dto.OAmount ?? 0;
                        if (monthCompera == dto.BillMonth)
                        {
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        else
                        {
                            // Subtotal row for the month grouping, labelled in the BillMonth
                            // column.
                            infos.Add(new WarehouseFlowDetailInfo()
                            {
                                BillMonth = ScreenViewModel.GetLanguageValue("SubAggregate"),
                                EnterQuantity = subEnterQuantities,
                                EAmount = subEnterAmounts,
                                OutQuantity = subOutQuantities,
                                OAmount = subOutAmounts,
                            });
                            subEnterQuantities = subOutQuantities = 0;
                            subEnterAmounts = subOutAmounts = 0;
                            subEnterQuantities += dto.EnterQuantity ?? 0;
                            subEnterAmounts += dto.EAmount ?? 0;
                            subOutQuantities += dto.OutQuantity ?? 0;
                            subOutAmounts += dto.OAmount ?? 0;
                        }
                        monthCompera = dto.BillMonth;
                        infos.Add(dto);
                    }
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        BillMonth = ScreenViewModel.GetLanguageValue("SubAggregate"),
                        EnterQuantity = subEnterQuantities,
                        EAmount = subEnterAmounts,
                        OutQuantity = subOutQuantities,
                        OAmount = subOutAmounts,
                    });
                    InitCurrentInfoForXls(skey, infos, summaryEnterQuantities, summaryEnterAmounts, summaryOutQuantities, summaryOutAmounts);
                    break;
            }

            // The template is looked up by the module type's enum name. If none matches, the
            // method returns quietly and no file is written.
            PrintDataHelper.CheckSystemFile(type);
            var printType = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == type.ToString());
            if (printType == null)
            {
                return;
            }
            // The fill object gets the module type and the _currentInfo built above, so the switch
            // must finish before this point.
            var handler = new PrintBuilder(printType, SelfView, new Quabevo.View.Report.WarehouseProdJournal_jpn.CustomOutput.PrintDataFill(type, _currentInfo, MessagePopUpPanel));
            // The spreadsheet is loaded with the column visibility choices set up in
            // InitialBaseVisibilityDictionary.
            handler.LoadspreadSheet(VisibilityDictionary);
            // The file name ends in a local timestamp down to the second, so two exports in the
            // same second get the same name.
            handler.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// Passes true to the base helper when there are no rows to show, meaning either no query
        /// result yet or an empty one.
        /// </summary>
        public override void HideWindow()
        {
            HideReportViewByThreeState(_list == null || _list.ToList().Count() <= 0);
        }

        /// <summary>
        /// Adds this report's columns after the base entries. Each entry gives a display name, a
        /// key and whether the column starts visible. Custom product property columns start hidden
        /// and are added only when they have a name.
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("BillNo"), ScreenViewModel.GetLanguageValue("BillNo"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));
            // Expects at least five ProdCustomPropInfo entries in the loaded custom property list.
            // With fewer, the indexing below throws.
            var prodCustomProps = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            if (!prodCustomProps[0].PropName.IsNullOrEmpty())
            {
                // The key "ProdPropValue1" matches the row property InitTableData fills, linking
                // the column to that value.
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodCustomProps[0].PropName, "ProdPropValue1", false));
            }
            if (!prodCustomProps[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodCustomProps[1].PropName, "ProdPropValue2", false));
            }
            if (!prodCustomProps[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodCustomProps[2].PropName, "ProdPropValue3", false));
            }
            if (!prodCustomProps[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodCustomProps[3].PropName, "ProdPropValue4", false));
            }
            if (!prodCustomProps[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodCustomProps[4].PropName, "ProdPropValue5", false));
            }
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterWarehouseHolder"), ScreenViewModel.GetLanguageValue("EnterWarehouseHolder"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterUnitPrice"), ScreenViewModel.GetLanguageValue("EnterUnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterBillAmount"), ScreenViewModel.GetLanguageValue("EnterBillAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterProductRemark"), ScreenViewModel.GetLanguageValue("EnterProductRemark"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseObject"), ScreenViewModel.GetLanguageValue("OutWarehouseObject"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutUnitPrice"), ScreenViewModel.GetLanguageValue("OutUnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutBillAmount"), ScreenViewModel.GetLanguageValue("OutBillAmount"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), ScreenViewModel.GetLanguageValue("OutWarehouseProductRemark"), false));
        }

        /// <summary>
        /// Feeds the layout's extra data sets on demand. The handler ignores any data source other
        /// than "DataSource1" and leaves unknown data sets without data.
        /// </summary>
        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                {
                    return;
                }
                switch (args.DataSetName)
                {
                    // One row whose ShowIndex is DisplayTableIndex at the time the event fires.
                    // The layout can use it to pick which grouping to show.
                    case "DataSet_Visibility":
                        {
                            var visilityVms = new List<ReportVisility>()
                        {
                            new ReportVisility()
                            {
                                ShowIndex = DisplayTableIndex
                            }
                        };
                            args.Data = visilityVms;
                            break;
                        }
                    // Passes the five custom property names to the layout as one row, so its
                    // column headers can follow the current names. Like the visibility setup, it
                    // needs at least five entries.
                    case "DataSet_ProdCustomProp":
                        {
                            var prodCustomProps = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                            ProdCustomProp reportProdCustomProp = new ProdCustomProp
                            {
                                PropValue1 = prodCustomProps[0].PropName,
                                PropValue2 = prodCustomProps[1].PropName,
                                PropValue3 = prodCustomProps[2].PropName,
                                PropValue4 = prodCustomProps[3].PropName,
                                PropValue5 = prodCustomProps[4].PropName
                            };
                            args.Data = new List<ProdCustomProp> { reportProdCustomProp };
                            break;
                        }
                }
            };
        }

        /// <summary>
        /// Collects every filter as a string and queries asynchronously. The reply replaces _list
        /// and updates DataSourceFirst; nothing is updated before it arrives.
        /// </summary>
        public override void InitTableData()
        {
            // Dates are sent as year-month-day text with no time part.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string prodNos = GetFilterProdNos();
            string catCodes = GetFilterProdCatCodes();
            string type = GetFilterType();
            string supppliers = GetFilterSupplierNos();
            string projects = GetFilterProjects();
            string departments = GetFilterDepartments();
            string customers = GetFilterCustomers();
            // Derived from the selected display mode, so changing the mode changes the query as
            // well as the export.
            string subTotalFlag = GetFilterSubTotalFlag();
            string storeRoom = GetFilterStoreRooms();
            // The four trailing filter arguments are always sent as null by this report.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetWarehouseProdJournal(startDate, endDate, catCodes, prodNos, type, supppliers,
                                                                                  projects, departments, customers, subTotalFlag, storeRoom, null, null, null, null),
                x => x.SaftyInvoke<QuabevoWarehouseFlowDetailInfoResponse>(quabevoResponse =>
                {
                    // Rows are changed in place, so DataSourceFirst, assigned below, gets the
                    // normalized objects.
                    _list = quabevoResponse.Infos;
                    foreach (var dto in _list)
                    {
                        // Enter rows copy the Enter-prefixed fields into the shared fields the
                        // report and export read. Only codes "0" and "1" set EnterName; codes "2"
                        // to "4" leave it as received.
                        if (IsEnterSearchType(dto.SearchType))
                        {
                            switch (dto.SearchType)
                            {
                                case "0":
                                    dto.EnterName = dto.EnterSupplierName;
                                    break;
                                case "1":
                                    dto.EnterName = dto.EnterOtherName;
                                    break;
                            }
                            // BusinessType holds the localized label for the numeric code. Codes
                            // outside "0" to "12" give an empty label.
                            dto.BusinessType = GetTypeCnName(dto.SearchType);
                            dto.BillDate = dto.EnterBillDate;
                            dto.BillCustomNo = dto.EnterBillCustomNo;
                            dto.ProdCustomNo = dto.EnterProdCustomNo;
                            dto.ProdName = dto.EnterProdName;
                            dto.DescItem = dto.EnterDescItem;
                            dto.Unit = dto.EnterUnit;
                            dto.ProdRemarks = dto.EnterProdRemark;
                            dto.ProjectName = dto.EnterProjectName;

                            dto.ProdPropValue1 = dto.EnterProdPropValue1;
                            dto.ProdPropValue2 = dto.EnterProdPropValue2;
                            dto.ProdPropValue3 = dto.EnterProdPropValue3;
                            dto.ProdPropValue4 = dto.EnterProdPropValue4;
                            dto.ProdPropValue5 = dto.EnterProdPropValue5;
                        }
                        else
                        {
                            // Every row that is not an enter type is treated as out. Codes "6" and
                            // "10" have no case here, so OutName stays as received.
                            switch (dto.SearchType)
                            {
                                case "5":
                                case "9":
                                    dto.OutName = dto.OutUserDepartment;
                                    break;
                                case "7":
                                    dto.OutName = dto.OutCustomerName;
                                    break;
                                case "8":
                                    dto.OutName = dto.OutSupplierName;
                                    break;
                            }
                            dto.BusinessType = GetTypeCnName(dto.SearchType);
                            dto.BillDate = dto.OutBillDate;
                            dto.BillCustomNo = dto.OutBillCustomNo;
                            dto.ProdCustomNo = dto.OutProdCustomNo;
                            dto.ProdName = dto.OutProdName;
                            dto.DescItem = dto.OutDescItem;
                            dto.Unit = dto.OutUnit;
                            dto.ProdRemarks = dto.OutProdRemark;
                            dto.ProjectName = dto.OutProjectName;

                            dto.ProdPropValue1 = dto.OutProdPropValue1;
                            dto.ProdPropValue2 = dto.OutProdPropValue2;
                            dto.ProdPropValue3 = dto.OutProdPropValue3;
                            dto.ProdPropValue4 = dto.OutProdPropValue4;
                            dto.ProdPropValue5 = dto.OutProdPropValue5;
                        }
                        // Empty project names become null so that the project grouping and the
                        // report see a single "no project" value.
                        if (dto.ProjectName.IsNullOrEmpty())
                        {
                            dto.ProjectName = null;
                        }
                    }
                    // Assigning again after the loop hands the report the fresh list of normalized
                    // rows.
                    DataSourceFirst = _list;
                }));
        }

        /// <summary>
        /// Codes "0" to "4" and three localized enter labels count as enter. Any other value,
        /// including null, is out. InitTableData and InitParseText both rely on this split.
        /// </summary>
        private static bool IsEnterSearchType(string searchType)
        {
            return searchType == ScreenViewModel.GetLanguageValue("PurchaseEnterWarehouse")
                || searchType == ScreenViewModel.GetLanguageValue("OtherEnterWarehouse")
                || searchType == ScreenViewModel.GetLanguageValue("CheckEnterWarehouse")
                || searchType == "0" || searchType == "1" || searchType == "2" || searchType == "3"
                || searchType == "4";
        }

        /// <summary>
        /// Maps the codes "0" to "12" to localized labels. Empty or unknown codes return an empty
        /// string.
        /// </summary>
        private string GetTypeCnName(string searchType)
        {
            switch (searchType)
            {
                case "0": return ScreenViewModel.GetLanguageValue("PurchaseEnterWarehouse");
                case "1": return ScreenViewModel.GetLanguageValue("OtherEnterWarehouse");
                case "2": return ScreenViewModel.GetLanguageValue("CheckEnterWarehouse");
                case "3": return ScreenViewModel.GetLanguageValue("SaleReturnWarehouse");
                case "4": return ScreenViewModel.GetLanguageValue("AllocateEnterWarehouse");
                case "5": return ScreenViewModel.GetLanguageValue("InternalUsing");
                case "6": return ScreenViewModel.GetLanguageValue("CheckOutWarehouse");
                case "7": return ScreenViewModel.GetLanguageValue("SellingOutWarehouse");
                case "8": return ScreenViewModel.GetLanguageValue("ReturnedOutWarehouse");
                case "9": return ScreenViewModel.GetLanguageValue("OtherOutWarehouse");
                case "10": return ScreenViewModel.GetLanguageValue("AllocateOutWarehouse");
                case "11": return ScreenViewModel.GetLanguageValue("AllEnterWarehouse");
                case "12": return ScreenViewModel.GetLanguageValue("AllOutWarehouse");
                case "": return "";
                default: return "";
            }
        }

        /// <summary>
        /// Reverse of GetTypeCnName: the chosen label becomes its code. "All", or any label not
        /// listed, gives an empty string, which the query receives as the type filter.
        /// </summary>
        protected string GetFilterType()
        {
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("PurchaseEnterWarehouse"))
            {
                return "0";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("OtherEnterWarehouse"))
            {
                return "1";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("CheckEnterWarehouse"))
            {
                return "2";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("SaleReturnWarehouse"))
            {
                return "3";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("AllocateEnterWarehouse"))
            {
                return "4";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("InternalUsing"))
            {
                return "5";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("CheckOutWarehouse"))
            {
                return "6";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("SellingOutWarehouse"))
            {
                return "7";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("ReturnedOutWarehouse"))
            {
                return "8";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("OtherOutWarehouse"))
            {
                return "9";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("AllocateOutWarehouse"))
            {
                return "10";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("AllEnterWarehouse"))
            {
                return "11";
            }
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("AllOutWarehouse"))
            {
                return "12";
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the summary sentence. Enter rows are counted and their Amount summed, out rows
        /// are only counted, and the wording depends on which counts are zero.
        /// </summary>
        public override void InitParseText()
        {
            // Uses the number of selected products when there is a selection, and otherwise the
            // size of the full product list.
            var prodCount = SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count;
            var chartBase = ScreenViewModel.GetLanguageValue("InputDataFrom") + ScreenViewModel.GetLanguageValue("EnterAndOutWarehouseBill");
            // Formats the dates with a fixed pattern that includes literal year, month and day
            // markers, whatever the current culture is.
            var skeyContent = string.Format(ScreenViewModel.GetLanguageValue("WarehouseProdJournalInitParseText1"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), prodCount);
            int enterCount = 0;
            decimal enterAmount = 0;
            int outCount = 0;
            foreach (var data in _list)
            {
                // Rows whose SearchType is one of the enter types of InitTableData are counted as
                // enter. Every other row counts as out, and only enter rows add to the amount.
                if (IsEnterSearchType(data.SearchType))
                {
                    enterCount++;
                    enterAmount += data.Amount;
                }
                else
                {
                    outCount++;
                }
            }
            // Example: three enter rows with Amounts 10, 20 and 30 plus two out rows give
            // enterCount 3, enterAmount 60 and outCount 2, so this branch is taken with the
            // "AccumulativeOutWarehouseCount" wording.
            if (enterCount > 0)
            {
                var outString = outCount > 0
                    ? string.Format(ScreenViewModel.GetLanguageValue("AccumulativeOutWarehouseCount"), outCount)
                    : ScreenViewModel.GetLanguageValue("NoHaveOutWarehouseInfo");
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("WarehouseProdJournalInitParseText2"), skeyContent, enterCount, enterAmount, outString, chartBase);
            }
            else
            {
                // With no enter rows, the text mentions only out rows, or says there is neither
                // kind if outCount is also 0.
                var outString = outCount > 0
                    ? string.Format(ScreenViewModel.GetLanguageValue("WarehouseProdJournalInitParseText3"), outCount)
                    : ScreenViewModel.GetLanguageValue("NoHaveEnterAndOutWarehouseInfo");
                // This branch joins the parts with a fixed pattern rather than a localized
                // template.
                ChartText = string.Format("{0}{1}。{2}", skeyContent, outString, chartBase);
            }
            // ChartText is announced by hand so the bound view picks up the new text.
            NotifyOfPropertyChange(() => ChartText);
        }

        #region PublicProps

        /// <summary>
        /// Built once on first read. "All" comes first, then the two combined types, then the five
        /// enter types and the six out types. Each label except "All" must match a check in
        /// GetFilterType to become a code.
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
                                    ScreenViewModel.GetLanguageValue("AllEnterWarehouse"),
                                    ScreenViewModel.GetLanguageValue("AllOutWarehouse"),
                                    ScreenViewModel.GetLanguageValue("PurchaseEnterWarehouse"),
                                    ScreenViewModel.GetLanguageValue("OtherEnterWarehouse"),
                                    ScreenViewModel.GetLanguageValue("CheckEnterWarehouse"),
                                    ScreenViewModel.GetLanguageValue("SaleReturnWarehouse"),
                                    ScreenViewModel.GetLanguageValue("AllocateEnterWarehouse"),
                                    ScreenViewModel.GetLanguageValue("InternalUsing"),
                                    ScreenViewModel.GetLanguageValue("CheckOutWarehouse"),
                                    ScreenViewModel.GetLanguageValue("SellingOutWarehouse"),
                                    ScreenViewModel.GetLanguageValue("ReturnedOutWarehouse"),
                                    ScreenViewModel.GetLanguageValue("OtherOutWarehouse"),
                                    ScreenViewModel.GetLanguageValue("AllocateOutWarehouse"),
                                };
                }
                return _billTypes;
            }
        }

        /// <summary>
        /// The setter announces the change but does not run a new query; the filter is read the
        /// next time InitTableData runs.
        /// </summary>
        public string BillTypeSelected
        {
            get
            {
                return _billTypeSelected;
            }
            set
            {
                _billTypeSelected = value;
                NotifyOfPropertyChange(() => BillTypeSelected);
            }
        }

        /// <summary>
        /// Only the SelectedDisplayConfig setter changes this value, and it always stays in the
        /// range 0 to 3.
        /// </summary>
        public int DisplayTableIndex { get; private set; }

        public IList<string> DisplayConfigList
        {
            get
            {
                return _displayConfigList;
            }
        }

        /// <summary>
        /// Maps the chosen label to DisplayTableIndex, and an unknown label falls back to 0. No
        /// change is announced here, so the new mode takes effect at the next query, report build
        /// or export.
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
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
                {
                    DisplayTableIndex = 2;
                }
                else if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromMonth"))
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
        /// Returns "1" to "3" for the same labels that give DisplayTableIndex 1 to 3. The default
        /// mode, or an unknown label, gives an empty string.
        /// </summary>
        public string GetFilterSubTotalFlag()
        {
            if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProduct"))
            {
                return "1";
            }
            if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromProject"))
            {
                return "2";
            }
            if (_selectedDisplayConfig == ScreenViewModel.GetLanguageValue("StatisticalFromMonth"))
            {
                return "3";
            }
            return string.Empty;
        }
        #endregion
        #endregion
    }
}
