/*
 * Builds an inbound/outbound stock-movement journal report by assembling one SQLite query from the
 * selected date range, products, projects, suppliers and bill type, then mapping each returned row
 * into a WarehouseFlowDetailInfo. OnInitialize fills the filter lists and defaults, then either
 * reports at once or leaves that to OnActivate when another screen has passed in a product.
 * InitTableData stores its rows in _list, which HideWindow and InitParseText then read, so it must
 * run before them. Supplier filters come from a child picker view that appends to
 * SelectedSuppliers, and project filters come from a combo list whose first entry, "全部" (all),
 * means no filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autofac;
using System.Linq;
using System.IO;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using System.ComponentModel;
using System.Data;
using Quabevo.Core.WPF.Common.Extensions;
using System.Windows.Controls;
using System.Text;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Report.ViewModels;


namespace Quabevo.View.Report.WarehouseProdJournalAccount
{
    public class WarehouseProdJournalAccountActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseProdJournalAccountActiveReportViewModel
    {
        private List<string> _billTypes;

        private string _billTypeSelected;

        private IList<WarehouseFlowDetailInfo> _list;

        private IList<CommonTuple<string, double>> _prodWarehouses;

        private ObservableCollection<SupplierInfo> _selectedSuppliers;

        private ISupplierInfoService _supplierInfoService;

        private List<string> _projectNames;

        private string _projectSelected;

        /// <summary>
        /// Accepts an untyped argument and keeps it as the report record service only when it
        /// implements IReportRecordService; any other value is ignored.
        /// </summary>
        public WarehouseProdJournalAccountActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
                ReportRecordService = objects as IReportRecordService;
            ReportName = "WarehouseProdJournalAccount";
            DisplayName = "物品出入库流水明细表";
        }

        /// <summary>
        /// Opens the embedded report layout named after this assembly, so the resource must keep
        /// that exact name. Each get opens a new stream, and GetManifestResourceStream returns null
        /// when no resource has that name.
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                var assembly = GetType().Assembly;
                return assembly.GetManifestResourceStream(
                    $"{GetType().Assembly.GetName().Name}.ActiveReportWarehouseProdJournalAccount.rdlx");
            }

        }

        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<WarehouseProdJournalAccountActiveReportViewModel>().As<IWarehouseProdJournalAccountActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// Order matters here. InitSearchProject must run before ProjectNames.First(), because the
        /// list is null until then; First() cannot fail afterwards since "全部" is always added
        /// first.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSourceFirst = new List<WarehouseFlowDetailInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            NotifyOfPropertyChange(() => BillTypes);
            BillTypeSelected = "全部";
            InitSearchProject();
            ProjectSelected = ProjectNames.First();
            NotifyOfPropertyChange(() => ProjectSelected);
            // With no passed condition the report runs now; otherwise InitSearchCondition runs it
            // from OnActivate, because Caliburn.Micro calls OnInitialize before OnActivate on
            // first activation.
            if (PassConditionInfo == null)
            {
                Report(true);
            }
            
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// 关账等转过来的查询条件
        /// </summary>
        private void InitSearchCondition()
        {
            // Applies a product handed over by another screen exactly once: the filter becomes
            // only that product and the range runs from 1 January of the current year to today.
            // Clearing PassConditionInfo stops later activations from overriding what the user
            // picks next.
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var dt = DateTime.Now;
                StartDate = new DateTime(dt.Year, 1, 1);
                EndDate = dt.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }

        public override void HideWindow()
        {
            // Passes true when the last query produced no rows or has not run yet, so the report
            // view is hidden in both cases.
            HideReportViewByThreeState(_list == null || _list.ToList().Count() <= 0);
        }

        /// <summary>
        /// Returns an SQL string literal for the IN clause, doubling embedded quotes, so a project
        /// named A'B becomes 'A''B'. "全部" returns empty, which InitTableData reads as no project
        /// filter. ProjectSelected must not be null, which OnInitialize ensures.
        /// </summary>
        protected string NewGetProjectCondition()
        {
            if (ProjectSelected == "全部")
            {
                return string.Empty;
            }
            return $"'{ProjectSelected.Replace("'", "''")}'";
        }
        /// <summary>
        /// Any value the converter rejects, including ones that throw, yields null; callers then
        /// fall back to the current time.
        /// </summary>
        private DateTime? ConvertDateTimeToNullable(object src)
        {
            DateTime? retVal;
            try
            {
                retVal = (DateTime?)new NullableConverter(typeof(DateTime?)).ConvertFrom(src);
            }
            catch
            {
                retVal = null;
            }
            return retVal;
        }
        /// <summary>
        /// Builds one query in three parts: the inbound and outbound selects, a running-balance
        /// subquery, and the outer joins and filters. The result replaces _list and
        /// DataSourceFirst.
        /// </summary>
        public override void InitTableData()
        {

            #region 数据源

            var builderEnter = new StringBuilder();
            var builderOut = new StringBuilder();
            var builder = new StringBuilder();
            var condition = GetProdCondition();
            var newProjectCondition = NewGetProjectCondition();
            var suppliers = GetSuppplierCondition();
            // The inbound and outbound selects return the same columns in the same order so UNION
            // ALL can stack them. The fields the other kind does not have are filled with null.
            builderEnter.AppendLine(@"	select '入库' billtype,a.ProdNo,a.prodcustomno,a.prodname,a.descitem,a.unit,b.BillNo,b.EnterDate billdate,b.ProjectName,b.AddedTime,a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,a.Remarks ,");
            builderEnter.AppendLine(@"	b.SupplierName,null outReason,null useDepartment,null UsePerson,b.AddedTime");
            builderEnter.AppendLine(@"	from  BILL_PROD_INFO a");
            // The end date is inclusive: rows up to, but not including, midnight after EndDate are
            // kept.
            builderEnter.AppendLine(
                $"	inner join BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.EnterDate>=date('{StartDate:yyyy-MM-dd}') and b.EnterDate<date('{EndDate:yyyy-MM-dd}','+1 day') and b.isdeleted=0");
            builderEnter.AppendLine(@"	where a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfEnterWarehouse'");
            if (condition.IsNotNullOrEmpty())
            {
                builderEnter.AppendLine($"and a.ProdNo in ({condition})");
            }

            builderOut.AppendLine(@"	select '出库' billtype,a.ProdNo,a.prodcustomno,a.prodname,a.descitem,a.unit,b.BillNo,b.OutDate billdate,b.ProjectName,b.AddedTime,a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,a.Remarks ,");
            builderOut.AppendLine(@"	null SupplierName,b.outReason,b.useDepartment,b.UsePerson,b.AddedTime");
            builderOut.AppendLine(@"	from  BILL_PROD_INFO a");
            builderOut.AppendLine(
                $"	inner join BILL_OutWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.OutDate>=date('{StartDate:yyyy-MM-dd}') and b.OutDate<date('{EndDate:yyyy-MM-dd}','+1 day') and b.isdeleted=0");
            builderOut.AppendLine(@"	where a.isdeleted=0 and a.PROD_TYPE='ProdInfoOfOutWarehouse'");
            if (condition.IsNotNullOrEmpty())
            {
                builderOut.AppendLine($"and a.ProdNo in ({condition})");
            }
            // Splits Quantity into EnterQuantity or OutQuantity by bill type, leaving the other
            // column null so the report shows a blank rather than zero.
            builder.AppendLine(@"select d.categoryname categoryname,a.prodcustomno,a.prodname,a.descitem,a.unit,a.billtype billtype,a.ProdNo ProdNo,a.BillNo BillNo,date(a.billdate) billdate,date(a.AddedTime) AddedTime,a.ProjectName ProjectName,a.AddedTime AddedTime,a.UnitPrice UnitPrice,case when a.billtype=='入库' then cast(a.Quantity as real) else null end EnterQuantity,case when a.billtype=='出库' then cast(a.Quantity as real) else null end OutQuantity, a.DeductAmount DeductAmount,a.Amount Amount,a.Remarks  Remarks,");
            builder.AppendLine(@"	a.SupplierName SupplierName,a.outReason outReason,a.useDepartment useDepartment,a.UsePerson UsePerson,");
            ////开始计算物品目前结余量
            builder.AppendLine(@"(");
            // StockSurplus is a correlated subquery. It sums every inbound quantity as positive
            // and every outbound quantity as negative across all dates up to EndDate for this
            // product, grouped per bill. It keeps only bills ordered at or before the current row,
            // then adds the opening OriginalQuantity (0 when there is no warehouse row).
            builder.AppendLine(@"	select ifnull(total(x.qty),0.0) from ");
            builder.AppendLine(@"	(");
            builder.AppendLine(@"		select a.BillNo,a.Billdate,sum(a.Quantity) qty,a.[ProdNo] from ");
            builder.AppendLine(@"		(");
            builder.AppendLine(@"			select b.BillNo,b.EnterDate Billdate  ,a.[Quantity] Quantity,a.[ProdNo] ");
            builder.AppendLine(@"			from (select * from BILL_PROD_INFO where isdeleted=0)  a");
            builder.AppendLine(
                $"			inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.EnterDate<date('{EndDate:yyyy-MM-dd}','+1 day') AND b.IsDeleted=0");
            if (condition.IsNotNullOrEmpty())
            {
                builder.AppendLine($"where a.ProdNo in ({condition})");
            }
            builder.AppendLine(@"			union all");
            builder.AppendLine(@"			select b.BillNo,b.Outdate Billdate ,-a.[Quantity] Quantity,a.[ProdNo] ");
            builder.AppendLine(@"			from (select * from BILL_PROD_INFO where isdeleted=0)  a");
            builder.AppendLine(
                $"			inner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.OUTDATE<date('{EndDate:yyyy-MM-dd}','+1 day') AND b.IsDeleted=0");
            if (condition.IsNotNullOrEmpty())
            {
                builder.AppendLine($"where a.ProdNo in ({condition})");
            }
            builder.AppendLine(@"		) a");
            builder.AppendLine(@"		group by  a.BillNo,a.[ProdNo],a.Billdate");
            builder.AppendLine(@"	) x");
            // SQLite's + adds numerically here, so the ordering key is the epoch seconds of the
            // bill date plus the number in characters 13–16 of the bill number. Example: two bills
            // at the same instant s with sequences 0003 and 0007 get keys s+3 and s+7, so the 0007
            // row's balance includes the 0003 bill but not the reverse.
            builder.AppendLine(
                @"	where a.ProdNo=x.ProdNo and  strftime( '%s'  ,a.Billdate)+ substr(a.BillNo,13,4)>=strftime( '%s' ,x.Billdate)+ substr(x.BillNo,13,4)");
            builder.AppendLine(@")+ifnull(c.OriginalQuantity,0) StockSurplus ");
            ////结束
            builder.AppendLine(@"from ");
            builder.AppendLine(@"(");
            // Only the three values in BillTypes are handled: "全部" stacks both directions, "入库"
            // keeps inbound only, and "出库" keeps outbound only.
            if (BillTypeSelected == "全部")
            {
                builder.AppendLine(builderEnter.ToString());
                builder.AppendLine("UNION ALL");
                builder.AppendLine(builderOut.ToString());
            }
            if (BillTypeSelected == "入库")
            {
                builder.AppendLine(builderEnter.ToString());
            }
            if (BillTypeSelected == "出库")
            {
                builder.AppendLine(builderOut.ToString());
            }
            builder.AppendLine(@") a");
            // The inner joins drop rows whose product is deleted or whose category does not
            // resolve to a live level 1–3 path. The left join keeps products that have no
            // warehouse record.
            builder.AppendLine(@"inner join PROD_INFO b on a.ProdNo=b.ProdNo and b.isdeleted=0");
            builder.AppendLine(@"left join BILL_WAREHOUSE_INFO c on a.[ProdNo]=c.ProdNo and c.isdeleted=0");
            builder.AppendLine(@"inner join ");
            builder.AppendLine(@"(");
            // Builds a display path for every category up to three levels deep, such as
            // Parent>Child>Leaf, keyed by the category code that the product references.
            builder.AppendLine(@"	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            builder.AppendLine(@"	where a.[Level]=1 and a.isdeleted=0");
            builder.AppendLine(@"	union all");
            builder.AppendLine(
                @"	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            builder.AppendLine(
                @"	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            builder.AppendLine(@"	where a.[Level]=2   and a.isdeleted=0");
            builder.AppendLine(@"	union all");
            builder.AppendLine(
                @"	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            builder.AppendLine(
                @"	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            builder.AppendLine(
                @"	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            builder.AppendLine(@"	where a.[Level]=3 and a.isdeleted=0");
            builder.AppendLine(@")	d on b.[FK_CAT_CODE]=d.CatCode");
            // "where 1=1" lets each optional filter below be appended with a leading "and".
            builder.AppendLine(@"where 1=1");
            if (newProjectCondition.IsNotNullOrEmpty())
            {
                builder.AppendLine($"and a.PROJECTNAME in ({newProjectCondition})");
            }
            // Outbound rows carry a null SupplierName, so once any supplier is selected, the IN
            // test is never true for them and only inbound rows remain.
            if (suppliers.IsNotNullOrEmpty())
            {
                builder.AppendLine($"and a.SupplierName in ({suppliers})");
            }
           
            var tableData = GetData(builder.ToString());
            // _list is replaced even when the query returns null, so a failed load leaves an empty
            // list. DataSourceFirst then keeps its previous value.
            _list = new List<WarehouseFlowDetailInfo>();
            WarehouseFlowDetailInfo info;
            if (tableData != null)
            {
                foreach (DataRow row in tableData.Rows)
                {
                    // Amounts are rounded to 2 decimals and quantities to 3, with midpoints away
                    // from zero: 2.345 becomes 2.35 and 1.0005 becomes 1.001. Null quantities stay
                    // null instead of becoming 0. FlowTime joins the date with the same four
                    // bill-number characters the SQL uses (Substring(12,4) is SQL substr(…,13,4)),
                    // so bill numbers must have at least 16 characters.
                    _list.Add(info = new WarehouseFlowDetailInfo
                    {
                        BillDate = (ConvertDateTimeToNullable(row["billdate"]) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                        BillNo = row["BillNo"].ToString(),
                        BusinessType = row["billtype"].ToString(),
                        CategoryName = row["categoryname"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["prodcustomno"].ToString(),
                        ProdName = row["prodname"].ToString(),
                        DescItem = row["descitem"].ToString(),
                        Unit = row["unit"].ToString(),
                        UnitPrice = ConvertToNullable<decimal?>(Math.Round(row["UnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                        EnterQuantity = row["EnterQuantity"] is DBNull ? null : ConvertToNullable<double?>(Math.Round(row["EnterQuantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        OutQuantity = row["OutQuantity"] is DBNull ? null : ConvertToNullable<double?>(Math.Round(row["OutQuantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        DeductAmount = ConvertToNullable<decimal?>(Math.Round(row["DeductAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                        Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        Remarks = row["Remarks"].ToString(),
                        StockSurplus = Math.Round(row["StockSurplus"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        FlowTime = ((ConvertDateTimeToNullable(row["billdate"]) ?? DateTime.Now).ToString("yyyy-MM-dd") + row["BillNo"].ToString().Substring(12, 4)),
                        SupplierName = row["SupplierName"] == null ? null : row["SupplierName"].ToString(),
                        ProjectName = row["ProjectName"] == null ? null : row["ProjectName"].ToString(),
                        OutReason = row["outReason"] == null ? null : row["outReason"].ToString(),
                        UseDepartment = row["useDepartment"] == null ? null : row["useDepartment"].ToString(),
                        UsePerson = row["UsePerson"] == null ? null : row["UsePerson"].ToString()
                    });

                }

                // FlowTime is the last key, so it only breaks ties among rows of the same bill and
                // product fields.
                DataSourceFirst = _list.OrderBy(p => p.BillNo)
                    .ThenBy(p => p.CategoryName)
                    .ThenBy(p => p.ProdCustomNo)
                    .ThenBy(p => p.ProdName)
                    .ThenBy(p => p.DescItem)
                    .ThenBy(p => p.Unit)
                    .ThenBy(p => p.FlowTime);
            }
            #endregion
        }

        /// <summary>
        /// Builds the summary sentence from _list, so InitTableData must have run first. The
        /// product count is the selected products, or all products when none are selected.
        /// </summary>
        public override void InitParseText()
        {
            var prodCount = SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count;
            const string chartFoot = "\r\n    数据来源：入库单、出库单";
            var chartText =
                $"    自{StartDate:yyyy年MM月dd日}-{EndDate:yyyy年MM月dd日}，您选择的{prodCount}个物品";
            var inCount = 0;
            var inAmount = new decimal(0);
            var outCount = 0;
            // Any row whose type is not "入库" is counted as outbound. Only inbound amounts are
            // totalled.
            foreach (var row in _list)
            {
                if (row.BusinessType.Equals("入库"))
                {
                    inCount += 1;
                    inAmount += row.Amount;
                }
                else
                {
                    outCount += 1;
                }
            }
            // Four outcomes: inbound with or without outbound, outbound only, or neither. Example:
            // two inbound rows of 100.00 and 50.50 plus one outbound row gives 2 inbound entries,
            // 150.50 in amount and 1 outbound entry.
            if (inCount > 0)
            {
                string countText = outCount > 0 ? $"累计出库{outCount}次" : "暂无出库信息";
                ChartText = $"{chartText}，累计入库{inCount}次，累计入库金额{inAmount}元；{countText}。{chartFoot}";
            }
            else
            {
                string countText = outCount > 0 ? $"，累计出库{outCount}次；暂无入库信息" : "均无出库/入库记录";
                ChartText = $"{chartText}{countText}。{chartFoot}";
            }
            NotifyOfPropertyChange(() => ChartText);
        }
        public List<string> BillTypes
        {
            get
            {
                // Created once on first read. The first entry must stay "全部" because OnInitialize
                // and InitTableData compare against these exact strings.
                return _billTypes ?? (_billTypes = new List<string>
                {
                    "全部",
                    "入库",
                    "出库"
                });
            }
        }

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

        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            // Created empty on first read, so callers going through the property never see null.
            get { return _selectedSuppliers ?? (_selectedSuppliers = new ObservableCollection<SupplierInfo>()); }
            set
            {
                _selectedSuppliers = value;
                NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }
        /// <summary>
        /// Opens the supplier picker maximized. The loader offers suppliers not yet selected, with
        /// contract status and grouping filled in. On close, a returned IList&lt;SupplierInfo&gt;
        /// is appended to the current selection, and anything else leaves the selection unchanged.
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var viewModel = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();
            viewModel.IsDisplayNewButton = false;
            viewModel.InitInfoCollectionView(() =>
            {
                var list = RefreshContractStatus(GetSuppplierInfos().ToList());
                foreach (var supplierInfo in list)
                {
                    supplierInfo.InitGroupInfo();
                }
                return list.ToObservableCollection();
            }, "SupplierNo", ListSortDirection.Descending, x =>
            {
                CloseChildView();
                if (x == null)
                    return;
                var list = x as IList<SupplierInfo>;
                if (list == null)
                    return;
                // Replacing the collection, rather than adding items, raises the property change
                // so bindings pick up the new instance.
                SelectedSuppliers = _selectedSuppliers.Concat(list).ToList().ToObservableCollection();

            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximized;
        }

        protected IList<SupplierInfo> GetSuppplierInfos()
        {
            // The service is resolved on first use and then reused.
            _supplierInfoService = _supplierInfoService ?? ClassFactory.GetInstance<ISupplierInfoService>();
            // Only the first 1000 suppliers are fetched, and of those only normal (not recycled)
            // ones are offered.
            return
                _supplierInfoService.GetSupplierInfosList(false, 0, 1000).Where(x => x.Status == Status.Normal).ToList()
                    .Except(_selectedSuppliers, new SupplierInfoComparer())
                    .ToList();
        }

        /// <summary>
        /// Produces a comma-separated list of quoted names for the SQL IN clause, doubling embedded
        /// quotes and trimming the trailing comma. Suppliers X and Y'Z give 'X','Y''Z', and an
        /// empty selection gives an empty string, meaning no supplier filter.
        /// </summary>
        protected string GetSuppplierCondition()
        {
            string condition = string.Empty;
            if (SelectedSuppliers.Count > 0)
            {
                condition = SelectedSuppliers.Aggregate(condition,
                    (current, suppplierInfo) => current + ("'" + suppplierInfo.SupplierName.Replace("'", "''") + "',"));

                if (condition.IsNotNullOrEmpty()) condition = condition.Substring(0, condition.Length - 1);
                return condition;
            }
            return condition;
        }

        /// <summary>
        /// Reads the first 1000 contracts and marks each supplier as contracted when any valid
        /// contract references its number. The list is changed in place and the same instance is
        /// returned.
        /// </summary>
        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            var contracts = ClassFactory.GetInstance<IContractService>().GetContracts(false, 0, 1000);

            foreach (SupplierInfo supplierInfo in list)
            {
                supplierInfo.IsContracted =
                    contracts.Any(info => info.FK_SUPPLIER_NO == supplierInfo.SupplierNo && info.IsValid);
            }
            return list;
        }
        /// <summary>
        /// The ObservableCollection raises its own change notification, so no property notification
        /// is needed.
        /// </summary>
        public void RemoveSupplier(SupplierInfo info)
        {
            _selectedSuppliers.Remove(info);
        }

        #region 选择对接项目

        public List<string> ProjectNames //项目清单,绑定下拉框
        {
            get { return _projectNames; }
            set
            {
                _projectNames = value;
                NotifyOfPropertyChange(() => ProjectNames);
                NotifyOfPropertyChange(() => ProjectNamesString);
            }
        }

        public string ProjectSelected //选中的项目,绑定下拉框
        {
            get { return _projectSelected; }
            set
            {
                _projectSelected = value;
                NotifyOfPropertyChange(() => ProjectSelected);
            }
        }

        /// <summary>
        /// Same list without the "全部" entry; it is rebuilt on every read.
        /// </summary>
        public List<string> ProjectNamesString //不含'全部',绑定combobox更多选项对话框
        {
            get { return ProjectNames.Where(x => x != "全部").Select(x => x).ToList(); }
        }

        /// <summary>
        /// Sorts projects by name and always puts "全部" first, which OnInitialize relies on when it
        /// picks the default. It writes the field directly, so it raises both notifications itself.
        /// </summary>
        public void InitSearchProject()
        {
            _projectNames = new List<string>();
            var projectInfos = ClassFactory.GetInstance<IProjectService>().GetProjects(true).OrderBy(x => x.ProjectName).ToList();
            _projectNames.Add("全部");
            foreach (var project in projectInfos)
            {
                _projectNames.Add(project.ProjectName);
            }
            NotifyOfPropertyChange(() => ProjectNames);
            NotifyOfPropertyChange(() => ProjectNamesString);
        }
        /// <summary>
        /// Gives the same result as NewGetProjectCondition: a quoted, escaped literal, or empty for
        /// "全部".
        /// </summary>
        protected string GetProjectCondition()
        {
            if (ProjectSelected == "全部")
            {
                return string.Empty;
            }
            return $"'{ProjectSelected.Replace("'", "''")}'";
        }


        #endregion

    }
}
