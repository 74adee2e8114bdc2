/*
 * Queries a per-product aggregate of warehouse enter and out movements for a date range and a set
 * of filters, then feeds it to an ActiveReports layout, a top-ten chart and a summary sentence.
 * OnInitialize binds empty data sources and builds the report. InitTableData gathers the filters
 * and sends the request. OnWarehouseAggregateResponse stores the rows in _list, totals the
 * quantity and amount columns into _currentInfo and signals completion. BuildChart, InitParseText
 * and HideWindow read _list, so they reflect the latest response. ExportToXls hands _currentInfo
 * to the spreadsheet filler, so before any response it exports an empty list with zero totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Autofac;
using Quabevo.View.Report.WarehouseAggregate_jpn.CustomOutput;
using Quabevo.Data.Entity.ReportInfo;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.WarehouseAggregate_jpn
{
    public class WarehouseAggregateActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseAggregateActiveReportViewModel
    {
        /// <summary>
        /// Holds the interval caption, the rows and six totals in the order pre quantity, enter
        /// quantity, enter amount, out quantity, out amount, after quantity; it is replaced whole
        /// on each response and read only by ExportToXls.
        /// </summary>
        CommonTuple<string, IList<WarehouseProdAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;

        public override string DataSources
        {
          get { return ScreenViewModel.GetLanguageValue("EnterAndOutWarehouseBill"); }
        }
        /// <summary>
        /// Rows of the latest response; OnInitialize and the response handler both substitute an
        /// empty list for missing data, so readers need not check for null.
        /// </summary>
        private IList<WarehouseProdAggregateInfo> _list = new List<WarehouseProdAggregateInfo>();

        public WarehouseAggregateActiveReportViewModel(object objects)
            : base()
        {
            ReportName = "WarehouseAggregate";
        }

        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource prefixed with the assembly name, e.g.
                // assembly "X" gives "X.ActiveReportWarehouseAggregate.rdlx"; if the resource name
                // does not match, GetManifestResourceStream returns null.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseAggregate.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        private List<string> _billTypes;
        /// <summary>
        /// Built lazily from language values; GetEnterOutStatus compares the selection against the
        /// same language keys, so entries added here need a matching branch there.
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
                        ScreenViewModel.GetLanguageValue("HaveEnterOutRecord"), 
                        ScreenViewModel.GetLanguageValue("NoEnterOutRecord") 
                    };
                }
                return _billTypes;
            }
        }

        /// <summary>
        /// The default is the "has records" entry, so a fresh screen queries with enter/out status
        /// "1".
        /// </summary>
        private string _billTypeSelected = ScreenViewModel.GetLanguageValue("HaveEnterOutRecord");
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

        private List<string> _preQuantityStatus;
        public IList<string> PreQuantityStatus
        {
            get
            {
                if(_preQuantityStatus == null)
                {
                    _preQuantityStatus = new List<string>()
                    {
                      ScreenViewModel.GetLanguageValue("All"),
                      ScreenViewModel.GetLanguageValue("IsZero"),
                      ScreenViewModel.GetLanguageValue("IsNotZero")
                    };
                }
                return _preQuantityStatus;
            }
        }
        /// <summary>
        /// The default "All" makes GetQuantityStatus send an empty status.
        /// </summary>
        private string _preQuantityStatusSelected = ScreenViewModel.GetLanguageValue("All");
        public string PreQuantityStatusSelected
        {
          get
          {
            return _preQuantityStatusSelected;
          }
          set
          {
            _preQuantityStatusSelected = value;
            NotifyOfPropertyChange(() => PreQuantityStatusSelected);
          }
        }


        /// <summary>
        /// Returns the display text, not the request code that GetEnterOutStatus derives from the
        /// same selection.
        /// </summary>
        private string GetBillTypeCondition()
        {
            return BillTypeSelected;
        }

        private string GetPreQuantityStatus()
        {
            return PreQuantityStatusSelected;
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<WarehouseAggregateActiveReportViewModel>().As<IWarehouseAggregateActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// _list and DataSourceFirst are set to one shared empty list, so the report can bind and
        /// HideWindow sees no rows until a response arrives.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _currentInfo =
                    new CommonTuple<string, IList<WarehouseProdAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal>
                    {
                        Second = new List<WarehouseProdAggregateInfo>()
                    };

            IList<WarehouseProdAggregateInfo> items = _list = new List<WarehouseProdAggregateInfo>();

            DataSourceFirst = items;
            DataSourceSecond = new List<ProdInfo>();

            InitStoreRooms(false);

            InitReport();
        }

        /// <summary>
        /// Arguments go into the tuple in the same positions, so swapping two decimal arguments
        /// silently swaps the exported totals.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<WarehouseProdAggregateInfo> infos, decimal summaryPreQuantity, decimal summaryEnterQuantity, decimal summaryEnterWarehouseAmount, decimal summaryOutQuantity, decimal summaryOutWarehouseAmount, decimal summaryAftQuantity)
        {
          _currentInfo = new CommonTuple<string, IList<WarehouseProdAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal>(summaryDate, infos, summaryPreQuantity, summaryEnterQuantity, summaryEnterWarehouseAmount, summaryOutQuantity, summaryOutWarehouseAmount, summaryAftQuantity);
        }

        public override void ExportToXls()
        {
            ModuleType moduleType = ModuleType.Report_WarehouseAggregate;

            // The system file check runs before the template lookup, and a missing template makes
            // the export return with no message.
            PrintDataHelper.CheckSystemFile(moduleType);

            var template = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (template == null)
            {
                return;
            }

            // The filler gets the current _currentInfo, and the sheet loader gets the same
            // VisibilityDictionary the screen uses; the file name ends in 14 digits of local time,
            // year down to seconds.
            var printBuilder = new PrintBuilder(template, SelfView, new WarehouseAggregate_jpn.CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            printBuilder.LoadspreadSheet(VisibilityDictionary);
            printBuilder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        /// <summary>
        /// Entries are appended after the base ones in display order; the third argument is true
        /// only for product number, specification and the two bill amount columns.
        /// </summary>
        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("ProductNo"), ScreenViewModel.GetLanguageValue("ProductNo"), true));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("SpecificationModel"), ScreenViewModel.GetLanguageValue("SpecificationModel"), true));

            //顯示名稱提供使用者選擇，實際顯示欄位ProdPropValue
            List<CustomPropInfo> props = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                .Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            // The first five product custom properties are read by index, so at least five must
            // exist; an unnamed property adds no entry, and each key stays fixed to its index,
            // e.g. if only the second has a name, the single entry uses "ProdPropValue2".
            if (!props[0].PropName.IsNullOrEmpty())
            {
              VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(props[0].PropName, "ProdPropValue1", false));
            }
            if (!props[1].PropName.IsNullOrEmpty())
            {
              VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(props[1].PropName, "ProdPropValue2", false));
            }
            if (!props[2].PropName.IsNullOrEmpty())
            {
              VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(props[2].PropName, "ProdPropValue3", false));
            }
            if (!props[3].PropName.IsNullOrEmpty())
            {
              VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(props[3].PropName, "ProdPropValue4", false));
            }
            if (!props[4].PropName.IsNullOrEmpty())
            {
              VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(props[4].PropName, "ProdPropValue5", false));
            }

            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterWarehouseTimes"), ScreenViewModel.GetLanguageValue("EnterWarehouseTimes"), false));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterWarehouseAveragePrice"), ScreenViewModel.GetLanguageValue("EnterWarehouseAveragePrice"), false));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("EnterBillAmount"), ScreenViewModel.GetLanguageValue("EnterBillAmount"), true));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseTimes"), ScreenViewModel.GetLanguageValue("OutWarehouseTimes"), false));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutWarehouseAveragePrice"), ScreenViewModel.GetLanguageValue("OutWarehouseAveragePrice"), false));
            VisibilityDictionary.Add(new Data.Entity.ReportInfo.ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("OutBillAmount"), ScreenViewModel.GetLanguageValue("OutBillAmount"), true));
          
        }

        /// <summary>
        /// The base content is generated first, then a data-source handler is attached that
        /// supplies the custom-property caption row on demand.
        /// </summary>
        protected override void GenerateReportContent(bool needQuery =true)
        {
          base.GenerateReportContent(needQuery);
          LocateDataSource += (sender, args) =>
          {
              // Only requests for "DataSource1" are answered here; other data sources are left
              // unanswered by this handler.
              if (args.DataSourceName != "DataSource1")
              {
                  return;
              }
              switch (args.DataSetName)
              {
                    //使用者可自定義自訂義分類(商品)類別
                    case "DataSet_ProdCustomProp":
                    //顯示名稱提供使用者選擇，實際顯示欄位ProdPropValue
                        List<CustomPropInfo> props = ClassFactory.GetInstance<IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos
                    .Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                        // A single row carrying the five property names lets the layout print
                        // user-defined captions; like the visibility setup, it needs at least five
                        // properties.
                        ProdCustomProp customProp = new ProdCustomProp
                        {
                            PropValue1 = props[0].PropName,
                            PropValue2 = props[1].PropName,
                            PropValue3 = props[2].PropName,
                            PropValue4 = props[3].PropName,
                            PropValue5 = props[4].PropName,
                        };
                        args.Data = new List<ProdCustomProp> { customProp };
                  break;
              }
          };
        }


        /// <summary>
        /// Maps the displayed selection back to a request code: "has records" gives "1", "no
        /// records" gives "0", and "All" or any unmatched text gives an empty string.
        /// </summary>
        protected string GetEnterOutStatus()
        {
          if (BillTypeSelected == ScreenViewModel.GetLanguageValue("HaveEnterOutRecord"))
            {
                return "1";
            }
          else if (BillTypeSelected == ScreenViewModel.GetLanguageValue("NoEnterOutRecord"))
            {
                return "0";
            }
            return string.Empty;
        }

        /// <summary>
        /// The codes run the other way from GetEnterOutStatus: "is zero" gives "0", "is not zero"
        /// gives "1".
        /// </summary>
        protected string GetQuantityStatus()
        { 
          if (PreQuantityStatusSelected == ScreenViewModel.GetLanguageValue("IsZero"))
            {
              return "0";
            }
          else if (PreQuantityStatusSelected == ScreenViewModel.GetLanguageValue("IsNotZero"))
            {
              return "1";
            }
            return string.Empty;
        }

        /// <summary>
        /// Dates are sent as yyyy-MM-dd, so any time of day in StartDate or EndDate is dropped.
        /// </summary>
        public override void InitTableData()
        {
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");

            string prodNos = GetFilterProdNos();
            string catCodes = GetFilterProdCatCodes();
            string enterOutStatus = GetEnterOutStatus();
            string quantityStatus = GetQuantityStatus();
            string storeRoom = GetFilterStoreRooms();

            // Category codes precede product numbers in the call although they are computed in the
            // opposite order; InitTableDataCompleted is signalled from the response handler, so
            // work that needs the rows must wait for it.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetWarehouseAggregate(startDate, endDate, catCodes, prodNos, enterOutStatus, quantityStatus, storeRoom),
                x =>
                {
                    x.SaftyInvoke<QuabevoWarehouseProdAggregateInfoResponse>(OnWarehouseAggregateResponse);
                });

        }

        public override void BuildChart()
        {
            var total = ProdNameHandler(_list.ToList());
            // Keeps only products with a positive AftAmount after ProdNameHandler, as name and
            // value pairs sorted from largest to smallest.
            List<KeyValuePair<string, double>> billAmounts = total.Where(c => c.AftAmount.HasValue && c.AftAmount > 0 && c.AftAmount != null).Select(c => new KeyValuePair<string, double>(c.ProdName, c.AftAmount.HasValue ? (double)c.AftAmount : 0)).OrderByDescending(x => x.Value).ToList();

            // Beyond ten slices, the tail is folded into one "Other" slice; e.g. twelve values 12
            // down to 1 total 78, the top ten sum to 75, and "Other" gets 3.
            if (billAmounts.Count > 10)
            {
                double totalValue = billAmounts.Sum(x => x.Value);
                double removeValue = billAmounts.Take(10).Sum(x => x.Value);
                billAmounts.RemoveRange(10, billAmounts.Count - 10);
                billAmounts.Add(new KeyValuePair<string, double>(ScreenViewModel.GetLanguageValue("Other2"), totalValue - removeValue));
            }
            double sum = billAmounts.Sum(x => x.Value);
            // The source is reset before the empty check, so a response with no positive amounts
            // leaves an empty chart source.
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            if (billAmounts == null || !billAmounts.Any())
            {
                return;
            }
            foreach (var value in billAmounts)
            {
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = (decimal)(sum == 0 ? 0 : (double)value.Value / sum),
                    ProdName = value.Key ?? string.Empty
                });
            }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        public override void InitParseText()
        {
            // Counts the selected products, or all products from GetProdInfos when none are
            // selected.
            int prodCount = SelectedProds.Count() > 0 ? SelectedProds.Count() : GetProdInfos().Count();

            string info1 = string.Concat(ScreenViewModel.GetLanguageValue("InputDataFrom"), ScreenViewModel.GetLanguageValue("EnterAndOutWarehouseBill"));
            string info2 = string.Format(ScreenViewModel.GetLanguageValue("WarehouseProdJournalInitParseText1"), StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), prodCount);
            // info3 and info4 are null when no row has a positive amount; otherwise the sum covers
            // every row, with a null amount counted as 0.
            string info3 = _list.Any(x => x.EnterAmount > 0 && x.EnterAmount != null) ? string.Format(ScreenViewModel.GetLanguageValue("AccumulativeEnterWarehouseAmount"), _list.Sum(x => x.EnterAmount.HasValue ? x.EnterAmount : 0)) : null;
            string info4 = _list.Any(x => x.OutAmount > 0 && x.OutAmount != null) ? string.Format(ScreenViewModel.GetLanguageValue("AccumulativeOutWarehouseAmount"), _list.Sum(x => x.OutAmount.HasValue ? x.OutAmount : 0)) : null;
            // The product with the largest AftAmount supplies the name, amount and share shown in
            // info5.
            var maxAftInfo = _list.OrderByDescending(x => x.AftAmount).FirstOrDefault();
            // Only positive AftAmount values count toward the denominator of the share.
            double sumAftAmounts = _list.Where(x => x.AftAmount > 0 && x.AftAmount != null).Sum(x => x.AftAmount.HasValue ? (double)x.AftAmount : 0);
            var maxAfts = _list.Where(x => x.AftAmount == maxAftInfo.AftAmount).ToList();
            // The share is the top amount over that positive sum, times 100, rounded to two places
            // away from zero; e.g. 250 of 1000 gives 25.
            string info5 = maxAfts.Count > 0 ? string.Format(ScreenViewModel.GetLanguageValue("WarehouseAggregateInitParseText1"),
                   sumAftAmounts,
                   maxAftInfo.ProdName,
                   maxAftInfo.AftAmount,
                   sumAftAmounts == 0 ? 0 : Math.Round((double)(((maxAftInfo.AftAmount / sumAftAmounts) * 100)), 2, MidpointRounding.AwayFromZero)) : string.Empty;

            // One of four templates is chosen by which of the enter and out sentences exist; when
            // both exist an inline format joins them with full-width punctuation.
            if (info3 == null && info4 == null)
            {
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("WarehouseAggregateInitParseText2"), info2, info5, info1);
            }
            else if (info3 == null)
            {
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("WarehouseAggregateInitParseText3"), info2, info4, info5, info1);
            }
            else if (info4 == null)
            {
                ChartText = string.Format(ScreenViewModel.GetLanguageValue("WarehouseAggregateInitParseText4"), info2, info3, info5, info1);
            }
            else
            {
                ChartText = string.Format("{0}，{1}，{2}{3}。{4}", info2, info3, info4, info5, info1);
            }

            NotifyOfPropertyChange(() => ChartText);
        }

        public override void HideWindow()
        {
            // An empty result set is passed as true, so the three-state hide logic is driven only
            // by whether rows exist.
            HideReportViewByThreeState(!_list.Any());
        }

        private void OnWarehouseAggregateResponse(QuabevoWarehouseProdAggregateInfoResponse quabevoResponse)
        {
            // A null Infos becomes an empty list, and the same list object becomes both _list and
            // DataSourceFirst.
            IList<WarehouseProdAggregateInfo> items = _list = quabevoResponse.Infos ?? new List<WarehouseProdAggregateInfo>();

            DataSourceFirst = items;

            // Six running totals, each treating a null field as 0; the amounts come from EAmount
            // and OAmount, not from the EnterAmount and OutAmount that InitParseText sums.
            decimal prevQ = new decimal(0);
            decimal phadQ = new decimal(0);
            decimal raphdA = new decimal(0);
            decimal roadQ = new decimal(0);
            decimal roadA = new decimal(0);
            decimal phstQ = new decimal(0);
            foreach (var item in _list)
            {
                prevQ += item.PreQuantity ?? new decimal(0);
                phadQ += item.EnterQuantity ?? new decimal(0);
                raphdA += item.EAmount ?? new decimal(0);
                roadQ += item.OutQuantity ?? new decimal(0);
                roadA += item.OAmount ?? new decimal(0);
                phstQ += item.AftQuantity ?? new decimal(0);
            }

            // StartDate and EndDate are passed unformatted, so the format items in the language
            // string decide how they print; completion is signalled last so anything it triggers
            // sees the new _list and _currentInfo.
            InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate), items, prevQ, phadQ, raphdA, roadQ, roadA, phstQ);
            InitTableDataCompleted();
        }
    }
}
