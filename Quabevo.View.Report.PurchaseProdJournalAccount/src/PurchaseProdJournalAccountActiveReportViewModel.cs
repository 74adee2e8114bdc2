/*
 * Builds a report of item receipts and returns over a date range. InitTableData turns the chosen
 * bill type, products, suppliers and project into one SQL query, runs it, and keeps the rows as
 * sorted detail records in _list and DataSourceFirst. BuildChart groups _list by product and by
 * product and supplier; ChangeChartData turns each supplier's amount into a share of one product's
 * total, and InitParseText writes a summary sentence from the per-product totals. OnInitialize
 * sets default search values and runs the report unless a passed condition exists, in which case
 * OnActivate applies it first. BuildChart reads _list, which InitTableData sets, and InitParseText
 * reads ChartParseSource, which only BuildChart sets, so they must run in that order.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.Report.PurchaseProdJournalAccount
{
    public class PurchaseProdJournalAccountActiveReportViewModel : PurchaseActiveReportViewModel, IPurchaseProdJournalAccountActiveReportViewModel
    {
        /// <summary>
        /// Detail rows from the last query, in database order. Null until InitTableData first runs;
        /// HideWindow, BuildChart and InitParseText all read it.
        /// </summary>
        private IList<ProductOrderJournalAccountDetailInfo> _list;
        /// <summary>
        /// Matched with Contains against "全部" (all), "收货" (receipt) and "退货" (return) to choose
        /// which union branches the query gets.
        /// </summary>
        private string _billTypeSelected;
        private List<string> _billTypes;
        /// <summary>
        /// Suppliers the user picked. When empty, GetSuppplierCondition filters by every supplier
        /// GetSuppplierInfos returns instead.
        /// </summary>
        private ObservableCollection<SupplierInfo> _selectedSuppliers;
        /// <summary>
        /// Created on first use in GetSuppplierInfos.
        /// </summary>
        private ISupplierInfoService _supplierInfoService;
        private List<string> _projectNames;
        private string _projectSelected;

        /// <summary>
        /// ReportRecordService is only assigned when the argument implements IReportRecordService;
        /// any other argument is ignored.
        /// </summary>
        public PurchaseProdJournalAccountActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
                ReportRecordService = objects as IReportRecordService;
            ReportName = "PurchaseProdJournalAccount";
            DisplayName = "物品收退货流水明细表";
        }

        #region 图形
        /// <summary>
        /// Triples of product name, supplier name and summed amount. BuildChart keeps only positive
        /// sums, ordered from largest to smallest.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        /// <summary>
        /// Total amount per product across all suppliers, with zero and negative totals kept.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override System.IO.Stream ReportStream
        {
            // The report layout is an embedded resource named "<assembly
            // name>.ActiveReportPurchaseProdJournalAccount.rdlx". Each read opens a new stream,
            // and the result is null if no such resource exists.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportPurchaseProdJournalAccount.rdlx", GetType().Assembly.GetName().Name)); }
        }

        //产品发生改变也需要改变数据
        public override string SelectedProduct
        {
            get { return base.SelectedProduct; }
            set
            {
                // The chart data is rebuilt before the value is stored. ChartSourceAll must
                // already be set, because ChangeChartData enumerates it.
                ChangeChartData(value);
                base.SelectedProduct = value;
            }
        }

        private void ChangeChartData(string selectProd)
        {
            // Filtering keeps the descending order of ChartSourceAll, so the first entries are the
            // suppliers with the largest amounts. A product with no entries gives an empty chart.
            var chartSource = ChartSourceAll.Where(p => p.First.Equals(selectProd)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
            var sum = chartSource.Sum(x => x.Value);
            // Only the ten largest suppliers are kept, and the remainder becomes one "其他" (other)
            // entry. Example: 12 suppliers totalling 100, with the top ten totalling 90, give ten
            // entries plus "其他" with 10.
            if (chartSource.Count > 10)
            {
                var subSum = chartSource.Take(10).Sum(x => x.Value);
                chartSource.RemoveRange(10, chartSource.Count - 10);
                chartSource.Add(new KeyValuePair<string, decimal>("其他", sum - subSum));
            }
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var keyValuePair in chartSource)
            {
                // Amount is a fraction of the product total, not money. For example, 20 out of 100
                // becomes 0.2.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = sum == 0 ? 0 : keyValuePair.Value / sum,
                    ProdName = selectProd,
                    SupplierName = keyValuePair.Key
                });
            }
        }

        #endregion

        #region 逻辑方法
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSourceFirst = new List<ProductOrderJournalAccountDetailInfo>();
            SelectedSuppliers = new ObservableCollection<SupplierInfo>();
            // Must run before ProjectNames.First(), which needs the list filled. The first entry
            // is "全部", which GetProjectCondition treats as no project filter.
            InitSearchProject();
            ProjectSelected = ProjectNames.First();
            this.NotifyOfPropertyChange(() => DataSourceFirst);
            this.NotifyOfPropertyChange(() => ProjectSelected);
            this.NotifyOfPropertyChange(() => SelectedSuppliers);
            this.NotifyOfPropertyChange(() => BillTypes);
            //这里需要默认选择全部，不然由于页面绑定的原因，后面都会是退货单据
            BillTypeSelected = "全部";
            this.NotifyOfPropertyChange(() => DataSourceFirst);
            this.NotifyOfPropertyChange(() => ProjectSelected);
            this.NotifyOfPropertyChange(() => SelectedSuppliers);
            // When a condition was passed in, the first query is left to InitSearchCondition
            // during activation so that it uses that condition.
            if (PassConditionInfo == null)
                Report(true);
        }

        protected override void OnActivate()
        { 
            base.OnActivate();
            InitSearchCondition();

        }

        private void InitSearchCondition()
        {
            // Replaces the product selection with the passed product and sets the range from
            // January 1 of the current year to today. It then clears PassConditionInfo, so later
            // activations keep whatever search the user has set.
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var dateTime = DateTime.Now;
                StartDate = new DateTime(dateTime.Year, 1, 1);
                EndDate = dateTime.Date;
                this.NotifyOfPropertyChange(() => StartDate);
                this.NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }

        public override void HideWindow()
        {
            // Hides the report view when the query has not run yet or returned no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }


        /// <summary>
        /// Converts a DataRow value to DateTime? with NullableConverter. Any value the converter
        /// rejects, such as DBNull or text that cannot be parsed, becomes null instead of throwing.
        /// </summary>
        private DateTime? ConvertDateTimeToNullable(Object src)
        {
            DateTime? target;
            try
            {
                NullableConverter converter = new NullableConverter(typeof(DateTime?));
                target = (DateTime?)converter.ConvertFrom(src);
            }
            catch (Exception)
            {
                target = null;
            }
            return target;
        }



        public override void InitTableData()
        {
            // The inner subquery combines receipt lines and return lines into one shape. That
            // result is then joined to PROD_INFO for product details and to a derived table of
            // category paths.
            var sb = new StringBuilder();
            var prodConditon = base.GetProdCondition();
            // When no supplier is selected, this still lists every supplier from
            // GetSuppplierInfos. Bills from suppliers outside that list are therefore excluded.
            var supplierConditon = GetSuppplierCondition();
            var projectCondition = GetProjectCondition();
            sb.AppendLine("--物品收退货流水明细表");
            //基础sql
            sb.AppendLine("select c.[CategoryName] ,a.SupplierName,a.BillDate,a.BillNo,a.ProjectName,a.BusinessType,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.UnitPrice,cast(a.Quantity as float) Quantity,");
            sb.AppendLine("cast(ifnull(a.DeductAmount,0) as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks");
            sb.AppendLine("from ");
            sb.AppendLine("(");
            sb.AppendLine("select [ProdNo],[UnitPrice],Quantity,[DeductAmount],[Amount],[Remarks],BillDate,[BillNo],BusinessType,ProjectName,[SupplierName],AddedTime ");
            // The inner subquery starts with one all-null row so each branch can always begin with
            // "union all", even when neither branch is added. The row drops out at the PROD_INFO
            // join, because a null ProdNo matches nothing.
            sb.AppendLine("from (select null [ProdNo], null [UnitPrice],null Quantity, null [DeductAmount],null [Amount],null [Remarks],null  BillDate,null [BillNo],null  BusinessType,null ProjectName, null [SupplierName],null  AddedTime)");
            if (BillTypeSelected.Contains("全部") || BillTypeSelected.Contains("收货"))
            {
                sb.AppendLine("union all");
                // The receipt quantity comes from ActualReceivedQuantity in
                // BILL_PROD_INFO_OF_RECEIVER, joined by line ID, not from the bill line's own
                // Quantity.
                sb.AppendLine("\tselect a.[ProdNo],a.[UnitPrice],c.[ActualReceivedQuantity] Quantity,");
                sb.AppendLine("\ta.[DeductAmount],a.[Amount],a.[Remarks],date(b.[RECEIVERDATE]) BillDate,b.[BillNo],'收货' BusinessType,b.ProjectName,b.[SupplierName],b.addedTime AddedTime");
                sb.AppendLine("\tfrom BILL_PROD_INFO a");
                // The end bound is the day after EndDate, exclusive, so records at any time on the
                // end day are included. Both dates are written as yyyy-MM-dd.
                sb.AppendLine("\tinner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.RECEIVERDATE<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0		");
                sb.AppendLine("\tinner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
                sb.AppendLine("\twhere a.isdeleted=0");
                if (prodConditon.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and a.ProdNo in (" + prodConditon + ")");
                }
                if (supplierConditon.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and b.SupplierName in (" + supplierConditon + ")");
                }
                if (projectCondition.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and b.ProjectName in (" + projectCondition + ")");
                }
            }


            if (BillTypeSelected.Contains("全部") || BillTypeSelected.Contains("退货"))
            {
                sb.AppendLine("\tunion all ");
                // Quantity and amount are negated for returns, so sums over _list give net
                // figures. For example, a receipt of 100 and a return of 30 net to 70.
                sb.AppendLine("\tselect a.[ProdNo],a.[UnitPrice],-a.[Quantity],");
                sb.AppendLine("\ta.[DeductAmount],-a.[Amount],a.[Remarks],date(b.[RETURNEDDATE]) BillDate,b.[BillNo],'退货' BusinessType,b.ProjectName,b.[SupplierName],b.addedTime AddedTime");
                sb.AppendLine("\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
                sb.AppendLine("\tinner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('" + StartDate.ToString("yyyy-MM-dd") + "') and b.RETURNEDDATE<date('" + EndDate.ToString("yyyy-MM-dd") + "','+1 day') and b.isDeleted=0	");
                sb.AppendLine("\twhere a.isdeleted=0");
                if (prodConditon.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and a.ProdNo in (" + prodConditon + ")");
                }
                if (supplierConditon.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and b.SupplierName in (" + supplierConditon + ")");
                }
                if (projectCondition.IsNotNullOrEmpty())
                {
                    sb.AppendLine("and b.ProjectName in (" + projectCondition + ")");
                }
            }

            sb.AppendLine(") a");
            sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            // Builds a full category path for each category code: level 1 alone, "L1>L2" for level
            // 2, and "L1>L2>L3" for level 3. A product whose category chain contains a deleted or
            // missing level gets no match and is dropped from the report.
            sb.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sb.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            sb.AppendLine("\tunion all");
            sb.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sb.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            sb.AppendLine("\tunion all");
            sb.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sb.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
            sb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");

            //查询返回数据集
            DataTable dt = GetData(sb.ToString());
            // _list is replaced even when no table comes back, so after a run it is empty, not
            // null.
            _list = new List<ProductOrderJournalAccountDetailInfo>();
            //循环数据集   
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The bill date falls back to today if it cannot be read. Price and deduction
                    // are rounded to 2 decimals and quantity to 3, away from zero, so 2.345
                    // becomes 2.35.
                    _list.Add(new ProductOrderJournalAccountDetailInfo
                    {
                        ProjectName = dr["ProjectName"].ToString(),
                        CategoryName = dr["CategoryName"].ToString(),
                        SupplierName = dr["SupplierName"].ToString(),
                        BillDate = (ConvertDateTimeToNullable(dr["billdate"]) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                        BillNo = dr["BillNo"].ToString(),
                        BusinessType = dr["BusinessType"].ToString(),
                        ProdNo = dr["ProdNo"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        UnitPrice = ConvertToNullable<decimal?>(dr["UnitPrice"] == null ? 0 : Math.Round(dr["UnitPrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                        Quantity = ConvertToNullable<double?>(dr["Quantity"] == null ? 0 : Math.Round(dr["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        DeductAmount = ConvertToNullable<decimal?>(dr["DeductAmount"] == null ? 0 : Math.Round(dr["DeductAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)),
                        Amount = Math.Round(dr["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        Remarks = dr["Remarks"].ToString(),
                    });
                }
                // Sorted by category path, then product number, name, description and unit, and
                // finally bill date. Because BillDate is a yyyy-MM-dd string, ordering it as text
                // is also ordering it by date.
                DataSourceFirst = _list.ToList().OrderBy(p => p.CategoryName).ThenBy(p => p.ProdNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p => p.BillDate);
            }
        }
        #endregion


        public override void BuildChart()
        {
            var source = ProdNameHandler(_list.ToList());
            // Per-product totals are net of returns, so they can be zero or negative;
            // InitParseText handles those cases.
            ChartParseSource = source.GroupBy(c => c.ProdName).Select(p => new KeyValuePair<string, decimal>(p.Key, p.Sum(x => x.Amount))).ToList();
            // Only positive product and supplier sums are kept, largest first. ChangeChartData
            // relies on this order to choose the top ten.
            ChartSourceAll = source.GroupBy(c => new { c.ProdName, c.SupplierName }).Select(g => new CommonTuple<string, string, decimal>(g.Key.ProdName, g.Key.SupplierName, g.Sum(x => x.Amount))).Where(x => x.Third > 0).OrderByDescending(x => x.Third).ToList();
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();
            // The current product is kept if it is still present. Otherwise the alphabetically
            // first product is chosen, or null when no product has a positive amount.
            if (ProductSource.All(c => c != SelectedProduct))
                SelectedProduct = ProductSource.FirstOrDefault();
            // This also redraws the chart when the selection did not change, because the setter is
            // then not called.
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                ChangeChartData(SelectedProduct);
            }
            this.NotifyOfPropertyChange(() => ProductSource);
            this.NotifyOfPropertyChange(() => SelectedProduct);
        }

        public override void InitParseText()
        {
            string moreText = "\r\n    数据来源：收货单、退货单";
            // Three text forms: no records at all, no positive product total, or the leading
            // product or products with their amount.
            if (ChartParseSource.Count > 0)
            {
                var sum = ChartParseSource.Sum(x => x.Value);
                // Receipt and return counts are counts of detail rows, not bills, so a bill with
                // three item lines counts three times. The item count is the number of selected
                // products, or every product when none is selected.
                var head = string.Format("    自{0}-{1}，您选择的{2}个物品，累计收货{3}次，退货{4}次，收退货金额{5}元", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                        (SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count),
                        _list.Count(x => x.BusinessType == "收货"),
                        _list.Count(x => x.BusinessType == "退货"),
                        sum);
                if (ChartParseSource.All(x => x.Value <= 0))
                    ChartText = string.Format("{0}。{1}", head, moreText);
                else
                {
                    var maxProdAmount = ChartParseSource.Max(x => x.Value);
                    // When several products tie for the highest total, all of them are named.
                    var prods = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                    string margeStrBySign = MargeStrBySign(prods);
                    // When any product total is negative, the sentence leaves out the percentage
                    // share.
                    if (ChartParseSource.Any(x => x.Value < 0))
                        ChartText = string.Format("{0}，其中{1}收退货金额最高，{4}达到{2}元。{3}", head, margeStrBySign, maxProdAmount, moreText, GetMoreAdd(prods));
                    else
                        ChartText = string.Format("{0}，其中{1}收退货金额最高，{5}达到{2}元，{5}占比{3}%。{4}", head, margeStrBySign, maxProdAmount, sum == 0 ? 0 : Math.Round(maxProdAmount * 100 / sum, 2), moreText, GetMoreAdd(prods));
                }
            }
            else
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品均无收退货记录。{3}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                                          (SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count), moreText);
            this.NotifyOfPropertyChange(() => ChartText);
        }
        #region Search Conditions
        public List<string> BillTypes
        {
            get
            {
                // Built on first read. The order puts "全部" first.
                if (_billTypes == null)
                {
                    _billTypes = new List<string> { "全部", "收货", "退货" };
                }
                return _billTypes;
            }
        }
        public string BillTypeSelected
        {
            get { return _billTypeSelected; }
            set
            {
                _billTypeSelected = value;
                this.NotifyOfPropertyChange(() => BillTypeSelected);
            }
        }

        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
            set
            {
                _selectedSuppliers = value;
                this.NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }


        /// <summary>
        /// Opens a multi-select list of suppliers not yet selected, each with its contract flag
        /// refreshed, sorted by SupplierNo in descending order. The callback closes the child view
        /// and ignores a result that is not IList&lt;SupplierInfo&gt;.
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var vm = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();
            vm.IsDisplayNewButton = false;
            vm.InitInfoCollectionView(() =>
            {
                var getSuppplierInfos = RefreshContractStatus(GetSuppplierInfos().ToList());
                foreach (var s in getSuppplierInfos)
                {
                    s.InitGroupInfo();
                }
                return getSuppplierInfos.ToObservableCollection();
            }, "SupplierNo", ListSortDirection.Descending,
                x =>
                {
                    CloseChildView();
                    if (x == null) return;
                    var selectedInfos = x as IList<SupplierInfo>;
                    if (selectedInfos == null) return;
                    //选择供应商方法，已经选择的供应商不需要放回结果集中
                    SelectedSuppliers =
                        _selectedSuppliers.Concat(selectedInfos).ToList().ToObservableCollection();
                });
            ActivateItem(vm);
            _childView.WindowState = ChildViewState.Normal;
        }

        protected IList<SupplierInfo> GetSuppplierInfos()
        {
            _supplierInfoService = _supplierInfoService ?? ClassFactory.GetInstance<ISupplierInfoService>();
            //exceptWith用来排重
            return _supplierInfoService.GetSupplierInfosList(false, 0, 1000).Where(x => x.Status == Status.Normal).ToList().Except(_selectedSuppliers, new SupplierInfoComparer()).ToList();
        }

        protected string GetSuppplierCondition()
        {
            string suppplierCondition = string.Empty;
            IList<SupplierInfo> suppliers;
            // An explicit selection takes priority; otherwise all available suppliers are used.
            if (SelectedSuppliers.Count > 0)
                suppliers = SelectedSuppliers;
            else
                suppliers = GetSuppplierInfos();
            // Builds a quoted list such as 'A','B',. Single quotes inside a name are doubled, so
            // O'Neil becomes 'O''Neil'.
            suppplierCondition =
                suppliers.Aggregate(suppplierCondition,
                                    (current, suppplierInfo) => current + ("'" + suppplierInfo.SupplierName.Replace("'", "''") + "',"));
            if (suppplierCondition.IsNotNullOrEmpty())
                suppplierCondition = suppplierCondition.Substring(0, suppplierCondition.Length - 1);
            return suppplierCondition;
        }

        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            // A supplier counts as contracted when any valid contract carries its SupplierNo. The
            // same list is updated in place and returned.
            var contracts = ClassFactory.GetInstance<IContractService>().GetContracts(false, 0, 1000);
            foreach (var supplierInfo in list)
            {
                supplierInfo.IsContracted = contracts.Any(info => info.FK_SUPPLIER_NO == supplierInfo.SupplierNo && info.IsValid);
            }
            return list;
        }



        /// <summary>
        /// 移出选中供应商
        /// </summary>
        /// <param name="info"></param>
        public void RemoveSupplier(SupplierInfo info)
        {
            // Removes the supplier from the existing collection, so the view sees the item
            // removal. SelectedSuppliers itself raises no property change.
            _selectedSuppliers.Remove(info);
        }



        /// <summary>
        /// 选择查询条件之工程
        /// </summary>
        public List<string> ProjectNames
        {
            get
            {
                return _projectNames;
            }
            set
            {
                _projectNames = value;
                this.NotifyOfPropertyChange(() => ProjectNames);
                this.NotifyOfPropertyChange(() => ProjectNamesString);
            }
        }

        public string ProjectSelected
        {
            get
            {
                return _projectSelected;
            }
            set
            {
                _projectSelected = value;
                this.NotifyOfPropertyChange(() => ProjectSelected);
            }
        }

        public List<string> ProjectNamesString
        {
            get
            {
                // The project list without the "全部" entry.
                return ProjectNames.Where(x => x != "全部").Select(x => x).ToList();
            }
        }

        public void InitSearchProject()
        {
            // Writes the field directly, then raises both notifications that the ProjectNames
            // setter would raise. "全部" is added ahead of the projects, which are sorted by name.
            _projectNames = new List<string>();
            var Projects = ClassFactory.GetInstance<IProjectService>().GetProjects(true).OrderBy(x => x.ProjectName).ToList();
            _projectNames.Add("全部");
            foreach (var Project in Projects)
            {
                _projectNames.Add(Project.ProjectName);
            }
            this.NotifyOfPropertyChange(() => ProjectNames);
            this.NotifyOfPropertyChange(() => ProjectNamesString);
        }
        #endregion

        #region Conditions
        protected string GetProjectCondition()
        {
            // "全部" adds no project filter. Any other choice becomes a single quoted literal with
            // its quotes doubled.
            if (ProjectSelected == "全部")
                return string.Empty;
            return string.Format("'{0}'", ProjectSelected.Replace("'", "''"));
        }
        #endregion
    }
}
