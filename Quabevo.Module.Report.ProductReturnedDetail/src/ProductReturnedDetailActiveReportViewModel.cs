/*
 * Builds the detailed report of returned products. When the screen activates, the base activation
 * runs and then the search conditions are set up. InitTableData builds an SQLite query over
 * returned bills between StartDate and EndDate, which can be narrowed to the selected products. It
 * maps each result row to a ReportDetailInfo and gives DataSourceFirst a sorted sequence. The
 * report layout comes from an embedded .rdlx resource. The _list field links the two steps:
 * InitTableData fills it, and HideWindow checks whether it is empty.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain;
using Quabevo.Domain.Modules.ReportInfo;
using Caliburn.Micro;
using Autofac;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.ProductReturnedDetail
{
    /// <summary>
    /// 物品退货明细表
    /// </summary>
    public class ProductReturnedDetailActiveReportViewModel : PurchaseActiveReportViewModel, IProductReturnedDetailActiveReportViewModel
    {
        /// <summary>
        /// 物品统计数据
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 物品采购和退货数据源
        /// </summary>
        List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        /// <summary>
        /// list列表
        /// </summary>
        private IList<ReportDetailInfo> _list;

        /// <summary>
        /// 报表流
        /// </summary>
        public override Stream ReportStream
        {
            // The resource name has the assembly name as a prefix. For an assembly named
            // Quabevo.Module.Report.ProductReturnedDetail, it reads
            // Quabevo.Module.Report.ProductReturnedDetail.ActiveReportProductReturnedDetail.rdlx.
            // Each read of this property asks for a new stream.
            get { return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductReturnedDetail.rdlx", this.GetType().Assembly.GetName().Name)); }
        }


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="objects"></param>
        public ProductReturnedDetailActiveReportViewModel(object objects)
        {
            // The repository is set only when the argument implements IReportRepository. In every
            // other case, _repository keeps the value it already had.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            //这里是报表文件的报表名称
            ReportName = "ProductReturnedDetail";
            //这个是报表显示的标题
            DisplayName = "物品退货明细表";
        }


        void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<ProductReturnedDetailActiveReportViewModel>().As<IProductReturnedDetailActiveReportViewModel>().SingleInstance();
        }

        #region // Screen

        /// <summary>
        /// 激活窗口，包含初始化查询条件和查询报表数据
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // The base activation has to finish before the search conditions are initialized.
            InitSearchCondition();
        }

        #endregion

        #region // 初始化查询条件和查询报表

        /// <summary>
        /// 初始化报表数据
        /// </summary>
        public override void InitTableData()
        {
            StringBuilder sql = new StringBuilder();
            string prodCondition = GetProdCondition();

            sql.AppendLine("--物品退货明细表");
            // The outer select turns Quantity and Amount into floats. It also joins each
            // product-supplier group to its product record and to that product's category path.
            sql.AppendLine("select c.CategoryName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.BillCount,cast(a.Quantity  as float) Quantity,cast(a.Amount as float) Amount from");
            sql.AppendLine("(");
            // Each product and supplier pair becomes one row. BillCount counts distinct returned
            // bills, so several lines of the same bill count as one.
            sql.AppendLine("		select a.[ProdNo],b.SupplierName,count(DISTINCT b.BillNo) BillCount,");
            sql.AppendLine("		case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end AvgragePrice,");
            sql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount");
            sql.AppendLine("		from BILL_PROD_INFO a");
            // The upper bound is the day after EndDate, compared with a strict less-than, so
            // returns from any time on EndDate are included. Deleted returned bills are left out.
            sql.AppendLine(string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            //如果有选择物品，添加物品条件
            if (prodCondition != string.Empty)
            {
                // The filter is added right after the ON clause, so it becomes part of the join
                // condition and keeps only the listed product numbers.
                sql.AppendLine(string.Format("and a.ProdNo in ({0})", prodCondition));
            }
            sql.AppendLine("		group by a.[ProdNo],b.SupplierName");
            sql.AppendLine(") a");
            sql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sql.AppendLine("inner join ");
            sql.AppendLine("(");
            sql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sql.AppendLine("	union all");
            // Categories at level 2 and level 3 get full path names joined with '>'. For example,
            // a level-3 category shows as Grand>Parent>Child. Because these are inner joins, a
            // product is dropped if its category is below level 3 or has a deleted ancestor.
            sql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sql.AppendLine("	union all");
            sql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            sql.AppendLine("");

            var table = GetData(sql.ToString());

            // A new list is built on each load. If GetData returns null, the list stays empty and
            // DataSourceFirst keeps its earlier value.
            _list = new List<ReportDetailInfo>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Quantity is converted to a nullable double. BillCount is converted to an int
                    // and Amount to a decimal.
                    _list.Add(new ReportDetailInfo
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
                        Amount = row["Amount"].SafelyConvertTo<decimal>()
                    });
                }
                // Rows are sorted by category path, then custom number, product name, description
                // and unit.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }

        #endregion

        #region // 查询和隐藏数据

        /// <summary>
        /// 查询数据之后显示或者隐藏报表界面
        /// </summary>
        public override void HideWindow()
        {
            // The argument is true when nothing has been loaded, either because InitTableData has
            // not run yet or because the last query returned no rows.
            HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }

        #endregion

    }
}
