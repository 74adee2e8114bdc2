/*
 * Builds the supplier purchase-order detail report and its per-supplier chart. InitTableData runs
 * one SQL query that totals order lines per supplier and product over the chosen date range. It
 * joins product data and a category path, maps the rows into _list, and publishes a sorted copy as
 * DataSourceFirst. Setting SelectedSupplier turns ChartSourceAll into that supplier's top-ten
 * product shares in ArChartSource. HideWindow hides the report view based on whether _list holds
 * rows. ReportStream supplies the embedded report layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.Report.Repositories;
using System.IO;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Autofac;

namespace Quabevo.Module.Report.SupplierPurchaseOrderDetail
{
    public class SupplierPurchaseOrderDetailActiveReportViewModel : SupplyActiveReportViewModel, ISupplierPurchaseOrderDetailActiveReportViewModel
    {
        /// <summary>
        /// The repository is taken only when the argument is an IReportRepository; any other
        /// argument leaves _repository untouched.
        /// </summary>
        public SupplierPurchaseOrderDetailActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "SupplierPurchaseOrderDetail";

            this.DisplayName = "供应商订购明细表";
        }

        /// <summary>
        /// Registers this view model against its interface as a single instance on a new
        /// ContainerBuilder.
        /// </summary>
        private void RegisterType()
        {
            ContainerBuilder builder = new ContainerBuilder();

            //本类
            builder.RegisterType<SupplierPurchaseOrderDetailActiveReportViewModel>().
                As<ISupplierPurchaseOrderDetailActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// 所有的统计图所需数据源
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 查询条件改变时,更新图形
        /// </summary>
        public override string SelectedSupplier
        {
            get { return base.SelectedSupplier; }
            // Rebuilds ArChartSource before storing the value in the base property, so the chart
            // data for a supplier is ready by the time the base setter runs.
            set
            {
                //(供应商 商品名称 金额)
                var quaryResult = from c in ChartSourceAll where c.First.Equals(value)
                                  select new KeyValuePair<string, decimal>(c.Second,c.Third);

                // Sorting by amount, largest first, makes the first ten entries the supplier's ten
                // biggest products.
                List<KeyValuePair<string, decimal>> dataSourceAll =
                    quaryResult.OrderByDescending(x => x.Value).ToList();

                //当前供应商总金额
                decimal totalAmount = dataSourceAll.Sum(x => x.Value);

                #region 当前供应商的前十名及其他

                //如果数据源超过10条,只显示前10条,第11条的商品名称为"其他"
                if (dataSourceAll.Count > 10)
                {
                    //截取前10条
                    decimal takeAmount = dataSourceAll.Take(10).Sum(x => x.Value);
                    //移除第11条以后的所有数据
                    dataSourceAll.RemoveRange(10, dataSourceAll.Count - 10);

                    //将第11条的商品名称改为"其他",金额为除去前10条后所有数据(即其他产品)的总金额
                    dataSourceAll.Add(new KeyValuePair<string, decimal>("其他", totalAmount - takeAmount));
                }

                #endregion

                //转换接口类型
                if (ArChartSource == null)
                {
                    // An existing list is cleared and refilled rather than replaced, so any holder
                    // of the list keeps the same instance.
                    this.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                }
                else
                {
                    this.ArChartSource.Clear();
                }

                // Each amount is stored as a share of the supplier total, not a money value. For
                // example, 30 out of 100 gives 0.3. A zero total gives every entry 0 and avoids
                // division by zero.
                foreach (var item in dataSourceAll)
                {
                    this.ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                        {
                            Amount = totalAmount == 0 ? 0 : item.Value / totalAmount,
                            ProdName = item.Key,
                            SupplierName = value,
                        });
                }

                base.SelectedSupplier = value;
            }
        }
        #region 界面操作逻辑

        /// <summary>
        /// 窗体激活事件
        /// </summary>
        protected override void OnActivate()
        {
            // Base activation runs before the search conditions are initialised.
            base.OnActivate();
            //初始化查询条件
            InitSearchCondition();
        }

        /// <summary>
        /// 根据三种情况隐藏报表视图
        /// </summary>
        public override void HideWindow()
        {
            // _list is null before InitTableData has run and empty when the query found nothing;
            // either case counts as having no data.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        #endregion

        #region 重载方法

        public override Stream ReportStream
        {
            get
            {
              // The layout is an embedded resource named "<assembly
              // name>.ActiveReportSupplierPurchaseOrderDetail.rdlx". GetManifestResourceStream
              // returns null if no resource has that name.
              return  this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierPurchaseOrderDetail.rdlx",
                                                              this.GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// Filled by InitTableData and read by HideWindow to decide whether the report has data.
        /// </summary>
        IList<ReportDetailInfo> _list;

        /// <summary>
        /// 初始化报表表格数据
        /// </summary>
        public override void InitTableData()
        {
            #region 准备sql语句

            StringBuilder sb = new StringBuilder();
            // An empty condition means no supplier filter is added, so all suppliers are reported.
            string suppcondition = this.GetSuppplierCondition();
            sb.AppendLine("--供应商订购明细表");
            sb.AppendLine("select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.BillCount,cast(a.Quantity as float) Quantity,cast(a.Amount as float) Amount,cast(a.AvgragePrice as float) AvgragePrice");
            sb.AppendLine("from ");
            sb.AppendLine("(");
            // count(DISTINCT BillNo) counts each order once, even when it has several lines for
            // the same product.
            sb.AppendLine("\tselect b.SupplierName,a.ProdNo,count(DISTINCT b.BillNo) BillCount,sum(a.Quantity) Quantity,sum(a.Amount) Amount,");
            // A zero total quantity gives an average price of 0. Adding 0.0 forces non-integer
            // division, so an amount of 50 over a quantity of 4 gives 12.5, not 12.
            sb.AppendLine("\tcase when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice");
            sb.AppendLine("\tfrom BILL_PROD_INFO a");
            // The upper bound is the end date plus one day with a strict less-than, so orders on
            // the end date itself are included. Deleted orders are excluded.
            sb.AppendLine(string.Format("\tinner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0\t"
                                        , StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (suppcondition != string.Empty)
            {
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", suppcondition));
            }
            sb.AppendLine("\tgroup by  a.ProdNo,b.SupplierName");
            sb.AppendLine("\torder by b.SupplierName,a.ProdNo");
            sb.AppendLine(") a");
            sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            // Each union branch builds the category name path for one level: level 1 gives "A",
            // level 2 gives "A>B" and level 3 gives "A>B>C". Each row carries its own CatCode.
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
            // Because these are inner joins, a product drops out if it has no matching PROD_INFO
            // row, or if its category is not a non-deleted level 1–3 category with non-deleted
            // parents.
            sb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");


            #endregion

            //执行SQL
            var dt = GetData(sb.ToString());

            #region 后台排序

            // _list is recreated on every call. When GetData returns null, _list stays empty and
            // DataSourceFirst keeps its previous value.
            _list = new List<ReportDetailInfo>();

            if (dt != null)
            {
                foreach (DataRow item in dt.Rows)
                {
                    _list.Add(new ReportDetailInfo()
                        {
                            SupplierName = item["SupplierName"].ToString(),
                            ProdNo = item["ProdNo"].ToString(),
                            ProdCustomNo = item["ProdCustomNo"].ToString(),
                            ProdName = item["ProdName"].ToString(),
                            DescItem = item["DescItem"].ToString(),
                            Unit = item["Unit"].ToString(),
                            BillCount = item["BillCount"].SafelyConvertTo<int>(),
                            Quantity = ConvertToNullable<double?>(item["Quantity"]),
                            Amount = item["Amount"].SafelyConvertTo<decimal>(),
                            AvgragePrice = item["AvgragePrice"].SafelyConvertTo<decimal>()
                        });
                }

                // The report rows are ordered by supplier, then custom number, name, description
                // and unit.
                DataSourceFirst = _list.OrderBy(p => p.SupplierName).ThenBy(p => p.ProdCustomNo).
                    ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }

            #endregion
        }

        #endregion
    }
}
