/*
 * A warehouse inbound/outbound journal report. It loads flow rows for the chosen date range and
 * filters, and maps each row's receipt-side or issue-side fields into shared columns the report
 * binds to. It can also export those rows to Excel, optionally inserting subtotal rows per
 * product, project or month. The ActiveReports layout is read from an embedded resource. Report
 * callbacks supply column visibility, the current display mode and the product custom-property
 * names. Alongside the inbound custom-property filter inherited from the base class, it keeps a
 * parallel outbound one in SearchListOut, CustomPropNamesOut and SelectedPropIndexOut.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.WarehouseProdJournal
{
    /// <summary>
    /// View model for the warehouse product journal. The base class drives the query, rendering and
    /// filter lists; this class overrides the data fetch, the Excel export, the visibility columns
    /// and the summary text, and adds the outbound custom-property filter state.
    /// </summary>
    public class WarehouseProdJournalActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseProdJournalActiveReportViewModel
    {
        #region Override from BaseActiveReportViewModel
        public override string DataSources
        {
            // Fixed label naming the two bill kinds the report reads: receipt bills and issue
            // bills.
            get { return "入库单、出库单"; }
        }
        #endregion
        #region Indepent
        private List<string> _billTypes;
        private string _billTypeSelected;
        private IList<WarehouseFlowDetailInfo> _list;
        private IList<CommonTuple<string, double>> _prodWarehouses;
        /// <summary>
        /// Snapshot handed to PrintDataFill on export: summary period text, the rows to print (with
        /// any subtotal rows), then total inbound quantity and amount and total outbound quantity
        /// and amount.
        /// </summary>
        private CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal> _currentInfo;

        /// <summary>
        /// Display-mode labels whose order matches DisplayTableIndex 0 to 3: default, subtotal by
        /// product, by project and by month.
        /// </summary>
        private readonly IList<string> _displayConfigList = new List<string>
                                                                {
                                                                    "默认",
                                                                    "按物品小计",
                                                                    "按项目小计",
                                                                    "按月小计"
                                                                };

        private string _selectedDisplayConfig = "默认";
        /// <summary>
        /// Search keys and values for the outbound custom-property filter, kept apart from the base
        /// class's inbound search list so the two filters don't overwrite each other.
        /// </summary>
        private Dictionary<string, string> _searchListOut = new Dictionary<string, string>();
        /// <summary>
        /// Key in SearchListOut that holds the selected outbound property's mapping name.
        /// </summary>
        protected readonly string FilterCustomPropNameOut = "CustomPropName";
        /// <summary>
        /// Key in SearchListOut that holds the value typed for the selected outbound property.
        /// </summary>
        protected readonly string FilterCustomPropValueOut = "CustomProp";
        /// <summary>
        /// Prefix removed from a mapping name before the rest is parsed as a 1-based number, for
        /// example "property_value3" becomes 3.
        /// </summary>
        protected readonly string CustomMappingNamePrxfixOut = "property_value";



        /// <summary>
        /// 自定义报表实现入口
        /// </summary>
        /// <param name="objects"></param>
        public WarehouseProdJournalActiveReportViewModel(object objects)
        {
            // The constructor argument is not read; only the report name is set here.
            ReportName = "WarehouseProdJournal";
        }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // Loads the layout embedded under "<assembly
                // name>.ActiveReportWarehouseProdJournal.rdlx". For an assembly named
                // Quabevo.View.Report.WarehouseProdJournal that is
                // "Quabevo.View.Report.WarehouseProdJournal.ActiveReportWarehouseProdJournal.rdlx".
                // A null stream results if no resource has that exact name.
                return GetType().Assembly.GetManifestResourceStream(
                                string.Format("{0}.ActiveReportWarehouseProdJournal.rdlx", GetType().Assembly.GetName().Name));
            }
        }


        /// <summary>
        /// 饼状图数据源
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        protected override void OnInitialize()
        {

            // Base initialization runs first; the filter set-up below depends on the state it
            // prepares.
            base.OnInitialize();

            // Starts with an empty row list so an export or print before the first query sees a
            // non-null Second.
            _currentInfo = new CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal> { Second = new List<WarehouseFlowDetailInfo>() };
            // DataSourceFirst and _list begin as the same empty list, so InitParseText, HideWindow
            // and ExportToXls can read _list before any response arrives.
            DataSourceFirst = _list = new List<WarehouseFlowDetailInfo>();
            DataSourceSecond = new List<ProdInfo>();
            // Raises the change notice so the bill-type selector fills from the lazily built list
            // before "全部" (all) is selected.
            NotifyOfPropertyChange(() => BillTypes);
            BillTypeSelected = "全部";

            // The filter sources load before InitReport. The outbound custom-property list is
            // fetched synchronously inside InitCustomPropNamesOut.
            InitStoreRooms(false);
            InitProjects();
            InitDepartment();
            InitCustomPropNames();
            InitCustomPropNamesOut();
            // Called last so the report is built after every filter default is in place.
            InitReport();
        }

        private void InitCurrentInfoForXls(string summaryDate, IList<WarehouseFlowDetailInfo> infos, double summaryEnterQuantity,
           decimal summaryEnterAmount, double summaryOutQuantity, decimal summaryOutAmount)
        {
            // Replaces the whole export snapshot on each call, so the values from the last export
            // never carry into the next one.
            _currentInfo = new CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal>(
                                                                    summaryDate,
                                                                    infos,
                                                                    summaryEnterQuantity,
                                                                    summaryEnterAmount,
                                                                    summaryOutQuantity,
                                                                    summaryOutAmount
                                                                   );
        }

        public override void ExportToXls()
        {
            // "{0:D}" is the long date pattern of the current culture, so this text varies with
            // the user's locale.
            var summaryDate = string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate);
            ModuleType moduleType = ModuleType.Report_WarehouseProdJournal;
            // Ends quietly with nothing exported when the last query returned no rows. This check
            // also keeps the First() calls in the subtotal branches from running on an empty
            // sequence.
            if (_list.Count == 0)
            {
                return;
            }
            List<WarehouseFlowDetailInfo> infos = new List<WarehouseFlowDetailInfo>();

            double summaryEnterQuantity = 0; decimal summaryEnterAmount = 0;
            double summaryOutQuantity = 0; decimal summaryOutAmount = 0;
            double sumProdEnterQuantity = 0; double sumProdOutQuantity = 0;
            decimal sumProdEnterAmount = 0; decimal sumProdOutAmount = 0;

            // DisplayTableIndex comes from SelectedDisplayConfig and picks both the row layout and
            // the print template module. Grand totals are summed in every branch; the subtotal
            // branches also add a subtotal row after each group.
            switch (DisplayTableIndex)
            {
                case 0:

                    moduleType = ModuleType.Report_WarehouseProdJournal;
                    foreach (var item in _list)
                    {
                        summaryEnterQuantity += item.EnterQuantity ?? 0;
                        summaryEnterAmount += item.EAmount ?? 0;
                        summaryOutQuantity += item.OutQuantity ?? 0;
                        summaryOutAmount += item.OAmount ?? 0;
                    }
                    InitCurrentInfoForXls(summaryDate, _list, summaryEnterQuantity, summaryEnterAmount,
                      summaryOutQuantity, summaryOutAmount);
                    break;

                case 1://按物品小计
                    moduleType = ModuleType.Report_WarehouseProdJournalOfProd;
                    // Rows are sorted by product name, then by custom number, but a group ends
                    // whenever ProdCustomNo changes. Two products with the same name stay apart
                    // because the second key keeps their rows together.
                    var datas = _list.OrderBy(x => x.ProdName).ThenBy(x => x.ProdCustomNo);
                    // Seeds the group key from the first sorted row, so that row adds to the
                    // running subtotal instead of first writing an empty subtotal.
                    var tempData = datas.First().ProdCustomNo;
                    foreach(var item in datas)
                    {
                        summaryEnterQuantity += item.EnterQuantity ?? 0;
                        summaryEnterAmount += item.EAmount ?? 0;
                        summaryOutQuantity += item.OutQuantity ?? 0;
                        summaryOutAmount += item.OAmount ?? 0;
                        // Example: rows A (in 5), A (in 3), B (out 2). The two A rows add 8 to the
                        // running inbound sum. At B, a subtotal row with EnterQuantity 8 is added
                        // before B, the sums reset, and B's 2 starts the new group. The subtotal
                        // for B is added after the loop.
                        if (tempData == item.ProdCustomNo)
                        {
                            sumProdEnterQuantity += item.EnterQuantity ?? 0;
                            sumProdEnterAmount += item.EAmount ?? 0;
                            sumProdOutQuantity += item.OutQuantity ?? 0;
                            sumProdOutAmount += item.OAmount ?? 0;
                        }
                        else
                        {
                            // The subtotal label goes in ProdCustomNo, the column this mode groups
                            // on, and its other fields stay unset.
                            infos.Add(new WarehouseFlowDetailInfo()
                           {
                               ProdCustomNo = "小计",
                               EnterQuantity = sumProdEnterQuantity,
                               EAmount = sumProdEnterAmount,
                               OutQuantity = sumProdOutQuantity,
                               OAmount = sumProdOutAmount
                           });
                            // Reset, then seed with the current row, since that row is the first
                            // row of the new group.
                            sumProdEnterQuantity = 0; sumProdEnterAmount = 0;
                            sumProdOutQuantity = 0; sumProdOutAmount = 0;

                            sumProdEnterQuantity += (item.EnterQuantity ?? 0);
                            sumProdEnterAmount += (item.EAmount ?? 0);
                            sumProdOutQuantity += (item.OutQuantity ?? 0);
                            sumProdOutAmount += (item.OAmount ?? 0);
                        }

                        // The key is updated and the row added after any subtotal, so each
                        // subtotal appears directly below the rows it sums.
                        tempData = item.ProdCustomNo;
                        infos.Add(item);

                    }
                    // Closes the last group; without it the final group would have no subtotal.
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        ProdCustomNo = "小计",
                        EnterQuantity = sumProdEnterQuantity,
                        EAmount = sumProdEnterAmount,
                        OutQuantity = sumProdOutQuantity,
                        OAmount = sumProdOutAmount
                    });
                    InitCurrentInfoForXls(summaryDate, infos, summaryEnterQuantity, summaryEnterAmount,
                        summaryOutQuantity, summaryOutAmount);
                    break;
                case 2:

                    moduleType = ModuleType.Report_WarehouseProdJournalOfProject;
                    // Groups by project name only. Rows of different projects that share a name
                    // fall into one group.
                    var projdatas = _list.OrderBy(x => x.ProjectName);
                    var tempProjData = projdatas.First().ProjectName;
                    foreach (var item in projdatas)
                    {
                        summaryEnterQuantity += item.EnterQuantity ?? 0;
                        summaryEnterAmount += item.EAmount ?? 0;
                        summaryOutQuantity += item.OutQuantity ?? 0;
                        summaryOutAmount += item.OAmount ?? 0;
                        // Empty and null project names count as the same group. InitTableData
                        // already turns empty names into null, and this test also covers a mix of
                        // the two.
                        if (tempProjData == item.ProjectName|| (tempProjData.IsNullOrEmpty() && item.ProjectName.IsNullOrEmpty()))
                        {
                            sumProdEnterQuantity += item.EnterQuantity ?? 0;
                            sumProdEnterAmount += item.EAmount ?? 0;
                            sumProdOutQuantity += item.OutQuantity ?? 0;
                            sumProdOutAmount += item.OAmount ?? 0;
                        }
                        else
                        {
                            // The subtotal label goes in ProjectName, the column this mode groups
                            // on.
                            infos.Add(new WarehouseFlowDetailInfo()
                            {
                                ProjectName = "小计",
                                EnterQuantity = sumProdEnterQuantity,
                                EAmount = sumProdEnterAmount,
                                OutQuantity = sumProdOutQuantity,
                                OAmount = sumProdOutAmount
                            });
                            sumProdEnterQuantity = 0; sumProdEnterAmount = 0;
                            sumProdOutQuantity = 0; sumProdOutAmount = 0;

                            sumProdEnterQuantity += (item.EnterQuantity ?? 0);
                            sumProdEnterAmount += (item.EAmount ?? 0);
                            sumProdOutQuantity += (item.OutQuantity ?? 0);
                            sumProdOutAmount += (item.OAmount ?? 0);
                        }

                        tempProjData = item.ProjectName;
                        infos.Add(item);

                    }
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        ProjectName = "小计",
                        EnterQuantity = sumProdEnterQuantity,
                        EAmount = sumProdEnterAmount,
                        OutQuantity = sumProdOutQuantity,
                        OAmount = sumProdOutAmount
                    });
                    InitCurrentInfoForXls(summaryDate, infos, summaryEnterQuantity, summaryEnterAmount,
                summaryOutQuantity, summaryOutAmount);
                    break;
                case 3:
                    moduleType = ModuleType.Report_WarehouseProdJournalOfMonth;
                    // BillMonth is a string, so this is an ordinal string sort; groups follow that
                    // text order.
                    var monthdatas = _list.OrderBy(x => x.BillMonth);
                    var tempMonthData = monthdatas.First().BillMonth;
                    foreach (var item in monthdatas)
                    {
                        summaryEnterQuantity += item.EnterQuantity ?? 0;
                        summaryEnterAmount += item.EAmount ?? 0;
                        summaryOutQuantity += item.OutQuantity ?? 0;
                        summaryOutAmount += item.OAmount ?? 0;
                        // Same break rule as above: a BillMonth that differs from the previous
                        // row's closes the group.
                        if (tempMonthData == item.BillMonth)
                        {
                            sumProdEnterQuantity += item.EnterQuantity ?? 0;
                            sumProdEnterAmount += item.EAmount ?? 0;
                            sumProdOutQuantity += item.OutQuantity ?? 0;
                            sumProdOutAmount += item.OAmount ?? 0;
                        }
                        else
                        {
                            // The subtotal label goes in BillMonth, the column this mode groups
                            // on.
                            infos.Add(new WarehouseFlowDetailInfo()
                            {
                                BillMonth = "小计",
                                EnterQuantity = sumProdEnterQuantity,
                                EAmount = sumProdEnterAmount,
                                OutQuantity = sumProdOutQuantity,
                                OAmount = sumProdOutAmount
                            });
                            sumProdEnterQuantity = 0; sumProdEnterAmount = 0;
                            sumProdOutQuantity = 0; sumProdOutAmount = 0;

                            sumProdEnterQuantity += (item.EnterQuantity ?? 0);
                            sumProdEnterAmount += (item.EAmount ?? 0);
                            sumProdOutQuantity += (item.OutQuantity ?? 0);
                            sumProdOutAmount += (item.OAmount ?? 0);
                        }

                        tempMonthData = item.BillMonth;
                        infos.Add(item);

                    }
                    infos.Add(new WarehouseFlowDetailInfo()
                    {
                        BillMonth = "小计",
                        EnterQuantity = sumProdEnterQuantity,
                        EAmount = sumProdEnterAmount,
                        OutQuantity = sumProdOutQuantity,
                        OAmount = sumProdOutAmount
                    });
                    InitCurrentInfoForXls(summaryDate, infos, summaryEnterQuantity, summaryEnterAmount,
                summaryOutQuantity, summaryOutAmount);
                    break;
            }

            // 查找打印模板
            PrintDataHelper.CheckSystemFile(moduleType);
            // Takes the first template whose Module text equals the enum name of the chosen module
            // type, after CheckSystemFile has run for that module.
            var carSummaryTemplate = PrintDataHelper.PrinteTemplates.FirstOrDefault
                                                   (x => x.Module == moduleType.ToString());
            // With no matching template the export ends silently, and _currentInfo keeps the
            // snapshot just built.
            if (carSummaryTemplate == null) return;
            // 浏览Excel
            var printBuilder = new PrintBuilder(carSummaryTemplate, this.SelfView, new CustomOutput.PrintDataFill(moduleType, _currentInfo, this.MessagePopUpPanel));
            printBuilder.LoadspreadSheet(this.VisibilityDictionary);
            // The file name ends in a 14-digit local timestamp (yyyyMMddHHmmss), so repeated
            // exports within one second get the same name.
            printBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        public override void HideWindow()
        {
            // Passes true when there is no result list or it is empty; the base class decides what
            // each state shows.
            HideReportViewByThreeState(_list == null || _list.ToList().Count().Equals(0));
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("单号", "单号"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("规格型号", "规格型号"));
            // Reads the product custom-property definitions held by the shared home report manager
            // view model, keeping only those of the product module type.
            var customProps = ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // Indexes five entries, so the filtered list must hold at least five; fewer throws
            // ArgumentOutOfRangeException. Only properties with a name get a column, bound to
            // ProdPropValue1 to ProdPropValue5 in order.
            if (!customProps[0].PropName.IsNullOrEmpty())
                base.VisibilityDictionary.Add(new ReportVisibilityConfig(customProps[0].PropName, "ProdPropValue1", false));
            if (!customProps[1].PropName.IsNullOrEmpty())
                base.VisibilityDictionary.Add(new ReportVisibilityConfig(customProps[1].PropName, "ProdPropValue2", false));
            if (!customProps[2].PropName.IsNullOrEmpty())
                base.VisibilityDictionary.Add(new ReportVisibilityConfig(customProps[2].PropName, "ProdPropValue3", false));
            if (!customProps[3].PropName.IsNullOrEmpty())
                base.VisibilityDictionary.Add(new ReportVisibilityConfig(customProps[3].PropName, "ProdPropValue4", false));
            if (!customProps[4].PropName.IsNullOrEmpty())
                base.VisibilityDictionary.Add(new ReportVisibilityConfig(customProps[4].PropName, "ProdPropValue5", false));

            // Inbound and outbound columns follow; the two remark columns take the same extra
            // false argument as the custom-property columns.
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("入库方", "入库方"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("入库单价", "入库单价"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("入库金额", "入库金额"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("入库物品备注", "入库物品备注", false));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("出库对象", "出库对象"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("出库单价", "出库单价"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("出库金额", "出库金额"));
            base.VisibilityDictionary.Add(new ReportVisibilityConfig("出库物品备注", "出库物品备注", false));
        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // Adds a handler that answers the report's data-set requests. Only requests for
            // "DataSource1" are handled; any other source is left to other handlers.
            LocateDataSource += new LocateDataSourceEventHandler((sender, args) =>
            {
                // Other data sources get no data here.
                if (args.DataSourceName != "DataSource1")
                    return;

                switch (args.DataSetName)
                {
                    // One row carrying the current display mode, so the layout can show the
                    // matching table.
                    case "DataSet_Visibility":
                        var visibilityList = new List<ReportVisility>
                        {
                            new ReportVisility {ShowIndex = DisplayTableIndex}
                        };
                        args.Data = visibilityList;
                        break;
                    // Sends the names of the first five product custom properties as one row; the
                    // list must hold at least five entries, as in InitialBaseVisibilityDictionary.
                    case "DataSet_ProdCustomProp":
                        List<CustomPropInfo> customProps=Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                        var prodProp = new ProdCustomProp
                        {
                            PropValue1 = customProps[0].PropName,
                            PropValue2 = customProps[1].PropName,
                            PropValue3 = customProps[2].PropName,
                            PropValue4 = customProps[3].PropName,
                            PropValue5 = customProps[4].PropName
                        };
                        args.Data = new List<ProdCustomProp>
                        {
                            prodProp
                        };
                        break;
                }
            });
        }

        public override void InitTableData()
        {
            // Dates are sent as "yyyy-MM-dd" text; any time part of StartDate or EndDate is
            // dropped.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string prodNos = GetFilterProdNos();
            string catCodes = GetFilterProdCatCodes();
            string type = GetFilterType();
            string supppliers = GetFilterSupplierNos();
            string projects = GetFilterProjects();
            string departments = GetFilterDepartments();
            string customers = GetFilterCustomers();
            string subTotalFlag = GetFilterSubTotalFlag();
            string storeRoom = GetFilterStoreRooms();
            // The inbound property filter is sent only when the selected mapping name is a known
            // key. Otherwise both name and value go as null, even if a value was typed.
            string propMappingName =
                        CustomPropNames != null
                        && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName))
                            ? GetSearchValue(FilterCustomPropName)
                            : null;
            string propValue = propMappingName == null
                                ? null
                                : GetSearchValue(FilterCustomPropValue);

            // The same rule for the outbound property, read from SearchListOut and checked against
            // CustomPropNamesOut.
            string propMappingNameOut =
                        CustomPropNamesOut != null
                        && CustomPropNamesOut.ContainsKey(GetSearchValueOut(FilterCustomPropNameOut))
                            ? GetSearchValueOut(FilterCustomPropNameOut)
                            : null;
            string propValueOut = propMappingNameOut == null
                                ? null
                                : GetSearchValueOut(FilterCustomPropValueOut);

            // Sends the request through QuabevoRequest. The callback, wrapped in SaftyInvoke,
            // reads the response's Infos, rewrites each row and then binds the list.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetWarehouseProdJournal
                (startDate, endDate, catCodes, prodNos, type, supppliers, projects, departments, customers, subTotalFlag, storeRoom,
                propMappingName, propValue, propMappingNameOut, propValueOut),
                x => x.SaftyInvoke<QuabevoWarehouseFlowDetailInfoResponse>(quabevoResponse =>
                {
                    // Replaces _list with the response rows; the export and summary text read this
                    // list from now on.
                    _list = quabevoResponse.Infos;

                    foreach (var item in _list)
                    {
                        // Each row holds receipt-side and issue-side fields. SearchType decides
                        // which side is copied into the shared columns. The codes "0" to "7" and
                        // the four inbound names take the Enter side; every other value, including
                        // null, takes the Out side.
                        switch (item.SearchType)
                        {
                            case "采购入库":
                            case "其他入库":
                            case "盘点入库":
                            case "生产入库":
                            case "0":
                            case "1":
                            case "2":
                            case "3":
                            case "4":
                            case "5":
                            case "6":
                            case "7":
                                // The source of EnterName depends on the code: supplier for "0";
                                // other party for "1", "5", "6" and "7"; customer for "3". Codes
                                // "2" and "4" and the text values leave EnterName unchanged.
                                switch (item.SearchType)
                                {
                                    case "0"://采购入库
                                        item.EnterName = item.EnterSupplierName;
                                        break;
                                    case "1"://其他入库
                                    case "5"://生产入库
                                    case "6"://委外加工
                                    case "7"://生产退料
                                        item.EnterName = item.EnterOtherName;
                                        break;
                                    case "3"://销售退货
                                        item.EnterName = item.EnterCustomerName;
                                        break;
                                }
                                // For the text SearchType values GetTypeCnName returns an empty
                                // string, so their BusinessType is blank while the other shared
                                // fields are still copied.
                                item.BusinessType = GetTypeCnName(item.SearchType);
                                item.BillDate = item.EnterBillDate;
                                item.BillCustomNo = item.EnterBillCustomNo;
                                item.ProdCustomNo = item.EnterProdCustomNo;
                                item.ProdName = item.EnterProdName;
                                item.DescItem = item.EnterDescItem;
                                item.Unit = item.EnterUnit;
                                item.ProdRemarks = item.EnterProdRemark;
                                item.ProjectName = item.EnterProjectName;
                                item.ProdPropValue1 = item.EnterProdPropValue1;
                                item.ProdPropValue2 = item.EnterProdPropValue2;
                                item.ProdPropValue3 = item.EnterProdPropValue3;
                                item.ProdPropValue4 = item.EnterProdPropValue4;
                                item.ProdPropValue5 = item.EnterProdPropValue5;
                                break;
                            default:
                                // OutName comes from the user department for "8", "12", "14" and
                                // "15", the customer for "10" and the supplier for "11". Other
                                // codes such as "9" and "13" leave it unchanged.
                                switch (item.SearchType)
                                {
                                    case "8"://内部领用
                                    case "12"://其他出库
                                    case "14"://委外领料
                                    case "15"://生产领料
                                        item.OutName = item.OutUserDepartment;
                                        break;
                                    case "10"://销售出库
                                        item.OutName = item.OutCustomerName;
                                        break;
                                    case "11"://采购退货
                                        item.OutName = item.OutSupplierName;
                                        break;
                                }
                                // Same shared columns as the inbound branch, filled from the Out
                                // fields.
                                item.BusinessType = GetTypeCnName(item.SearchType);
                                item.BillDate = item.OutBillDate;
                                item.BillCustomNo = item.OutBillCustomNo;
                                item.ProdCustomNo = item.OutProdCustomNo;
                                item.ProdName = item.OutProdName;
                                item.DescItem = item.OutDescItem;
                                item.Unit = item.OutUnit;
                                item.ProdRemarks = item.OutProdRemark;
                                item.ProjectName = item.OutProjectName;
                                item.ProdPropValue1 = item.OutProdPropValue1;
                                item.ProdPropValue2 = item.OutProdPropValue2;
                                item.ProdPropValue3 = item.OutProdPropValue3;
                                item.ProdPropValue4 = item.OutProdPropValue4;
                                item.ProdPropValue5 = item.OutProdPropValue5;
                                break;
                        }
                        // Empty project names become null, so blank projects sort and group as one
                        // value in the project-subtotal export.
                        if (item.ProjectName.IsNullOrEmpty())
                            item.ProjectName = null;
                    }
                    // Binding the rewritten list updates the report's first data source.
                    DataSourceFirst = _list;
                }));
        }

        private string GetTypeCnName(string searchType)
        {
            // Maps a numeric type code from "0" to "17" to its Chinese label. An empty string,
            // null and any unknown code give an empty label.
            switch (searchType)
            {
                case "0":
                    return "采购入库";

                case "1":
                    return "其他入库";

                case "2":
                    return "盘点入库";

                case "3":
                    return "销售退货";

                case "4":
                    return "调拨入库";

                case "5":
                    return "生产入库";

                case "6":
                    return "委外加工";

                case "7":
                    return "生产退料";

                case "8":
                    return "内部领用";

                case "9":
                    return "盘点出库";

                case "10":
                    return "销售出库";

                case "11":
                    return "采购退货";

                case "12":
                    return "其他出库";

                case "13":
                    return "调拨出库";

                case "14":
                    return "委外领料";

                case "15":
                    return "生产领料";

                case "16":
                    return "全部入库";

                case "17":
                    return "全部出库";
                case "":
                    return "";
                default:
                    return "";
            }
        }

        protected string GetFilterType()
        {
            // The reverse of GetTypeCnName for the selected label. "全部" (all) and any unlisted
            // label give an empty string.
            switch (BillTypeSelected)
            {
                case "采购入库":
                    return "0";
                case "其他入库":
                    return "1";
                case "盘点入库":
                    return "2";
                case "销售退货":
                    return "3";
                case "调拨入库":
                    return "4";
                case "生产入库":
                    return "5";
                case "委外加工":
                    return "6";
                case "生产退料":
                    return "7";
                case "内部领用":
                    return "8";
                case "盘点出库":
                    return "9";
                case "销售出库":
                    return "10";
                case "采购退货":
                    return "11";
                case "其他出库":
                    return "12";
                case "调拨出库":
                    return "13";
                case "委外领料":
                    return "14";
                case "生产领料":
                    return "15";
                case "全部入库":
                    return "16";
                case "全部出库":
                    return "17";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获取出库类型过滤条件
        /// </summary>
        /// <returns></returns>
        private string GetTypeOutCondition()
        {
            if (BillTypeSelected == "全部" || BillTypeSelected == "全部出库")
                return "'0', '1', '2', '3', '4'";

            if (BillTypeSelected == "内部领用")
                return "'0'";

            if (BillTypeSelected == "盘点出库")
                return "'1'";

            if (BillTypeSelected == "销售出库")
                return "'2'";

            if (BillTypeSelected == "采购退货")
                return "'3'";

            if (BillTypeSelected == "其他出库")
                return "'4'";

            return "10";
        }

        private string GetTypeEnterCondition()
        {
            if (BillTypeSelected == "全部" || BillTypeSelected == "全部入库")
                return "'0', '1', '2', '3', '4'";

            if (BillTypeSelected == "采购入库")
                return "'0'";

            if (BillTypeSelected == "其他入库")
                return "'1'";

            if (BillTypeSelected == "盘点入库")
                return "'2'";

            return "10";
        }

        public override void InitParseText()
        {
            // The count is the number of selected products, or all products from GetProdInfos when
            // none are selected.
            int productNumber =
                SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count;

            string dataSource = "\r\n    数据来源：入库单、出库单";
            string startDateStr = StartDate.ToString("yyyy年MM月dd日");
            string endDateStr = EndDate.ToString("yyyy年MM月dd日");

            // Opening clause of the summary: the period and how many products it covers.
            string fdPl1 = string.Format("    自{0}-{1}，您选择的{2}个物品", startDateStr, endDateStr, productNumber);
            int enterCount = 0;
            decimal enterAmount = 0;
            int outCount = 0;
            // Walks _list, which OnInitialize sets to an empty list, so this runs before the first
            // query. The receipt amount sums item.Amount of the receipt rows.
            foreach (var item in _list)
            {
                // Only rows whose SearchType is one of the inbound types are counted as receipts.
                // Every other row counts as an issue.
                if (new[] { "采购入库", "其他入库", "盘点入库", "生产入库", "0", "1", "2", "3", "4", "5", "6", "7" }.Contains(item.SearchType))
                {
                    enterCount++;
                    enterAmount += item.Amount;
                }
                else
                {
                    outCount++;
                }
            }
            // Example: three receipt rows with amounts 100, 50 and 25 and two issue rows give
            // "累计入库3次，累计入库金额175元；累计出库2次" (3 receipts, 175 yuan, 2 issues).
            if (enterCount > 0)
            {
                string sOutCount = outCount > 0
                                       ? string.Format("累计出库{0}次", outCount)
                                       : "暂无出库信息";
                ChartText = string.Format("{0}，累计入库{1}次，累计入库金额{2}元；{3}。{4}", fdPl1, enterCount, enterAmount,
                                          sOutCount, dataSource);
            }
            else
            {
                // With no receipts the text names the issue count and says there are no receipts,
                // or says there are no records of either kind.
                string test = (outCount > 0 ? string.Format("，累计出库{0}次；暂无入库信息", outCount) : "均无出库/入库记录");
                ChartText = string.Format("{0}{1}。{2}", fdPl1, test, dataSource);
            }
            NotifyOfPropertyChange(() => ChartText);
        }
        #endregion

        #region Dependency Property

        public List<string> BillTypes
        {
            get
            {
                // Built on first read and then reused. "全部" comes first, and the specific labels
                // match the cases in GetFilterType.
                if (_billTypes == null)
                {
                    _billTypes = new List<string>
                     {
                         "全部", 
                         "全部入库", 
                         "全部出库",
                         "采购入库", 
                         "其他入库", 
                         "盘点入库", 
                         "销售退货", 
                         "调拨入库", 
                         "生产入库", 
                         "委外加工", 
                         "生产退料",
                         "内部领用", 
                         "盘点出库", 
                         "销售出库", 
                         "采购退货", 
                         "其他出库", 
                         "调拨出库", 
                         "委外领料",
                         "生产领料",
                     };

                }

                return _billTypes;
            }
        }

        /// <summary>
        /// The setter raises a change notice; the query reads the value through GetFilterType.
        /// </summary>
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
        /// Set only by the SelectedDisplayConfig setter, to a value from 0 to 3; both the export
        /// and the visibility data set read it.
        /// </summary>
        public int DisplayTableIndex { get; private set; }
        public IList<string> DisplayConfigList { get { return _displayConfigList; } }
        public string SelectedDisplayConfig
        {
            get { return _selectedDisplayConfig; }
            set
            {
                _selectedDisplayConfig = value;
                // Unknown labels fall back to 0, the plain journal layout. The setter raises no
                // change notice for either property.
                switch (_selectedDisplayConfig)
                {
                    case "默认":
                        DisplayTableIndex = 0;
                        break;

                    case "按物品小计":
                        DisplayTableIndex = 1;
                        break;
                    case "按项目小计":
                        DisplayTableIndex = 2;
                        break;
                    case "按月小计":
                        DisplayTableIndex = 3;
                        break;
                    default:
                        DisplayTableIndex = 0;
                        break;
                }
            }
        }

        public string GetFilterSubTotalFlag()
        {
            // Default mode sends an empty flag and product mode sends "1". Project mode and month
            // mode both send "2".
            switch (SelectedDisplayConfig)
            {
                case "默认":
                    return string.Empty;
                case "按物品小计":
                    return "1";
                case "按项目小计":
                    return "2";
                case "按月小计":
                    return "2";
                default:
                    return string.Empty;
            }
        }

        protected override string GetCustomPropModuleType
        {
            // Module type used to load the inbound (receipt) custom properties;
            // GetCustomPropModuleTypeOut is its outbound counterpart.
            get { return CustomPropModuleType.EnterWare; }
        }

        public Dictionary<string, string> SearchListOut
        {
            get { return _searchListOut; }
            set
            {
                _searchListOut = value;
                NotifyOfPropertyChange(() => SearchListOut);
            }
        }

        /// <summary>
        /// Returns an empty string when the key is missing or its value is null, so callers never
        /// receive null.
        /// </summary>
        public string GetSearchValueOut(string searchKey)
        {
            string empty = string.Empty;
            if (!SearchListOut.ContainsKey(searchKey))
            {
                return empty;
            }

            // A stored null, such as the one SelectCustomPropOut writes, reads back as empty here.
            return SearchListOut[searchKey] ?? empty;
        }

        private ObservableCollection<CustomPropInfo> _customPropInfosOut;
        public ObservableCollection<CustomPropInfo> CustomPropInfosOut
        {
            get { return _customPropInfosOut; }
            set
            {
                _customPropInfosOut = value;
                NotifyOfPropertyChange(() => CustomPropInfosOut);
            }
        }

        public virtual void SelectCustomPropOut()
        {
            if (!CustomPropNamesOut.ContainsKey(GetSearchValueOut(FilterCustomPropNameOut)))
                return;

            // The index is the position of the selected key in the dictionary's enumeration order.
            // With keys property_value1 and property_value3, choosing property_value3 gives 1.
            int index =
                CustomPropNamesOut.TakeWhile(prop => prop.Key != GetSearchValueOut(FilterCustomPropNameOut))
                                 .Count();

            SelectedPropIndexOut = index;
            NotifyOfPropertyChange(() => SearchListOut);
            // Clears the typed value whenever the property changes, so an old value is not applied
            // to the new property.
            SetSearchValueOut(FilterCustomPropValueOut, null);
        }

        public bool HaveNoCustomPropOut
        {
            // False while the outbound list is not loaded yet, true once it is loaded with no
            // named property.
            get { return CustomPropInfosOut == null ? false : !CustomPropInfosOut.Any(x => x.PropName.IsNotNullOrEmpty()); }
        }

        private Dictionary<string, string> _customPropNamesOut;
        public Dictionary<string, string> CustomPropNamesOut
        {
            get { return _customPropNamesOut; }
            set
            {
                _customPropNamesOut = value;
                NotifyOfPropertyChange(() => CustomPropNamesOut);
            }
        }

        private int _selectedPropIndexOut;
        public int SelectedPropIndexOut
        {
            get { return _selectedPropIndexOut; }
            set
            {
                _selectedPropIndexOut = value;
                NotifyOfPropertyChange(() => SelectedPropIndexOut);
            }
        }

        protected void InitCustomPropNamesInnerOut()
        {
            // Keeps only named properties, keyed by MappingName. A repeated MappingName makes
            // ToDictionary throw ArgumentException.
            CustomPropNamesOut =
                CustomPropInfosOut.Where(x => x.PropName.IsNotNullOrEmpty()).ToDictionary(x => x.MappingName, y => y.PropName);
            NotifyOfPropertyChange(() => HaveNoCustomPropOut);
            // Selects the first named property by default. This overwrites any earlier choice,
            // which InitCustomPropNamesOut restores afterwards.
            if (CustomPropNamesOut.Any())
            {
                SetSearchValueOut(FilterCustomPropNameOut,
                               CustomPropNamesOut.FirstOrDefault().Key);
                SetSelectedPropIndexOut();
            }
        }

        protected void SetSelectedPropIndexOut()
        {
            if (!CustomPropNamesOut.Any())
            {
                return;
            }

            string customPropNameOut = GetSearchValueOut(FilterCustomPropNameOut);
            // Derives the index from the number after the prefix, for example "property_value3"
            // gives 3 - 1 = 2. A key that doesn't have this form throws FormatException from
            // int.Parse.
            this.SelectedPropIndexOut =
                int.Parse(
                    customPropNameOut.Replace(CustomMappingNamePrxfixOut, string.Empty)) -
                1;
        }

        public void SetSearchValueOut(string searchKey, string searchValue)
        {
            // Adds the key or overwrites it, then raises a change notice so bindings on the whole
            // dictionary refresh.
            SearchListOut[searchKey] = searchValue;
            NotifyOfPropertyChange(() => SearchListOut);
        }


        protected virtual string GetCustomPropModuleTypeOut
        {
            // Virtual so a derived report can load a different custom-property module for the
            // outbound filter.
            get { return CustomPropModuleType.OutWare; }
        }

        public void InitCustomPropNamesOut()
        {
            // Reads the current name and value first, because InitCustomPropNamesInnerOut
            // overwrites the name with the first key.
            var currentPropName = GetSearchValueOut(FilterCustomPropNameOut);
            var currentPropValue = GetSearchValueOut(FilterCustomPropValueOut);
            // Synchronous request; the collection is rebuilt from its Infos each time this runs.
            var response = QuabevoCustomerPropRequestInfo.GetList(GetCustomPropModuleTypeOut);
            CustomPropInfosOut = new ObservableCollection<CustomPropInfo>(response.Infos);
            InitCustomPropNamesInnerOut();
            // Empty on the first load, so the first named property chosen above is kept.
            if (currentPropName.IsNullOrEmpty())
            {// Init 情况返回
                return;
            }
            // The key tested is the one just stored by InitCustomPropNamesInnerOut, not
            // currentPropName. The earlier name and value are then written back and the index is
            // recalculated from that name.
            if (CustomPropNamesOut.ContainsKey(GetSearchValueOut(FilterCustomPropNameOut)))
            {
                SetSearchValueOut(FilterCustomPropNameOut, currentPropName);
                SetSearchValueOut(FilterCustomPropValueOut, currentPropValue);
                SetSelectedPropIndexOut();
            }
        }
        #endregion Dependency Property
    }
}
