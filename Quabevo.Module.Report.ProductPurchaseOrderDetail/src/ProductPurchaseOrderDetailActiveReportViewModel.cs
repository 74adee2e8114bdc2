/*
 * Builds the product purchase-order detail report and its per-selection chart data. InitTableData
 * composes one SQL query over non-deleted purchase orders between StartDate and EndDate,
 * optionally narrowed to chosen products, and groups the lines by product and supplier. It joins
 * each group to product details and a category path, maps the rows into ReportDetailInfo items in
 * _list and publishes a sorted view as DataSourceFirst. HideWindow reads _list to decide
 * visibility, and setting SelectedProduct rebuilds ArChartSource from ChartSourceAll. The layout
 * is read from an embedded resource.
 */
#region

using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabevo.Domain.Modules.ReportInfo;
using Autofac;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;

#endregion

namespace Quabevo.Module.Report.ProductPurchaseOrderDetail
{
    /// <summary>
    /// 物品订购明细表
    /// </summary>
    public class ProductPurchaseOrderDetailActiveReportViewModel : PurchaseActiveReportViewModel, IProductPurchaseOrderDetailActiveReportViewModel
    {
        #region 字段
      
        /// <summary>
        /// Replaced by InitTableData on every run; a null or empty list makes HideWindow report
        /// that there is no data.
        /// </summary>
        private IList<ReportDetailInfo> _list;
        #endregion

        #region 属性

        /// <summary>
        /// 图表数据源
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name followed by
                // ".ActiveReportProductPurchaseOrderDetail.rdlx", so for an assembly named A it is
                // "A.ActiveReportProductPurchaseOrderDetail.rdlx". GetManifestResourceStream
                // returns null when no resource has that name.
                return this.GetType()
                  .Assembly.GetManifestResourceStream(
                      string.Format("{0}.ActiveReportProductPurchaseOrderDetail.rdlx",
                                  this.GetType().Assembly.GetName().Name));
            }
        }

        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {

                // Keeps the entries whose First equals the new value, sorted by Third descending,
                // as pairs of Second and Third.
                var listSource = ChartSourceAll.Where(p => p.First.Equals(value)).OrderByDescending(p => p.Third).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
                decimal sumAll, sumTop10;
                // Collapses everything past the tenth entry into one "其他" entry. For example, 13
                // entries totalling 130 whose top ten sum to 110 end up as 11 entries, the last
                // holding 20. Both sums are taken before RemoveRange so the remainder is still
                // counted.
                if (listSource.Count > 10)
                {
                    sumAll = listSource.Sum(x => x.Value);
                    sumTop10 = listSource.Take(10).Sum(x => x.Value);
                    listSource.RemoveRange(10, listSource.Count - 10);
                    listSource.Add(new KeyValuePair<string, decimal>("其他", sumAll - sumTop10));
                }

                // Each amount becomes a share of this total, so 30 and 10 turn into 0.75 and 0.25.
                // A zero total gives every share 0 instead of dividing by zero.
                decimal sum = listSource.Sum(x => x.Value);

                // An existing list is cleared rather than replaced, so any holder of the same
                // reference sees the new entries.
                if (ArChartSource == null)
                {
                    ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                }
                else { ArChartSource.Clear(); }
                foreach (var item in listSource)
                {
                    //图表显示数据源
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                    {
                        Amount = sum == 0 ? 0 : item.Value / sum,
                        ProdName = item.Key,
                        SupplierName = value
                    });
                }
                // The base value is stored only after the chart data has been rebuilt.
                base.SelectedProduct = value;
            }
        }

        #endregion

        public ProductPurchaseOrderDetailActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                // If the argument is not an IReportRepository, _repository is left as it was.
                _repository = objects as IReportRepository;
            }
            ReportName = "ProductPurchaseOrderDetail";
            DisplayName = "物品订购明细表";
        }

        #region 方法

        private void RegisterType()
        {
            var build = new ContainerBuilder();
            build.RegisterType<ProductPurchaseOrderDetailActiveReportViewModel>().As<
                IProductPurchaseOrderDetailActiveReportViewModel>().
                SingleInstance();
        }

        /// <summary>
        /// 当窗口被激活时
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            // Runs after the base activation logic.
            InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when the last query produced no rows or has not run yet.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        /// <summary>
        /// 初始化表单上的数据
        /// </summary>
        public override void InitTableData()
        {
            var builder = new StringBuilder();
            // An empty result leaves out the product filter; anything else is placed as-is inside
            // the IN list.
            var prodCondition = GetProdCondition();
            builder.AppendLine("--物品订购明细表");
            builder.AppendLine("select c.[CategoryName],a.[ProdNo],a.SupplierName,b.ProdCustomNo,b.[ProdName],b.[DescItem],b.[Unit],a.BillCount,cast(a.Quantity  as float) Quantity,cast(a.Amount as float) Amount,cast(a.AvgragePrice as float) AvgragePrice");
            builder.AppendLine("from ");
            builder.AppendLine("(");
            builder.AppendLine("	select a.[ProdNo],b.SupplierName,count(distinct b.[BillNo]) BillCount,sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,");
            // The average price is total amount divided by total quantity, for example 100 over 8
            // gives 12.5. Adding 0.0 keeps the division from being an integer division, and a zero
            // quantity sum yields 0.
            builder.AppendLine("	case when sum(a.[Quantity])= 0 then 0 else  (sum(a.[Amount])+0.0)  / (sum(a.[Quantity])+0.0)   end  AvgragePrice");
            builder.AppendLine("	from BILL_PROD_INFO  a");
            // The end bound is the day after EndDate with a strict less-than, so orders from the
            // whole last day are counted.
            builder.AppendLine(string.Format("	inner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and PURCHASEORDERDATE>=date('{0}') and PURCHASEORDERDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // This condition is appended to the join's ON clause on the purchase-order lines.
            if (prodCondition != string.Empty)
                builder.AppendLine(string.Format("and a.ProdNo in ({0})", prodCondition));
            builder.AppendLine("	group by a.[ProdNo],b.SupplierName");
            builder.AppendLine(") a");
            builder.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            builder.AppendLine("inner join ");
            builder.AppendLine("(");
            // Gives each category a path: a level-1 category has its own name, level 2 is
            // "parent>child", level 3 is "top>middle>leaf". Each level must be non-deleted, and
            // products whose category matches no branch drop out of the inner join.
            builder.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            builder.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            builder.AppendLine("	union all");
            builder.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            builder.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            builder.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            builder.AppendLine("	union all");
            builder.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            builder.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            builder.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            builder.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            builder.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            builder.AppendLine("order by c.[CategoryName]");

            var table = GetData(builder.ToString());
            _list = new List<ReportDetailInfo>();

            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            if (table != null)
            {
                foreach (System.Data.DataRow row in table.Rows)
                {
                    _list.Add(new ReportDetailInfo()
                    {
                        CategoryName = row["CategoryName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        SupplierName = row["SupplierName"].ToString(),
                        BillCount = row["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(row["Quantity"]),
                        Amount = row["Amount"].SafelyConvertTo<decimal>(),
                        AvgragePrice = row["AvgragePrice"].SafelyConvertTo<decimal>()
                    });

                }
                // A lazy LINQ ordering over _list by category path, custom number, name,
                // description and unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }

        }
        #endregion

    }
}
