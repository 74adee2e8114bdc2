/*
 * Drives the purchase order and enter-warehouse aggregate report. It loads the report layout from
 * an embedded resource, queries the server for aggregate rows filtered by date, supplier, bill,
 * project and custom property, and binds the result as the first data source. Each response
 * replaces the row list and repacks it with computed totals into a tuple, which ExportToXls hands
 * to PrintDataFill for the Excel template. Column visibility entries and the LocateDataSource
 * handler both take custom-property names from the home report manager's property list. Activating
 * with a passed condition resets the date range and runs the report at once.
 */
namespace Quabevo.View.Report.PurchaseEnterwarehouseAggregateBasic
{
    #region 命名空间

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.QuabevoRequestInfo;
    using Quabevo.Data.Entity.ReportInfo;
    using Quabevo.Shell.Interface.ViewModels;
    using GrapeCity.ActiveReports;
    using Quabevo.Core.Infrastructure;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.View.Report.CustomOutput;
    using Quabevo.View.Report.ViewModels;
    using Quabevo.View.Interface.Report.ViewModels;

    #endregion

    public class PurchaseEnterwarehouseAggregateBasicActiveReportViewModel
        : PurchaseActiveReportViewModel,
        IPurchaseEnterwarehouseAggregateBasicActiveReportViewModel
    {
        #region 数据类型

        public override string DataSources { get { return ScreenViewModel.GetLanguageValue("PurchaseOrderAndEnterBill"); } }

        #endregion

        /// <summary>
        /// Latest query result; HideWindow also reads it to decide whether the report view is
        /// shown.
        /// </summary>
        private IList<PurchaseEnterwarehouseAggregateInfo> _list;

        /// <summary>
        /// Snapshot used by ExportToXls; InitTableData rebuilds it after each response, so an
        /// export reflects the last completed query.
        /// </summary>
        private CommonTuple<string, IList<PurchaseEnterwarehouseAggregateInfo>, double, decimal, double, double> _currentInfo;

        /// <summary>
        /// The argument is not used; only the report name is set here.
        /// </summary>
        public PurchaseEnterwarehouseAggregateBasicActiveReportViewModel(Object objects)
        {
            ReportName = "PurchaseEnterwarehouseAggregateBasic";
        }

        /// <summary>
        /// The resource name is the assembly name plus the layout file name, so an assembly named
        /// "A" yields "A.ActiveReportPurchaseEnterwarehouseAggregateBasic.rdlx";
        /// GetManifestResourceStream returns null when no such resource is embedded.
        /// </summary>
        public override System.IO.Stream ReportStream
        {
            get
            {
                return GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.ActiveReportPurchaseEnterwarehouseAggregateBasic.rdlx",
                        GetType().Assembly.GetName().Name));
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Second starts as an empty list, so an export before any query gets an empty detail
            // table instead of a null list.
            this._currentInfo = new CommonTuple<string, IList<PurchaseEnterwarehouseAggregateInfo>, double, decimal, double, double> { Second = new List<PurchaseEnterwarehouseAggregateInfo>() };
            this._list = new List<PurchaseEnterwarehouseAggregateInfo>();
            this.DataSourceFirst = this._list;

            this.InitProjects();
            this.InitCustomPropNames();
            this.InitReport();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation, but acts only when a pass condition is set.
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
            // 从首页跳转过来
            if (PassConditionInfo != null)
            {
                var now = DateTime.Now;
                // The range covers January 1 of the current year through today, with the time part
                // dropped from the end date.
                this.StartDate = new DateTime(now.Year, 1, 1);
                this.EndDate = now.Date;
                this.NotifyOfPropertyChange(() => this.StartDate);
                this.NotifyOfPropertyChange(() => this.EndDate);
                // Clearing the condition stops later activations from resetting the dates and
                // re-running the report.
                this.PassConditionInfo = null;
                Report(true);
            }
        }

        /// <summary>
        /// Argument positions map to First through Sixth, which PrintDataFill reads in that order.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate,IList<PurchaseEnterwarehouseAggregateInfo> infos, double summaryQuantity, decimal amount, double summaryEnterQuantity, double summaryDiffQuantity)
        {
            this._currentInfo = new CommonTuple<string, IList<PurchaseEnterwarehouseAggregateInfo>, double, decimal, double, double>(summaryDate,infos, summaryQuantity, amount, summaryEnterQuantity, summaryDiffQuantity);
        }

        public override void ExportToXls()
        {
            var moduleType = ModuleType.Report_PurchaseEnterwarehouseAggregateBasic;
            // The template file is checked before the lookup; if no template matches this module,
            // the export returns without any message.
            PrintData.PrintDataHelper.CheckSystemFile(moduleType);
            var currentTemplate = PrintData.PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (currentTemplate == null)
            {
                return;
            }
            var printBuilder = new PrintBuilder(currentTemplate, this.SelfView, new CustomOutput.PrintDataFill(moduleType, _currentInfo, this.MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            // The file name is "Evdevex_" followed by a 14-digit yyyyMMddHHmmss timestamp.
            printBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// Entries are added in report column order; custom-property entries appear only for names
        /// that are configured.
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();

            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PurchaseBillNo"), ScreenViewModel.GetLanguageValue("PurchaseBillNo"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));
            // Indexing expects at least five product property entries, and three order-bill
            // entries further down; a shorter list makes the index throw
            // ArgumentOutOfRangeException.
            var prodPropNames = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            if (!prodPropNames[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames[0].PropName, "ProdPropValue1", false));
            }
            if (!prodPropNames[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames[1].PropName, "ProdPropValue2", false));
            }
            if (!prodPropNames[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames[2].PropName, "ProdPropValue3", false));
            }
            if (!prodPropNames[3].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames[3].PropName, "ProdPropValue4", false));
            }
            if (!prodPropNames[4].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames[4].PropName, "ProdPropValue5", false));
            }

            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("UnitPrice"), ScreenViewModel.GetLanguageValue("UnitPrice"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Amount"), ScreenViewModel.GetLanguageValue("Amount"), true));

            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PurchaseProductRemark"), ScreenViewModel.GetLanguageValue("PurchaseProductRemark"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("Project"), ScreenViewModel.GetLanguageValue("Project"), true));

            // Order-bill custom property names map to the PurchasePropValue1 to PurchasePropValue3
            // columns.
            var prodPropNames1 = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.OrderBillCustomPropInfo).ToList();
            if (!prodPropNames1[0].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames1[0].PropName, "PurchasePropValue1", false));
            }
            if (!prodPropNames1[1].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames1[1].PropName, "PurchasePropValue2", false));
            }
            if (!prodPropNames1[2].PropName.IsNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(prodPropNames1[2].PropName, "PurchasePropValue3", false));
            }
        }

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);

            // LocateDataSource为数据源提供动态数据，需将DataSourceFirst和DataSourceSecond数据源的表结构一致（列名和数据类型）
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                {
                    return;
                }
                switch (args.DataSetName)
                {
                    case "DataSet_ProdCustomProp":
                        var prodPropNames =
                            ClassFactory.GetInstance<IHomeReportManagerViewModel>()
                                .QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo)
                                .ToList();
                        // A one-row list that gives the report the five configured product
                        // property names as captions.
                        var customProp = new ProdCustomProp
                        {
                            PropValue1 = prodPropNames[0].PropName,
                            PropValue2 = prodPropNames[1].PropName,
                            PropValue3 = prodPropNames[2].PropName,
                            PropValue4 = prodPropNames[3].PropName,
                            PropValue5 = prodPropNames[4].PropName
                        };
                        args.Data = new List<ProdCustomProp> { customProp };
                        break;
                    case "DataSet_PurchaseCustomProp":
                        var prodPropNames1 =
                        ClassFactory.GetInstance<IHomeReportManagerViewModel>()
                            .QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.OrderBillCustomPropInfo)
                            .ToList();
                        // A one-row list with the three order-bill property names.
                        var customProp1 = new PurchaseCustomProp
                        {
                            PropValue1 = prodPropNames1[0].PropName,
                            PropValue2 = prodPropNames1[1].PropName,
                            PropValue3 = prodPropNames1[2].PropName
                        };
                        args.Data = new List<PurchaseCustomProp> { customProp1 };
                        break;
                }
            };
        }

        public override void InitTableData()
        {
            // Dates are sent as yyyy-MM-dd text, so any time of day is dropped.
            var startDate = this.StartDate.ToString("yyyy-MM-dd");
            var endDate = this.EndDate.ToString("yyyy-MM-dd");
            var supplierNos = GetFilterSupplierNos();
            var billNos = GetFilterPurchaseOrderNos();
            var projects = GetFilterProjects();

            var propMappingName = (string)null;
            var propValue = (string)null;
            // The property filter applies only when the selected name is a key of CustomPropNames;
            // otherwise both values stay null.
            if (CustomPropNames != null && CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName)))
            {
                propMappingName = GetSearchValue(FilterCustomPropName);
                propValue = GetSearchValue(FilterCustomPropValue);
            }

            // The first delegate builds the request and the second handles the reply; SaftyInvoke
            // runs the body only for a response of the aggregate type.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetPurchaseEnterwarehouseAggregateBasic(startDate, endDate, supplierNos, billNos, projects, propMappingName, propValue),
              x =>
              {
                  x.SaftyInvoke<QuabevoPurchaseEnterwarehouseAggregateInfoResponse>
                      (quabevoResponse =>
                      {
                          this._list = quabevoResponse.Infos;

                          //计算汇总栏中的费用合计，数量合计等
                          var summaryAmount = new decimal(0);
                          var summaryQuantity = 0.0;
                          var summaryEnterQuantity = 0.0;
                          var summaryDiffQuantity = 0.0;
                          foreach (var info in _list)
                          {
                              summaryAmount += info.Amount;
                              if (info.Quantity != null) summaryQuantity += info.Quantity ?? info.Quantity.Value;
                              if (info.EnterQuantity != null) summaryEnterQuantity += info.EnterQuantity ?? info.EnterQuantity.Value;
                              if (info.DiffQuantity != null) summaryDiffQuantity += info.DiffQuantity ?? info.DiffQuantity.Value;
                          }
                          // Reassigning the list rebinds the report to the new rows.
                          this.DataSourceFirst = this._list;
                          // The localized StatisticalInterval pattern is filled with StartDate and
                          // EndDate to form the summary text.
                          this.InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate), this._list, summaryQuantity, summaryAmount, summaryEnterQuantity, summaryDiffQuantity);
                      });
              });
        }

        public override void HideWindow()
        {
            // Passes true when no query has produced rows yet or the last result was empty.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        protected override string GetCustomPropModuleType { get { return CustomPropModuleType.PurchasesOrder; } }
    }
}
