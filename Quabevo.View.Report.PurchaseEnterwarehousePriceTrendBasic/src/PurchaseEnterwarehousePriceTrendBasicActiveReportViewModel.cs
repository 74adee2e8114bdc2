/*
 * Backs a purchase-receipt price-trend report: it queries warehouse-entry lines for the chosen
 * products, suppliers and date range and exposes them both as report rows and as per-product price
 * series for a chart. InitTableData fills _list, selects the first product and records the Excel
 * export source. BuildChart re-queries the daily minimum prices into ChartSourceAll, and every
 * change of SelectedProduct filters that set into ArChartSource through ChangeChatData. When a
 * product is passed in as a condition, activation narrows the search to it and reruns the report.
 * Otherwise initialization runs the report once with the current conditions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.ViewModels;
using GrapeCity.ActiveReports;
using Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic.CustomOutput;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic
{
    public class PurchaseEnterwarehousePriceTrendBasicActiveReportViewModel : PurchaseActiveReportViewModel,
        IPurchaseEnterwarehousePriceTrendBasicActiveReportViewModel
    {
        /// <summary>
        /// Report rows from the last InitTableData run, sorted by product name then entry date;
        /// BuildChart and HideWindow read it.
        /// </summary>
        IList<PurchaseEnterwarehousePriceTrendBasicInfo> _list;

        /// <summary>
        /// Summary text plus rows handed to the Excel exporter; it stays null until InitTableData
        /// has processed a query result.
        /// </summary>
        Tuple<string, IList<PurchaseEnterwarehousePriceTrendBasicInfo>> _currentInfo;

        public override string DataSources
        {
            // Fixed data source label of this report; the string is returned unchanged.
            get { return "入库单"; }
        }

        public PurchaseEnterwarehousePriceTrendBasicActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                this.ReportRecordService = objects as IReportRecordService;
            }

            ReportName = "PurchaseEnterwarehousePriceTrendBasic";
        }

        /// <summary>
        /// One entry per product name and entry date: First is the name, Second the yyyy-MM-dd date
        /// string, Third the lowest unit price that day.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        #region override

        public override Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource whose name is the assembly name joined to the
                // .rdlx file name, so a renamed assembly or resource yields a null stream.
                return
                    GetType()
                        .Assembly.GetManifestResourceStream(string.Format("{0}.{1}", GetType().Assembly.GetName().Name,
                            "ActiveReportPurchaseEnterwarehousePriceTrendBasic.rdlx"));
            }
        }

        public override string SelectedProduct
        {
            get { return base.SelectedProduct; }
            set
            {
                // The chart data is rebuilt before the base setter stores the value, so
                // ArChartSource already matches when the base property raises its change.
                this.ChangeChatData(value);
                base.SelectedProduct = value;
            }
        }

        /// <summary>
        /// Rebuilds ArChartSource from ChartSourceAll for one product name; if ChartSourceAll is
        /// still null the old series is kept, but the change notification is raised either way.
        /// </summary>
        void ChangeChatData(string prod)
        {
            if (this.ChartSourceAll != null)
            {
                var tempChart = this.ChartSourceAll.Where<CommonTuple<string, string, decimal>>(p => p.First.Equals(prod)).ToList();
                // Ordering by the yyyy-MM-dd key puts the points in date order, because that
                // format sorts the same as text and as dates.
                var tempList = tempChart.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x=>x.Key).ToList();
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var one in tempList)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { Date = one.Key, Amount = one.Value, ProdName = prod });
                }
            }
            NotifyOfPropertyChange<List<ActiiveRePortsChartDataInfo>>(() => ArChartSource);
        }

        void InitSearchCondition()
        {
            //如果从条件选择界面,那就是古来设置选择条件,如果从单据选择界面,那就不过滤,这时查询出来的条件是小计记录
            if (PassConditionInfo != null)
            {
                #region 设置查询条件

                #region 设置物品选择条件

                // A passed condition replaces any earlier product selection with that single
                // product.
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);

                #endregion

                var now = System.DateTime.Now;
                //设置时间选择条件
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);

                #endregion
                // The condition is cleared before reporting so a later activation does not apply
                // it again and rerun the report.
                PassConditionInfo = null;
                //界面激活时,如果有页面传递来的条件,那么直接报表
                Report(true);
            }
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();

            VisibilityDictionary.Add(new ReportVisibilityConfig("物品编号", "物品编号"));

            VisibilityDictionary.Add(new ReportVisibilityConfig("规格型号", "规格型号"));

            // Indexes 0 to 4 are read directly, so the service must return at least five product
            // custom properties or this throws; a property with an empty name gets no column.
            var allCustomProps = ClassFactory.GetInstance<ICustomPropService>().GetList(CustomPropType.ProdCustomPropInfo);

            if (allCustomProps[0].PropName.IsNotNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(allCustomProps[0].PropName, "ProdPropValue1", false));
            }
            if (allCustomProps[1].PropName.IsNotNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(allCustomProps[1].PropName, "ProdPropValue2", false));
            }
            if (allCustomProps[2].PropName.IsNotNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(allCustomProps[2].PropName, "ProdPropValue3", false));
            }
            if (allCustomProps[3].PropName.IsNotNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(allCustomProps[3].PropName, "ProdPropValue4", false));
            }
            if (allCustomProps[4].PropName.IsNotNullOrEmpty())
            {
                VisibilityDictionary.Add(new ReportVisibilityConfig(allCustomProps[4].PropName, "ProdPropValue5", false));
            }

            VisibilityDictionary.Add(new ReportVisibilityConfig("供应商", "供应商"));


            VisibilityDictionary.Add(new ReportVisibilityConfig("项目", "项目", false));
        }

        #region 报表呈现

        protected override void GenerateReportContent(bool needQuery = true)
        {
            base.GenerateReportContent(needQuery);
            // Answers the report engine's request for the DataSet_CustomProp data set with one row
            // holding the five custom property names, so the layout can use them as captions;
            // requests for other data sources or data sets are left untouched.
            LocateDataSource += (sender, args) =>
            {
                if (args.DataSourceName != "DataSource1")
                {
                    return;
                }
                switch (args.DataSetName)
                {
                    case "DataSet_CustomProp":
                        var props = ClassFactory.GetInstance<ICustomPropService>().GetList(CustomPropType.ProdCustomPropInfo);
                        var customProp = new ProdCustomProp()
                        {
                            PropValue1 = props[0].PropName,
                            PropValue2 = props[1].PropName,
                            PropValue3 = props[2].PropName,
                            PropValue4 = props[3].PropName,
                            PropValue5 = props[4].PropName
                        };
                        args.Data = new List<ProdCustomProp> { customProp };
                        break;
                }
                return;
            };

        }

        #endregion

        private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseEnterwarehousePriceTrendBasicInfo> infos)
        {
            _currentInfo = new Tuple<string, IList<PurchaseEnterwarehousePriceTrendBasicInfo>>(summaryDate, infos);
        }

        public override void ExportToXls()
        {
            var moduleType = ModuleType.Report_PurchaseEnterwarehousePriceTrendBasic;

            PrintDataHelper.CheckSystemFile(moduleType);

            var customTemplate = GetCustomPrintTemplate(moduleType.ToString());

            // A custom template whose file is missing on disk is replaced by the default template
            // stored in the database.
            if (!File.Exists(customTemplate.AbTemplatePath))
            {
                customTemplate = this.GetDBDefaultCustomPrintTemplate(moduleType.ToString());
            }

            var builder = new PrintBuilder(customTemplate, SelfView,
                new PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
            builder.LoadspreadSheet(VisibilityDictionary);
            // The export name carries a timestamp down to the second, so repeated exports get
            // distinct names.
            builder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        #region 激活

        protected override void OnInitialize()
        {
            base.OnInitialize();

            DataSourceFirst = new List<PurchaseProdPriceTrendAnalysisInfo>();

            NotifyOfPropertyChange(() => DataSourceFirst);

            // With a passed condition the first report is left to OnActivate, which applies that
            // condition before reporting.
            if (this.PassConditionInfo == null)
            {
                Report(true);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            this.InitSearchCondition();
        }

        #region 关闭报表之前的清理操作
        public override void HideWindow()
        {
            // The argument is true when the last query produced no rows, including when no query
            // has run.
            base.HideReportViewByThreeState(null == this._list || !this._list.Any());
        }
        #endregion

        #endregion

        /// <summary>
        /// 生成报表数据
        /// </summary>
        public override void InitTableData()
        {
            #region 判断录入数据
            StringBuilder sqlbuilder = new StringBuilder();
            // Product and supplier conditions are inserted as ready-made SQL list text; an empty
            // condition means no filter on that column.
            string condition = GetProdCondition();
            var supplier = GetSupplierConditionOfNameEmptyToAll();
            sqlbuilder.AppendLine(
                  "select b.ProdCustomNo, b.ProdName, b.DescItem, b.Unit, b.PropValue1, b.PropValue2, b.PropValue3, b.PropValue4, b.PropValue5, p.EnterDate, p.SupplierName, o.Quantity, o.UnitPrice, p.ProjectName ");
            sqlbuilder.AppendLine("from PROD_INFO b");
            sqlbuilder.AppendLine(" join BILL_PROD_INFO_OF_ENTERWAREHOUSE o on o.[FK_PROD_NO]=b.[ProdNo] and b.[IsDeleted]=0 and o.[IsDeleted]=0 ");
            if (condition.IsNotNullOrEmpty())
            {
                // This text lands inside the JOIN ... ON clause, so it restricts the joined
                // products rather than adding a WHERE clause.
                sqlbuilder.AppendLine(string.Format("and  b.ProdNo in ({0})", condition));
            }
            // Only entries with EnterType 0 are included; the end bound is the day after EndDate,
            // exclusive, so an EndDate of the 10th keeps every entry dated on the 10th and stops
            // before the 11th.
            sqlbuilder.AppendLine(string.Format("inner join  BILL_ENTERWAREHOUSE p on p.BillNo=o.[FK_BILL_NO] and p.[EnterType]=0 and p.EnterDate>=date('{0}') and p.EnterDate<date('{1}','+1 day') and p.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (supplier.IsNotNullOrEmpty())
            {
                sqlbuilder.AppendLine(string.Format(" and p.SupplierName in ({0})", supplier));
            }
            DataTable dt = this.GetData(sqlbuilder.ToString());

            _list = new List<PurchaseEnterwarehousePriceTrendBasicInfo>();
            if (null != dt)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    _list.Add(
                        new PurchaseEnterwarehousePriceTrendBasicInfo
                        {
                            ProdCustomNo = dr["ProdCustomNo"].ToString(),
                            ProdName = dr["ProdName"].ToString(),
                            DescItem = dr["DescItem"].ToString(),
                            Unit = dr["Unit"].ToString(),
                            ProdPropValue1 = dr["PropValue1"].ToString(),
                            ProdPropValue2 = dr["PropValue2"].ToString(),
                            ProdPropValue3 = dr["PropValue3"].ToString(),
                            ProdPropValue4 = dr["PropValue4"].ToString(),
                            ProdPropValue5 = dr["PropValue5"].ToString(),
                            EnterDate = ConvertDateTimeToNullable(dr["EnterDate"]).GetValueOrDefault(DateTime.Now).ToString("yyyy-MM-dd"),
                            SupplierName = dr["SupplierName"].ToString(),
                            EnterQuantity = FormatQuantity(dr["Quantity"].SafelyConvertTo<decimal>()).ToString(),
                            UnitPrice = dr["UnitPrice"].SafelyConvertTo<decimal>().ToString(),
                            ProjectName = dr["ProjectName"].ToString()
                        }
                    );
                }

                // EnterDate is already a yyyy-MM-dd string, so the secondary sort is chronological
                // within each product.
                _list = _list.OrderBy(p => p.ProdName).ThenBy(p => p.EnterDate).ToList();

                var firstOne = _list.FirstOrDefault();

                if (firstOne != null)
                {
                    // Going through the property setter also rebuilds the chart series for that
                    // product.
                    SelectedProduct = firstOne.ProdName;
                }

                DataSourceFirst = _list;

                #region 为导出Excel构造源

                // If the query returns no table, _list stays empty while DataSourceFirst and the
                // export source keep their previous values.
                InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate), _list);

                #endregion
            }
            #endregion
        }

        #region 实现图形接口

        public override void BuildChart()
        {
            #region sql组织
            StringBuilder sqlbuilder = new StringBuilder();

            string condition = GetProdCondition();
            // The supplier condition here comes from a different helper than the one InitTableData
            // uses, so the chart filter may differ from the table filter.
            var supplier = GetSupplierConditionOfName();

            // The product list for the selector is taken from the current table rows, not from the
            // chart query; _list must already be filled.
            var prodData = ProdNameHandler(_list.ToList());

            // The SQL keeps one row per product number, entry date and name with the lowest price;
            // adding 0.0 makes min compare the price as a number.
            sqlbuilder.AppendLine("select * from (select a.ProdName,b.EnterDate,a.FK_PROD_NO,min(a.UnitPrice+0.0) UnitPrice from ");
            sqlbuilder.AppendLine("(select p.[IsDeleted],p.[ProdName],e.[FK_BILL_NO],e.[FK_PROD_NO],e.[UnitPrice] from BILL_PROD_INFO_OF_ENTERWAREHOUSE e inner join Prod_info p on e.[FK_Prod_No]=p.[ProdNo] and e.[IsDeleted]=0 and p.[IsDeleted]=0) a ");
            sqlbuilder.AppendLine(string.Format("		inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0 and b.EnterType=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            sqlbuilder.AppendLine("			where a.IsDeleted=0 ");
            if (condition.IsNotNullOrEmpty())
            {
                sqlbuilder.AppendLine(string.Format("and a.FK_PROD_NO in ({0})", condition));
            }
            if (supplier.IsNotNullOrEmpty())
            {
                sqlbuilder.AppendLine(string.Format(" and b.SupplierName in ({0})", supplier));
            }
            sqlbuilder.AppendLine("group by a.FK_PROD_NO,b.EnterDate,a.ProdName)");
            DataTable dt = this.GetData(sqlbuilder.ToString());
            #endregion
            var list = new List<ReportFlowDetailInfo>();
            if (null != dt)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    list.Add(
                        new ReportFlowDetailInfo
                        {
                            BillDate = ConvertDateTimeToNullable(dr["EnterDate"]).GetValueOrDefault(DateTime.Now).ToString("yyyy-MM-dd"),
                            DBillDate = ConvertDateTimeToNullable(dr["EnterDate"]).GetValueOrDefault(DateTime.Now),
                            ProdNo = dr["FK_PROD_NO"].ToString(),
                            ProdName = dr["ProdName"].ToString(),
                            UnitPrice = Math.Round(dr["UnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                        }
                    );
                }
            }
            var listData = ProdNameHandler(list.ToList());

            // Regrouping by name and date string merges rows the SQL kept apart by product number
            // and keeps the lowest price; two same-named rows on one day priced 12.50 and 11.00
            // give a single point of 11.00.
            ChartSourceAll = listData.GroupBy(c => new { c.ProdName, c.BillDate })
                  .Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice)))).ToList();
            ProductSource = prodData.Select(p => p.ProdName).Distinct().OrderBy(x => x).ToList();
            #region 当前选择的物品不在列表中时改选第一个，防止选择上一个物品导致报表不可选
            // A selection left over from an earlier query that is not in the new list is replaced
            // by the first name, or by null when the list is empty.
            if (ProductSource.All(c => c != SelectedProduct))
            {
                SelectedProduct = ProductSource.FirstOrDefault();
            }
            #endregion
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                // The setter above rebuilds the series only when the selection changes, so the
                // series is rebuilt here again against the new ChartSourceAll.
                ChangeChatData(SelectedProduct);
            }
            NotifyOfPropertyChange<IList<string>>(() => ProductSource);
            NotifyOfPropertyChange<string>(() => SelectedProduct);
        }
        public override void InitParseText()
        {
            // Only raises the change notification for ChartText; the text itself is not recomputed
            // here.
            this.NotifyOfPropertyChange<string>(() => this.ChartText);
        }
        #endregion
        #endregion
    }
}
