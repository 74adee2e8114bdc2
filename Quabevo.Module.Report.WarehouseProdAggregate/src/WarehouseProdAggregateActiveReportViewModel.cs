/*
 * Builds the goods in/out summary report. InitTableData composes one SQLite query over entry
 * bills, exit bills, stock and a three-level category tree for the chosen dates and product
 * filter, then runs it through GetData. Each result row becomes a WarehouseDetailReportInfo kept
 * in _list, and the sorted list becomes DataSourceFirst for the layout loaded from ReportStream.
 * HideWindow reads the same _list, so it reflects the last InitTableData call. The repository
 * passed to the constructor is kept in the inherited _repository field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Autofac;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.WarehouseProdAggregate
{
    public class WarehouseProdAggregateActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseProdAggregateActiveReportViewModel
    {
        /// <summary>
        /// Rows from the last InitTableData run; null until the first run, which HideWindow treats
        /// like an empty result.
        /// </summary>
        private List<WarehouseDetailReportInfo> _list;

        #region 匹配图表控件需要的数据源（可以直接对接DataSourceFirst使用linq或者自行根据逻辑重新定义数据源）

        /// <summary>
        /// 匹配图表控件需要的数据源
        /// </summary>
        public List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        #endregion

        public WarehouseProdAggregateActiveReportViewModel(object objects)
        {
            #region 属性赋值

            // Any other argument, including null, leaves _repository as it was.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }

            //初始化报表类型
            ReportName = "WarehouseProdAggregate"; //WarehouseProdAggregate
            DisplayName = "物品出入库汇总表";

            #endregion
        }

        #region 指定报表文件所在流

        /// <summary>
        /// 指定报表文件所在流
        /// </summary>
        public override Stream ReportStream
        {
            // The resource name is the assembly name plus a fixed file name, so renaming the
            // assembly or the embedded file breaks the lookup, and GetManifestResourceStream then
            // returns null; a new stream is opened on every read.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseProdAggregate.rdlx", GetType().Assembly.GetName().Name)); }
        }

        #endregion

        #region 说明：使用autofac匿名注册

        private void RegisterType()
        {
            var builder = new Autofac.ContainerBuilder();
            builder.RegisterType<WarehouseProdAggregateActiveReportViewModel>().As<IWarehouseProdAggregateActiveReportViewModel>().SingleInstance();
        }

        #endregion

        public override void InitTableData()
        {
            #region 拼写SQL语句

            var sb = new StringBuilder();

            //循环得到所有的物品代码
            var prod = GetProdCondition();

            sb.AppendLine("--物品出入库汇总表");
            sb.AppendLine("select d.CategoryName,a.[ProdNo],c.[ProdCustomNo],c.[ProdName],c.[DescItem],c.[Unit],a.EnterCount,");
            sb.AppendLine("cast(a.EnterAvgragePrice as float) EnterAvgragePrice ,cast(a.EnterQuantity  as float) EnterQuantity,cast(a.EnterAmount as float) EnterAmount,a.OutCount,cast(a.OutQuantity as float) OutQuantity,cast(ifnull(b.NowQuantity,0)  as float) NowQuantity from ");
            sb.AppendLine("(");
            // Each inner branch fills the other side's columns with 0, so summing per ProdNo
            // merges entry and exit figures into one row, and the summed average equals the entry
            // average.
            sb.AppendLine("	select a.[ProdNo],sum(EnterAvgragePrice) EnterAvgragePrice,");
            sb.AppendLine("	sum(EnterQuantity) EnterQuantity,sum(EnterAmount) EnterAmount,sum(EnterCount) EnterCount,sum(OutQuantity) OutQuantity,sum(OutCount) OutCount from ");
            sb.AppendLine("	(");
            sb.AppendLine("		select a.[ProdNo],");
            // Average price is total amount over total quantity, e.g. amounts 100 and 50 for
            // quantities 10 and 5 give 150/15 = 10; adding 0.0 forces real division, and zero
            // quantity yields 0 instead of a division by zero.
            sb.AppendLine("		case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  EnterAvgragePrice,");
            sb.AppendLine("		sum(a.[Quantity]) EnterQuantity ,");
            sb.AppendLine("		sum(a.[Amount]) EnterAmount,count(distinct b.[BillNo]) EnterCount,0 OutQuantity,0 OutCount");
            sb.AppendLine("		from BILL_PROD_INFO a");
            // The range is [StartDate, EndDate + 1 day), so the whole end day counts; deleted
            // bills are excluded inside the join condition.
            sb.AppendLine(string.Format("		inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0		", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));

            #region 增加条件

            // The filter goes after the join and before group by, matching where SQL expects it.
            if (prod != string.Empty)
            {
                sb.AppendLine(string.Format("where a.ProdNo in ({0})", prod));
            }
            #endregion
            sb.AppendLine("		group by a.[ProdNo]");
            sb.AppendLine("		union all ");
            // Exit branch: same shape as the entry branch, with only exit quantity and distinct
            // exit bill count filled.
            sb.AppendLine("		select a.[ProdNo],0 EnterAvgragePrice,0 EnterQuantity,0 EnterAmount,0 EnterCount,sum(a.[Quantity]) OutQuantity ,count(distinct b.[BillNo]) OutCount");
            sb.AppendLine("		from BILL_PROD_INFO a");
            sb.AppendLine(string.Format("		inner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.OUTDATE>=date('{0}') and b.OUTDATE<date('{1}','+1 day') and b.isDeleted=0		", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));

            #region 增加条件

            if (prod != string.Empty)
            {
                sb.AppendLine(string.Format("where a.ProdNo in ({0})", prod));
            }
            #endregion

            sb.AppendLine("		group by a.[ProdNo]");
            sb.AppendLine("	) a");
            sb.AppendLine("	group by a.[ProdNo]");
            sb.AppendLine(") a");
            // Left join keeps products with no stock row; their NowQuantity becomes 0 through
            // ifnull.
            sb.AppendLine("left join BILL_WAREHOUSE_INFO b on a.[ProdNo]=b.ProdNo");
            // Inner joins drop products missing from PROD_INFO or whose category has no path in d.
            sb.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine(" (");
            // Builds a display path for categories up to level 3, e.g. level 3 'C' under 'B' under
            // 'A' gives 'A>B>C'; if any ancestor is deleted the category gets no path.
            sb.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sb.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            sb.AppendLine("	union all");
            sb.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sb.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            sb.AppendLine("	union all");
            sb.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sb.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sb.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            sb.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode");


            #endregion


            #region 创建数据表

            // If dt is null, _list stays empty and DataSourceFirst keeps its previous value.
            var dt = GetData(sb.ToString());


            _list = new List<WarehouseDetailReportInfo>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    _list.Add(new WarehouseDetailReportInfo()
                    {
                        CategoryName = row["CategoryName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        EnterAvgragePrice = ConvertToNullable<decimal?>(row["EnterAvgragePrice"]),
                        EnterQuantity = ConvertToNullable<double?>(row["EnterQuantity"]),
                        EnterAmount = ConvertToNullable<decimal?>(row["EnterAmount"]),
                        EnterCount = ConvertToNullable<int?>(row["EnterCount"]),
                        OutCount = ConvertToNullable<int?>(row["OutCount"]),
                        OutQuantity = ConvertToNullable<double?>(row["OutQuantity"]),
                        NowQuantity = row["NowQuantity"].SafelyConvertTo<decimal>()
                    });
                }

                // OrderBy is deferred, so the sort runs each time DataSourceFirst is enumerated,
                // over this run's _list.
                DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
            #endregion
        }

        public override void HideWindow()
        {
            // The flag is true when InitTableData has not run or returned no rows.
            HideReportViewByThreeState(_list == null || !(_list.Count() > 0));
        }
    }
}
