/*
 * Builds the product order journal report from purchase order bills. OnInitialize resets the
 * filters, loads the project list and runs a first report. InitTableData turns the supplier,
 * project and product choices and the date range into one SQLite-style query, then maps its rows
 * into _list and DataSourceFirst. BuildChart derives per-product totals, per-date minimum prices
 * and the product picker from _list. Setting SelectedProduct rebuilds the chart points, and
 * InitParseText writes the summary from the totals that BuildChart stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.View.Report.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Core.WPF.Common.Extensions;
using System.Dynamic;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent;

namespace Quabevo.View.Report.ProductOrderJournalAccount
{
    /// <summary>
    /// 物品订购流水明细表
    /// </summary>
    public class ProductOrderJournalAccountActiveReportViewModel : PurchaseActiveReportViewModel, IProductOrderJournalAccountActiveReportViewModel
    {

        #region 成员属性
        //用于存储报表数据（用于统计用，非显示）
        private IList<ProductOrderJournalAccountDetailInfo> _list;

        /// <summary>
        /// Suppliers the user picked. While it is empty, GetSuppplierCondition filters on every
        /// normal supplier that GetSuppplierInfos returns instead.
        /// </summary>
        private ObservableCollection<SupplierInfo> _selectedSuppliers;

        /// <summary>
        /// Resolved from ClassFactory on first use in GetSuppplierInfos and reused after that.
        /// </summary>
        private ISupplierInfoService _supplierInfoService;

        /// <summary>
        /// InitSearchProject fills this with "全部" first, followed by the project names sorted by
        /// name.
        /// </summary>
        private List<string> _projectNames;

        /// <summary>
        /// Holds one project name, or "全部", which GetProjectCondition turns into no project filter.
        /// </summary>
        private string _projectSelected;

        private bool _initState = true;

        #endregion

        #region 构造函数

        /// <summary>
        /// The argument is kept as ReportRecordService only when it implements
        /// IReportRecordService; any other value, null included, leaves that property as it was.
        /// </summary>
        public ProductOrderJournalAccountActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }

            ReportName = "ProductOrderJournalAccount";
            DisplayName = "物品订购流水明细表";

        }
#endregion

        /// <summary>
        /// Reads the layout embedded under the assembly's own name, so an assembly named X yields
        /// "X.ActiveReportProductOrderJournalAccount.rdlx". Each read opens a new stream.
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                return GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.ActiveReportProductOrderJournalAccount.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// 流水数据源
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }


        /// <summary>
        /// Total Amount per product, largest first. BuildChart sets it and InitParseText reads it.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// 当前选择的物品
        /// </summary>
        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                // The new value is passed in directly because base.SelectedProduct still holds the
                // previous product at this point.
                ChangeArChartData(value);
                base.SelectedProduct = value;
            }
        }

        /// <summary>
        /// Keeps only the ChartSourceAll entries for one product and turns each (date, value) pair
        /// into a chart point. Points are ordered by the date string, which matches date order
        /// because InitTableData writes dates as yyyy-MM-dd.
        /// </summary>
        private void ChangeArChartData(string selectedProduct)
        {
            // While ChartSourceAll is null, ArChartSource keeps its old content, but the change
            // notice below is still raised.
            if (ChartSourceAll != null)
            {
                List<CommonTuple<string, string, decimal>> templist = ChartSourceAll.Where(p => p.First.Equals(selectedProduct)).ToList();
                List<KeyValuePair<string, decimal>> tt = templist.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(x => x.Key).ToList();
                // A new list replaces the old one, so no points from the previously selected
                // product remain.
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (KeyValuePair<string, decimal> c in tt)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo { Date = c.Key, Amount = c.Value, ProdName = selectedProduct });
                }
            }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        #region 窗体初始化事件
        /// <summary>
        /// InitSearchProject must run before First() is called. It always adds "全部", so the list is
        /// never empty and the first report runs with no project filter and no picked suppliers.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DataSourceFirst = new List<ProductOrderJournalAccountDetailInfo>();
            SelectedSuppliers = new ObservableCollection<SupplierInfo>();
            InitSearchProject();
            ProjectSelected = ProjectNames.First();
            NotifyOfPropertyChange(() => DataSourceFirst);
            NotifyOfPropertyChange(() => ProjectSelected);
            NotifyOfPropertyChange(() => SelectedSuppliers);
            Report(true);
        }
        #endregion

        #region 供应商窗体事件

        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get
            {
                return _selectedSuppliers;
            }
            set
            {
                _selectedSuppliers = value;
                NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }


        /// <summary>
        /// Opens the supplier multi-select child view. Its list is loaded through the callback:
        /// suppliers already picked are excluded, each one is marked with its contract status, and
        /// the list is sorted by SupplierNo descending. On confirm, the returned suppliers are
        /// added to the current picks.
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            //实例化窗口，同时把作用赋默认值
            ISupplierInfoMultiSelectionListManagerViewModel viewmodel = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();
            viewmodel.IsDisplayNewButton = false;//不显示新增按钮
            viewmodel.InitInfoCollectionView(
                     () =>
                     {
                         var supplierList = RefreshContractStatus(GetSuppplierInfos().ToList());
                         supplierList.ForEach(info => info.InitGroupInfo());
                         return supplierList.ToObservableCollection();
                     },
                     "SupplierNo",
                     ListSortDirection.Descending,
                     (x) =>
                     {
                         CloseChildView();//关闭窗口
                         // The child view is closed before the result is checked, so it goes away
                         // even when null or a value that is not a supplier list comes back.
                         if (x == null || !(x is IList<SupplierInfo>)) return;
                         var selectedSuppliers = x as IList<SupplierInfo>;

                         // Earlier picks are kept, and a new collection is assigned so the setter
                         // raises the change notice.
                         SelectedSuppliers = _selectedSuppliers.Concat(selectedSuppliers).ToList().ToObservableCollection();
                     });
            ActivateItem(viewmodel);//指定当前窗口属于子窗口
            _childView.WindowState = Quabevo.Core.WPF.Infrastructure.Controls.ChildViewState.NcWindow;//显示窗体
        }


        /// <summary>
        /// Calls GetSupplierInfosList(false, 0, 1000), keeps suppliers with Status.Normal and
        /// removes those already in _selectedSuppliers, matched by SupplierInfoComparer.
        /// </summary>
        protected IList<SupplierInfo> GetSuppplierInfos()
        {
            _supplierInfoService = _supplierInfoService ?? ClassFactory.GetInstance<ISupplierInfoService>();

            //过滤掉已经用到的supplier
            return _supplierInfoService.GetSupplierInfosList(false, 0, 1000)
                .Where(x => x.Status == Status.Normal).ToList().Except(
                    _selectedSuppliers,
                    new SupplierInfoComparer())
                    .ToList();
        }

        /// <summary>
        /// 获取供应商字段
        /// </summary>
        /// <returns></returns>
        protected string GetSuppplierCondition()
        {
            var supplierCondition = string.Empty;


            // Builds a quoted IN list with single quotes doubled. For suppliers A and O'Neil the
            // result is 'A','O''Neil'. If the list is empty, the result is an empty string and
            // InitTableData adds no supplier filter.
            var list = SelectedSuppliers.Count > 0 ? SelectedSuppliers : GetSuppplierInfos();

            supplierCondition = list.Aggregate(supplierCondition, (current, suppplierInfo) =>
                current + "'" + suppplierInfo.SupplierName.Replace("'", "''") + "',");

            if (supplierCondition.IsNotNullOrEmpty())
            {
                // Removes the trailing comma that the aggregate leaves after the last name.
                supplierCondition = supplierCondition.Substring(0, supplierCondition.Length - 1);
            }

            return supplierCondition;
        }

        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            // A supplier is flagged as contracted when any of the contracts from
            // GetContracts(false, 0, 1000) has its SupplierNo and IsValid set. The same list is
            // changed in place and returned.
            List<ContractInfo> contractList = ClassFactory.GetInstance<IContractService>().GetContracts(false, 0, 1000);
            foreach (SupplierInfo supplierInfo in list)
            {
                supplierInfo.IsContracted = contractList.Any(info => info.FK_SUPPLIER_NO == supplierInfo.SupplierNo && info.IsValid);
            }

            return list;
        }

        public void RemoveSupplier(SupplierInfo info)
        {
            // Removes the supplier from the existing collection in place, so the
            // ObservableCollection's own change events report it rather than the setter.
            _selectedSuppliers.Remove(info);
        }
        #endregion

        #region 项目名称
      
        public List<string> ProjectNames
        {
            get
            {
                return _projectNames;
            }
            set
            {
                _projectNames = value;
                // ProjectNamesString is derived from this list, so it is notified as well.
                NotifyOfPropertyChange(() => ProjectNames);
                NotifyOfPropertyChange(() => ProjectNamesString);
            }
        }


        /// <summary>
        /// 新款单一选择ProjectNames
        /// </summary>
        public string ProjectSelected
        {
            get
            {
                return _projectSelected;
            }
            set
            {
                _projectSelected = value;
                NotifyOfPropertyChange(() => ProjectSelected);
            }
        }

        /// <summary>
        /// 不含全部
        /// </summary>
        public List<string> ProjectNamesString
        {
            get
            {
                // Recomputed on every read, leaving out the "全部" entry.
                return ProjectNames.Where(x => x != "全部").Select(x => x).ToList();
            }
        }

        /// <summary>
        /// 初始化项目搜索条件
        /// </summary>
        public void InitSearchProject()
        {
            // Writes the backing field directly, so the notices the setter would raise are raised
            // explicitly below.
            _projectNames = new List<string>();
            var proInfos = ClassFactory.GetInstance<IProjectService>().GetProjects(true).OrderBy(x => x.ProjectName).ToList();

            _projectNames.Add("全部");
            foreach (var item in proInfos)
            {
                _projectNames.Add(item.ProjectName);
            }
            NotifyOfPropertyChange(() => ProjectNames);
            NotifyOfPropertyChange(() => ProjectNamesString);
        }

        /// <summary>
        /// 获取项目字段
        /// </summary>
        /// <returns></returns>
        protected string GetProjectCondition()
        {
            if (ProjectSelected == "全部")
                return string.Empty;

            // Quotes the name for the IN clause and doubles any single quote, so Bob's becomes
            // 'Bob''s'.
            return string.Format("'{0}'", ProjectSelected.Replace("'", "''"));
        }

        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// Applies a product handed over in PassConditionInfo: it replaces the product picks and
        /// sets the range from January 1 of the current year to today. PassConditionInfo is then
        /// cleared so later activations do not apply it again, and the report reruns.
        /// </summary>
        private void InitSearchCondition()
        {

            if (!ReferenceEquals(PassConditionInfo, null))
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                DateTime now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => SelectedProds);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);

                PassConditionInfo = null;
                Report(true);
            }
        }


        //重写隐藏窗体
        public override void HideWindow()
        {
            // Passes true when no rows were loaded, including before the first query, when _list
            // is still null.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        private DateTime? ConvertDateTimeToNullable(object src)
        {
            try
            {
                // Any value the converter cannot turn into a date makes this return null;
                // InitTableData then uses today's date instead.
                return (DateTime?)new NullableConverter(typeof(DateTime?)).ConvertFrom(src);
            }
            catch (Exception)
            {
                return null;
            }
        }


        //根据参数类，查询数据源
        public override void InitTableData()
        {
            #region 合成sql
            StringBuilder condition = new StringBuilder();
            string prods = GetProdCondition();
            string suppliers = GetSuppplierCondition();
            string projs = GetProjectCondition();
            condition.AppendLine("--物品订购流水明细表");
            // CustomBillNo joins BillNoCustomPart with BillNo from its third character on.
            condition.AppendLine("select d.CategoryName,b.SupplierName,b.PurchaseOrderDate BillDate,b.BillNo,b.ProjectName,");
            condition.AppendLine("b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo ,a.ProdName,a.ProdCustomNo,a.DescItem,a.Unit,cast(a.UnitPrice  as float) UnitPrice,cast(a.Quantity  as float) Quantity,cast(a.DeductAmount as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks,a.ProdNo");
            condition.AppendLine("from (select * from BILL_PROD_INFO where isdeleted=0) a");

            // The end is exclusive at the day after EndDate. Orders at any time on EndDate are
            // therefore included, and orders from the next day are not.
            condition.AppendLine(string.Format("inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0\t\t\t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            condition.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            condition.AppendLine("inner join ");
            condition.AppendLine("(");
            // This derived table builds each category's full path joined by '>': "A" at level 1,
            // "A>B" at level 2 and "A>B>C" at level 3. Every ancestor must also be undeleted, or
            // the product drops out of this inner join.
            condition.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            condition.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            condition.AppendLine("\tunion all");
            condition.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            condition.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            condition.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            condition.AppendLine("\tunion all");
            condition.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            condition.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            condition.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            condition.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
            condition.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode\t\t");
            
            // Each optional filter below is added only when its condition string is not empty.
            condition.AppendLine(" where a.isDeleted=0");
            if (prods.IsNotNullOrEmpty())
            {
                condition.AppendLine(string.Format("and a.ProdNo in ({0})", prods));
            }
            if (suppliers.IsNotNullOrEmpty())
            {
                condition.AppendLine(string.Format("and b.SupplierName in ({0})", suppliers));
            }
            if (projs.IsNotNullOrEmpty())
            {
                condition.AppendLine(string.Format("and b.PROJECTNAME in ({0})", projs));
            }
            // Runs the composed query and maps each row into a detail record with a readable date
            // and rounded numbers.
            DataTable list = GetData(condition.ToString());
            #endregion

            // _list is replaced on every query. When GetData returns null, _list stays empty and
            // DataSourceFirst keeps its previous rows.
            _list = new List<ProductOrderJournalAccountDetailInfo>();
            if (list != null)
            {
                foreach (DataRow item in list.Rows)
                {
                    // UnitPrice and DeductAmount are rounded to 2 places and Quantity to 3, away
                    // from zero. Amount is read as a decimal, so 12.345 becomes 12.35.
                    _list.Add(new ProductOrderJournalAccountDetailInfo
                    {
                        CategoryName = item["CategoryName"].ToString(),
                        SupplierName = item["SupplierName"].ToString(),
                        BillDate = ((ConvertDateTimeToNullable(item["BillDate"])) ?? DateTime.Now).ToString("yyyy-MM-dd"),
                        BillNo = item["BillNo"].ToString(),
                        BillCustomNo = item["CustomBillNo"].ToString(),
                        ProdNo = item["ProdNo"].ToString(),
                        ProdCustomNo = item["ProdCustomNo"].ToString(),
                        ProdName = item["ProdName"].ToString(),
                        DescItem = item["DescItem"].ToString(),
                        Unit = item["Unit"].ToString(),
                        ProjectName = item["ProjectName"].ToString(),
                        UnitPrice = ConvertToNullable<decimal?>(Math.Round((item["UnitPrice"].SafelyConvertTo<double>()), 2, System.MidpointRounding.AwayFromZero)),
                        Quantity = ConvertToNullable<double?>(Math.Round((item["Quantity"].SafelyConvertTo<double>()), 3, System.MidpointRounding.AwayFromZero)),
                        DeductAmount = ConvertToNullable<decimal?>(Math.Round((item["DeductAmount"].SafelyConvertTo<double>()), 2, System.MidpointRounding.AwayFromZero)),
                        Amount = Math.Round((item["Amount"].SafelyConvertTo<decimal>()), 2, System.MidpointRounding.AwayFromZero),
                        Remarks = item["Remarks"].ToString()
                    });
                }
                // Rows are sorted by bill date, then bill number, category, product, description
                // and unit.
                DataSourceFirst = _list.OrderBy(p => p.BillDate).ThenBy(p => p.BillNo).ThenBy(p => p.CategoryName).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p=>p.BillDate);
            }

        }
        //生成图表
        public override void BuildChart()
        {
            //分析图表数据源
            var ls = ProdNameHandler(_list.ToList());
            // Totals Amount per ProdName over the rows returned by ProdNameHandler. ChartSourceAll
            // then keeps only rows with Amount above zero and stores the minimum UnitPrice for
            // each product and date. For example, two rows for P on one date priced 5 and 4 give a
            // single point (P, date, 4).
            ChartParseSource = ls.GroupBy(c => c.ProdName).Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount))).OrderByDescending(x => x.Value).ToList();
            //用于生成图表数据

            ChartSourceAll = ls.Where(c => c.Amount > 0).GroupBy(c => new { c.ProdName, c.BillDate }).Select(templist => new CommonTuple<string, string, decimal>(templist.Key.ProdName, templist.Key.BillDate, Convert.ToDecimal(templist.Min(x => x.UnitPrice)))).ToList();
            // Lists the distinct product names that have at least one positive-amount row, in
            // alphabetical order.
            ProductSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();
            //默认赋值SelectedProduct
            if (ProductSource != null && ProductSource.All(c => c != SelectedProduct))
            {
                // The current product is kept if it is still listed. Otherwise the first product
                // is used, or null if the list is empty, and the setter rebuilds the chart.
                SelectedProduct = ProductSource.FirstOrDefault();
            }

            //生产图表数据源
            if (SelectedProduct.IsNotNullOrEmpty())
            {
                // Rebuilds the chart points for the product that is current after the check above.
                ChangeArChartData(SelectedProduct);
            }

            NotifyOfPropertyChange(() => ProductSource);
            NotifyOfPropertyChange(() => SelectedProduct);
        }

        public override void InitParseText()
        {
            // Composes ChartText from ChartParseSource, which BuildChart sets.
            string remarks = "\r\n    数据来源：订购单";
            if (ChartParseSource.Count > 0)
            {
                decimal maxProdAmount = ChartParseSource.Max(x => x.Value);
                // Products tied at the highest total are all collected. MargeStrBySign joins their
                // names, and GetMoreAdd supplies the text placed at {5}.
                IEnumerable<string> topAmountProd = ChartParseSource.Where(c => c.Value == maxProdAmount).Select(x => x.Key);
                var topProd = MargeStrBySign(topAmountProd);
                decimal amount = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products or, when none is selected,
                // the count returned by GetProdInfos.
                string summary = string.Format("    自{0}-{1}，您选择的{2}个物品，累计订购金额{3}元", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, amount);
                if (amount > 0)
                {
                    // The share is the top total as a percent of the overall total. With totals
                    // A=300 and B=100, the overall total is 400 and A's share is 300*100/400 = 75.
                    ChartText = string.Format("{0}。其中{1}订购金额最多，{5}达到{2}元，{5}占比{3}%。{4}",
                                                    summary,
                                                    topProd,
                                                    maxProdAmount,//最多
                                                    amount == 0 ? 0 : Math.Round(maxProdAmount * 100 / amount, 2, System.MidpointRounding.AwayFromZero),//占比
                                                    remarks,
                                                    GetMoreAdd(topAmountProd)//多个
                        );
                }
                else
                {
                    // When the overall total is zero or less, only the summary and the data source
                    // note are shown.
                    ChartText = string.Format("{0}。{1}", summary, remarks);
                }

            }
            else
            {
                // Used when no product has any row, so there are no totals to describe.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品均无订购记录。{3}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count, remarks);

            }
        }
    }

}
