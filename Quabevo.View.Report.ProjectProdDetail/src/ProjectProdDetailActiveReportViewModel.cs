/*
 * Builds a purchasing summary per project and per item, shown in a report layout loaded from an
 * embedded .rdlx resource. InitTableData assembles one SQLite-style query for the
 * StartDate–EndDate range and maps its rows into _list and DataSourceFirst. The query totals
 * order, warehouse-entry and warehouse-exit amounts and quantities, and adds each project's
 * payment total and the product's category path. _list is the shared state: HideWindow checks
 * whether it holds rows, and setting SelectedProject sums its rows into three chart bars. Because
 * SelectedProject reads _list, InitTableData must have run before it is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.ProjectProdDetail
{
    /// <summary>
    /// 界面接口，自行扩展
    /// </summary>
    public interface IProjectProdDetailActiveReportViewModel : IChartReportViewModel
    {
        void HideWindow();
    }

    /// <summary>
    /// 主ViewModel，按项目汇总，ActiveReport报表展示的主界面(含有参数条件区)
    /// </summary>
    public class ProjectProdDetailActiveReportViewModel : ProjectActiveReportViewModel,
                                                          IProjectProdDetailActiveReportViewModel
    {
        /// <summary>
        /// 绑定ViewModel
        /// </summary>        
        /// <param name="objects">可RISK则传风控</param>
        public ProjectProdDetailActiveReportViewModel(Object objects)
        {
            // Any object may be passed in; the service is taken only when it implements
            // IReportRecordService, otherwise ReportRecordService keeps whatever value it already
            // had.
            if (objects is IReportRecordService)
            {
                ReportRecordService = objects as IReportRecordService;
            }
            ReportName = "ProjectProdDetail";
            DisplayName = "项目采购汇总表（按物品）";
        }
        /// <summary>
        /// ActiveReport流
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus a fixed file name. For an assembly
                // named Quabevo.View.Report.ProjectProdDetail this gives
                // Quabevo.View.Report.ProjectProdDetail.ActiveReportProjectProdDetail.rdlx.
                // GetManifestResourceStream returns null when no resource has that exact name.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProjectProdDetail.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// Stays null until InitTableData runs. After that it is a fresh list on every reload,
        /// empty when the query yields nothing.
        /// </summary>
        private IList<ProjectProdDetailInfo> _list;//表格数量,用于下面过滤

        /// <summary>
        /// 图表源数据
        /// </summary>
        public List<KeyValuePair<string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 图表源数据
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        private string _selectedProject;

        /// <summary>
        /// 选中的项目
        /// </summary>
        public string SelectedProject
        {
            get { return _selectedProject; }
            set
            {
                _selectedProject = value;
                // All rows of the selected project are summed, because _list has one row per
                // project and item, so the chart shows project totals.
                var temp = _list.Where(x => x.ProjectName == _selectedProject).ToList();
                // A new list is assigned on every set, so a project with no rows leaves the chart
                // source empty rather than showing the previous project's bars.
                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                if (temp.Any())
                {
                    // The three bars are always added in the same order: ordered amount, entered
                    // amount, then issued amount.
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { ProjectName = "订购金额", Amount = temp.Sum(x => x.OrderBillAmount) });
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { ProjectName = "入库金额", Amount = temp.Sum(x => x.EnterBillAmount) });
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { ProjectName = "出库金额", Amount = temp.Sum(x => x.OutBillAmount) });
                }
                NotifyOfPropertyChange(() => SelectedProject);
            }
        }
        /// <summary>
        /// 隐藏图表跟数据按钮
        /// </summary>
        public override void HideWindow()
        {
            // Passes true both before any data has been loaded (_list null) and when the last load
            // returned no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }
        #region 重写

        /// <summary>
        ///   视图初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Sets an empty list and raises the change notification so the bound table starts
            // blank.
            DataSourceFirst = new List<ProjectAggregateInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);           
            // Report(true) runs only when no PassConditionInfo was supplied; when conditions were
            // passed in, this automatic call is skipped.
            if (PassConditionInfo == null)//风险传值事件
                Report(true);
        }        
        /// <summary>
        /// 激活视图
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            //查询条件初始化
            InitSearchProject();
            // These run on every activation, after the base activation, so the search inputs are
            // refreshed each time the view comes back.
            InitSearchCondition();
        }

        private void InitSearchCondition()
        {
        }

        /// <summary>
        ///    得到项目的筛选条件，全部为‘’，否则为'XX'
        /// </summary>
        /// <returns></returns>
        protected string NewGetProjectCondition()
        {
            // The literal 全部 yields an empty string, meaning no project filter. Any other name is
            // quoted with embedded single quotes doubled, so O'Neil becomes 'O''Neil', ready to
            // sit inside an IN (...) list.
            return ProjectSelected == "全部" ? String.Empty : string.Format("'{0}'", ProjectSelected.Replace("'", "''"));
        }

        /// <summary>
        /// 加载表格数据
        /// </summary>
        public override void InitTableData()
        {
            var strSql = new StringBuilder();
            // Both filters are computed once and reused: the project filter appears in the payment
            // subquery and in the final WHERE, the product filter only in the final WHERE.
            var condition = NewGetProjectCondition();
            var prodCondition = GetProdCondition();

            strSql.AppendLine("--项目采购汇总表（按物品）");
            strSql.AppendLine("select a.ProdNo,b.ProdCustomNo,b.DescItem ProdDescItem,b.ProdName,b.Unit ProdUnit,a.ProjectName,c.CategoryName ProdCat,");
            strSql.AppendLine("a.OrderBillAmount  OrderBillAmount,");
            strSql.AppendLine("a.EnterBillAmount  EnterBillAmount,");
            strSql.AppendLine("a.OutBillAmount OutBillAmount,");
            strSql.AppendLine("a.OrderQuantity,");
            strSql.AppendLine("a.EnterQuantity,");
            strSql.AppendLine("a.OutQuantity,");
            strSql.AppendLine("ifnull(pay.AggregateAmount,0) PayAmount");
            strSql.AppendLine("from ");
            strSql.AppendLine("(");
            strSql.AppendLine("\tselect a.[ProdNo],a.ProjectName,");
            // The innermost union tags each row with billtype 2, 4 or 5. These case expressions
            // pivot them into separate columns, so a kind with no bills contributes 0 through
            // total().
            strSql.AppendLine("\ttotal(case a.billtype when 2 then a.Amount else 0 end ) OrderBillAmount,");
            strSql.AppendLine("\ttotal(case a.billtype when 4 then a.Amount else 0 end ) EnterBillAmount,");
            strSql.AppendLine("\ttotal(case a.billtype when 5 then a.Amount else 0 end ) OutBillAmount,");
            strSql.AppendLine("\ttotal(case a.billtype when 2 then a.Quantity else 0 end ) OrderQuantity,");
            strSql.AppendLine("\ttotal(case a.billtype when 4 then a.Quantity else 0 end ) EnterQuantity,");
            strSql.AppendLine("\ttotal(case a.billtype when 5 then a.Quantity else 0 end ) OutQuantity");
            strSql.AppendLine("\tfrom ");
            strSql.AppendLine("\t(");
            strSql.AppendLine("\t\t--订购单");
            strSql.AppendLine("\t\tselect a.[ProdNo],b.ProjectName,");
            strSql.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,case when total(a.[Quantity])= 0 then 0 else total(a.[Amount])/total(a.[Quantity]) end  AvgragePrice,");
            strSql.AppendLine("\t\ttotal(a.[Quantity]) Quantity,total(a.[Amount]) Amount,2 billtype");
            // Deleted detail lines are removed before the join, so they never reach any sum.
            strSql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The range is inclusive of the whole end day: rows are kept from the start of
            // StartDate up to, but not including, the day after EndDate. Bills whose project name
            // is null are excluded.
            strSql.AppendLine(string.Format("\t\tinner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0" + "\tand b.PROJECTNAME is not null \t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("\t\tgroup by a.[ProdNo],b.ProjectName");
            strSql.AppendLine("\t\tUNION ALL");
            strSql.AppendLine("\t\t--入库单");
            strSql.AppendLine("\t\tselect a.[ProdNo],b.ProjectName,");
            strSql.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,case when total(a.[Quantity])= 0 then 0 else total(a.[Amount])/total(a.[Quantity]) end  AvgragePrice,");
            strSql.AppendLine("\t\ttotal(a.[Quantity]) Quantity,total(a.[Amount]) Amount,4 billtype");
            strSql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // Same shape as the order branch, but it reads warehouse-entry bills filtered on
            // ENTERDATE.
            strSql.AppendLine(string.Format("\t\tinner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.ENTERDATE>=date('{0}') and b.ENTERDATE<date('{1}','+1 day') and b.isDeleted=0" + "\tand b.PROJECTNAME is not null \t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("\t\tgroup by a.[ProdNo],b.ProjectName\t");
            strSql.AppendLine("\t\tUNION ALL");
            strSql.AppendLine("\t\t--出库单");
            strSql.AppendLine("\t\tselect a.[ProdNo],b.ProjectName,");
            strSql.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,case when total(a.[Quantity])= 0 then 0 else total(a.[Amount])/total(a.[Quantity]) end  AvgragePrice,");
            strSql.AppendLine("\t\ttotal(a.[Quantity]) Quantity,total(a.[Amount]) Amount,5 billtype");
            strSql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // Same shape again for warehouse-exit bills, filtered on OUTDATE.
            strSql.AppendLine(string.Format("\t\tinner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.OUTDATE>=date('{0}') and b.OUTDATE<date('{1}','+1 day') and b.isDeleted=0" + "\tand b.PROJECTNAME is not null \t", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("\t\tgroup by a.[ProdNo],b.ProjectName\t");
            strSql.AppendLine("\t) a");
            // Regrouping by project and product gives one row per pair, holding all three amount
            // and quantity columns.
            strSql.AppendLine("\tgroup by a.PROJECTNAME,a.[ProdNo]");
            strSql.AppendLine(") a");
            strSql.AppendLine("left join ( ");
            // Payments are summed per project only, through the purchase order each payment line
            // points to. Deleted payment records and lines, and payments outside the date range,
            // are left out.
            strSql.AppendLine("SELECT b.PROJECTNAME,total(a.PaymentAmount) AggregateAmount FROM BILL_RECORD_INFO_OF_PAYMENTRECORD a");
            strSql.AppendLine("inner join BILL_PURCHASE_ORDER b on a.BillNo=b.BillNo");
            strSql.AppendLine("inner join BILL_PAYMENTRECORD c on a.FK_BILL_NO=c.billno  ");
            strSql.AppendLine(string.Format("AND  c.PaymentDate>=DATE('{0}') AND   c.PaymentDate<DATE('{1}','+1 DAY') AND c.ISDELETED=0 AND a.ISDELETED=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (condition.IsNotNullOrEmpty())
            {
                // This lands after the join's ON conditions and before GROUP BY, so it acts as the
                // subquery's WHERE clause.
                strSql.AppendLine(string.Format("where b.PROJECTNAME in ({0})", condition));
            }
            strSql.AppendLine("GROUP BY b.PROJECTNAME");
            // The left join keeps projects that have no payments, and ifnull then turns their
            // PayAmount into 0. Because the total is per project, the same PayAmount repeats on
            // every product row of that project.
            strSql.AppendLine(") pay on  pay.PROJECTNAME=a.PROJECTNAME");
            // Inner join, so a product number missing from PROD_INFO drops the whole row.
            strSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            strSql.AppendLine("inner join ");
            strSql.AppendLine("(");
            // This union gives every category of levels 1 to 3 a full path name joined with '>'. A
            // level-3 category C under B under A becomes A>B>C. Categories whose ancestors are
            // deleted, or that lie outside levels 1–3, produce no entry, and their products drop
            // out of the result.
            strSql.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            strSql.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            strSql.AppendLine("\tunion all");
            strSql.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            strSql.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            strSql.AppendLine("\tunion all");
            strSql.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            strSql.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            strSql.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
            strSql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            // The always-true condition lets every optional filter below begin with "and".
            strSql.AppendLine("where 1=1");
            if (condition.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and a.PROJECTNAME in ({0})", condition));
            }
            if (prodCondition.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and a.ProdNo in ({0})", prodCondition));
            }
            strSql.AppendLine("order by a.ProjectName");

            // If GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            var data = GetData(strSql.ToString());
            _list = new List<ProjectProdDetailInfo>();
            if (data != null)
            {
                foreach (DataRow row in data.Rows)
                {
                    _list.Add(new ProjectProdDetailInfo()
                    {
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProjectName = row["ProjectName"].ToString(),
                        ProdCat = row["ProdCat"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        ProdUnit = row["ProdUnit"].ToString(),
                        ProdDescItem = row["ProdDescItem"].ToString(),
                        OrderBillAmount = Math.Round(row["OrderBillAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        EnterBillAmount = Math.Round(row["EnterBillAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        OutBillAmount = Math.Round(row["OutBillAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        OrderQuantity = Math.Round(row["OrderQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        EnterQuantity = Math.Round(row["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        OutQuantity = Math.Round(row["OutQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        PayAmount = Math.Round(row["PayAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                    });
                }
                // The table is bound to a new list sorted by project name, so every project's item
                // rows sit together.
                DataSourceFirst = _list.OrderBy(x => x.ProjectName).ToList();
            }
        }
        #endregion
    }
}
