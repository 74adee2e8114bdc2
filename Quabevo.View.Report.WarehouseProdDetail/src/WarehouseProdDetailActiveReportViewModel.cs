/*
 * Builds a warehouse in/out summary report per product. It sums inbound bills by product and
 * supplier, and outbound bills by product alone, over the selected date range. The rows are mapped
 * into WarehouseDetailReportInfo items, kept in _list and handed to the inherited report data
 * source. BuildChart and InitParseText both read _list, so they rely on InitTableData having run
 * first. A product passed in through SetDefaultCondition makes the next activation narrow the
 * query to that product and the current year, and run it once.
 */
namespace Quabevo.View.Report.WarehouseProdDetail
{
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autofac;
using Caliburn.Micro;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Report;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;

/// <summary>
/// 功能描述：物品出入库汇总表（按供应商）
/// </summary>
public class WarehouseProdDetailActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseDetailReportActiveViewModel
{
    public object PassConditionInfo = null;    //用于传递约束条件

    /// <summary>
    /// 数据集合
    /// </summary>
    IList<WarehouseDetailReportInfo> _list;

    #region 构造

    /// <summary>
    /// Only an argument that implements IReportRecordService is kept. Any other object is ignored,
    /// and ReportRecordService keeps whatever the base class set.
    /// </summary>
    public WarehouseProdDetailActiveReportViewModel(object objects)
    {
        if (objects is IReportRecordService)
        {
            this.ReportRecordService = objects as IReportRecordService;
        }

        this.ReportName = "WarehouseProdDetail";
        this.DisplayName = "物品出入库汇总表（按供应商）";

    }

    /// <summary>
    /// 公共部分数据
    /// </summary>
    public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

    /// <summary>
    /// 占比分析解析集合
    /// </summary>
    private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }
    #endregion

    #region 重写
    public override System.IO.Stream ReportStream
    {
        get
        {
            // The layout is an embedded .rdlx resource named after the assembly's simple name.
            // GetManifestResourceStream returns null if that name does not match a resource.
            return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseProdDetail.rdlx", this.GetType().Assembly.GetName().Name));
        }
    }

    /// <summary>
    /// 设置约束条件
    /// </summary>
    /// <param name="info"></param>
    public void SetDefaultCondition(WarehouseInfo info)
    {
        // Looks up the full product record for the warehouse entry's product number. If none is
        // found, any previously passed condition is left as it was.
        var pinfo = Quabevo.Core.Container.ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(info.FK_PROD_NO);
        if (pinfo != null)
        {
            this.PassConditionInfo = pinfo;
        }
    }

    private void RegisterType()
    {
        ContainerBuilder builder = new ContainerBuilder();
        builder.RegisterType<WarehouseProdDetailActiveReportViewModel>().As<IWarehouseDetailReportActiveViewModel>().SingleInstance();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInitialize()
    {
        base.OnInitialize();

        // Starts with an empty list so the bound view has a source before the first query.
        base.DataSourceFirst = new List<WarehouseDetailReportInfo>();
        this.NotifyOfPropertyChange(() => this.DataSourceFirst);
        // When a product was passed in, the query is skipped here and left to InitSearchCondition
        // on activation, so it does not run twice. Caliburn calls OnInitialize before the first
        // OnActivate.
        if (this.PassConditionInfo == null)
            this.Report(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnActivate()
    {
        base.OnActivate();
        // Runs on every activation, but it only does anything while a passed product is pending.
        this.InitSearchCondition();
    }

    /// <summary>
    /// 初始化表数据
    /// </summary>
    public override void InitTableData()
    {
        var sql = new System.Text.StringBuilder();
        // An empty condition means no product filter, so every product with bills in the range is
        // reported.
        string prodcondition = base.GetProdCondition();
        sql.AppendLine("--物品出入库明细表");
        sql.AppendLine("select a.ProdNo,c.ProdCustomNo,d.CategoryName,c.ProdName,c.DescItem,c.Unit,a.SupplierName,a.BillCount,a.Quantity,a.Amount,a.AvgragePrice,");
        sql.AppendLine("case  a.billtype when 1 then '入库' when 2 then '出库' end billtype,a.EnterAmount,a.EnterCount,a.EnterQuantity,a.OutAmount,a.OutCount,a.OutQuantity");
        sql.AppendLine("from ");
        sql.AppendLine("(\t");
        // The inner union already yields one row per product, supplier and bill type, because the
        // constant billtype keeps the two branches apart. Each outer group therefore holds a
        // single row, and its totals pass through unchanged.
        sql.AppendLine("\tselect a.[ProdNo],a.[SupplierName],a.billtype,total(AvgragePrice) AvgragePrice,total(Quantity) Quantity,");
        sql.AppendLine("\ttotal(Amount) Amount,total(BillCount) BillCount,total(EnterAmount) EnterAmount,total(EnterCount) EnterCount,total(EnterQuantity) EnterQuantity,");
        sql.AppendLine("\ttotal(OutAmount) OutAmount,total(OutCount) OutCount,total(OutQuantity) OutQuantity");
        sql.AppendLine("\tfrom ");
        sql.AppendLine("\t(");
        sql.AppendLine("\t\tselect a.[ProdNo],b.[SupplierName],");
        // total() is SQLite's sum that returns a float and gives 0.0 when there are no values. The
        // CASE avoids dividing by zero: an amount of 50 over a quantity of 4 gives 12.5, while a
        // quantity of 0 gives 0.
        sql.AppendLine("\t\tcase when total(a.[Quantity])= 0 then 0 else total(a.[Amount])/total(a.[Quantity]) end AvgragePrice,");
        sql.AppendLine("\t\ttotal(a.[Quantity]) Quantity ,");
        sql.AppendLine("\t\ttotal(a.[Amount]) Amount,count(distinct b.[BillNo]) BillCount,1 billtype,");
        sql.AppendLine("\t\ttotal(a.[Amount]) EnterAmount,count(distinct b.[BillNo]) EnterCount,total(a.[Quantity]) EnterQuantity,0 OutAmount,0 OutCount,0 OutQuantity");
        sql.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
        // Comparing against the day after EndDate includes all of EndDate's entries, whatever
        // their time of day.
        sql.AppendLine(string.Format("\t\tinner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0\t\t", base.StartDate.ToString("yyyy-MM-dd"), base.EndDate.ToString("yyyy-MM-dd")));
        if (prodcondition.IsNotNullOrEmpty())
        {
            // The product filter sits after the join and before the GROUP BY, so it limits which
            // bill lines are summed.
            sql.AppendLine(string.Format("where a.ProdNo in ({0})", prodcondition));
        }
        sql.AppendLine("\t\tgroup by a.[ProdNo],b.[SupplierName]");
        sql.AppendLine("\t\tunion all ");
        // Outbound bills carry no supplier here, so they are grouped by product only and labelled
        // with an empty supplier name.
        sql.AppendLine("\t\tselect a.[ProdNo],'' SupplierName,");
        sql.AppendLine("\t\tcase when total(a.[Quantity])= 0 then 0 else total(a.[Amount])/total(a.[Quantity]) end AvgragePrice,");
        sql.AppendLine("\t\ttotal(a.[Quantity]) Quantity ,");
        sql.AppendLine("\t\ttotal(a.[Amount]) Amount,count(distinct b.[BillNo]) BillCount,2 billtype,");
        sql.AppendLine("\t\t0 EnterAmount,0 EnterCount,0 EnterQuantity,total(a.[Amount]) OutAmount,count(distinct b.[BillNo]) OutCount,total(a.[Quantity]) OutQuantity");
        sql.AppendLine("\t\tfrom  (select * from BILL_PROD_INFO where isdeleted=0) a");
        sql.AppendLine(string.Format("\t\tinner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.OUTDATE>=date('{0}') and b.OUTDATE<date('{1}','+1 day') and b.isDeleted=0", base.StartDate.ToString("yyyy-MM-dd"), base.EndDate.ToString("yyyy-MM-dd")));
        if (prodcondition.IsNotNullOrEmpty())
        {
            sql.AppendLine(string.Format("where a.ProdNo in ({0})", prodcondition));
        }

        sql.AppendLine("\t\tgroup by a.[ProdNo]");

        sql.AppendLine("\t)a\t");
        sql.AppendLine("\tgroup by a.[ProdNo],a.[SupplierName],a.billtype");
        sql.AppendLine(") a");
        // These are inner joins, so a product with no PROD_INFO row, or whose category is missing,
        // deleted or deeper than level 3, drops out of the report.
        sql.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
        sql.AppendLine("inner join ");
        sql.AppendLine("(");
        // Builds a display path for each category level, such as a level-3 category shown as
        // "grandparent>parent>name". Each parent must also be undeleted and at the expected level.
        sql.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
        sql.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
        sql.AppendLine("\tunion all");
        sql.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
        sql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
        sql.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
        sql.AppendLine("\tunion all");
        sql.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
        sql.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
        sql.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
        sql.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
        sql.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode");
        sql.AppendLine("");
        // If GetData returns null, _list stays empty and DataSourceFirst keeps its previous value.
        DataTable table = base.GetData(sql.ToString());
        _list = new List<WarehouseDetailReportInfo>();
        if (table != null)
        {
            foreach (DataRow row in table.Rows)
            {
                // Money and price fields are rounded to 2 decimals and Quantity to 3, with
                // midpoint values rounded away from zero, so 2.345 becomes 2.35.
                _list.Add(new WarehouseDetailReportInfo()
                {
                    CategoryName = row["CategoryName"].ToString(),
                    ProdNo = row["ProdNo"].ToString(),
                    ProdCustomNo = row["ProdCustomNo"].ToString(),
                    ProdName = row["ProdName"].ToString(),
                    DescItem = row["DescItem"].ToString(),
                    Unit = row["Unit"].ToString(),
                    BillType = row["BillType"].ToString(),
                    SupplierName = row["SupplierName"].ToString(),
                    AvgragePrice = Math.Round(row["AvgragePrice"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                    Quantity = ConvertToNullable<double?>((row["Quantity"] == null ? 0 : Math.Round(row["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero))),
                    Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                    BillCount = row["BillCount"].SafelyConvertTo<int>(),
                    EnterQuantity = ConvertToNullable<double?>((row["EnterQuantity"] == null ? 0 : Math.Round(row["EnterQuantity"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero))),
                    EnterAmount = ConvertToNullable<decimal?>((row["EnterAmount"] == null ? 0.0m : Math.Round(row["EnterAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero))),
                    EnterCount = ConvertToNullable<int?>(row["EnterCount"]),
                    OutCount = ConvertToNullable<int?>(row["OutCount"]),
                    OutQuantity = ConvertToNullable<double?>((row["OutQuantity"] == null ? 0 : Math.Round(row["OutQuantity"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero))),
                    OutAmount = ConvertToNullable<decimal?>((row["OutAmount"] == null ? 0.0m : Math.Round(row["OutAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero))),
                });
            }
            // Sorting by category path, then custom number, name, spec and unit groups a product's
            // inbound and outbound rows together.
            base.DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
        }
    }

    /// <summary>
    /// 初始化查询条件
    /// </summary>
    private void InitSearchCondition()
    {
        if (this.PassConditionInfo != null)
        {
            //清空上次查询条件
            base.SelectedProds.Clear();
            // Replaces any earlier product selection with only the product that was passed in.
            base.SelectedProds.Add(this.PassConditionInfo as ProdInfo);
            var time = System.DateTime.Now;
            // The range runs from 1 January of the current year to today.
            base.StartDate = new DateTime(time.Year, 1, 1);
            base.EndDate = time.Date;
            this.NotifyOfPropertyChange(() => this.StartDate);
            this.NotifyOfPropertyChange(() => this.EndDate);
            // Cleared before the query, so later activations keep the user's own conditions.
            this.PassConditionInfo = null;
            this.Report(true); //查询
        }
    }

    public override void HideWindow()
    {
        // Passes true when there is no data, either because no query has run or because it
        // returned no rows.
        base.HideReportViewByThreeState(this._list == null || !this._list.ToList().Any());
    }

    public override void BuildChart()
    {
        IList<WarehouseDetailReportInfo> dataSource = ProdNameHandler(this._list);//处理物品规格型号
        
     
        // Only inbound rows with bills and a positive amount count toward the chart. They are
        // merged by the processed product name, so one name summed across several suppliers makes
        // a single slice, largest first.
        var source = dataSource.Where(c => c.BillCount > 0 && c.Amount > 0 && c.BillType.Contains("入库")).GroupBy(c => c.ProdName).Select(g => new KeyValuePair<string, decimal>(g.Key, g.Sum(x => x.Amount))).OrderByDescending(x => x.Value).ToList();
        //大于10条的显示其他
        if (source.Count > 10)
        {
            // With 12 entries totalling 1000, where the top 10 sum to 900, the last two are
            // replaced by one "其他" entry of 100.
            decimal sum = source.Sum(x => x.Value);
            decimal elevenToSum = source.Take(10).Sum(x => x.Value);
            source.RemoveRange(10, source.Count - 10);
            source.Add(new KeyValuePair<string, decimal>("其他", sum - elevenToSum));
        }

        this.NotifyOfPropertyChange(() => this.ArChartSource);
        decimal amountSum = source.Sum(x => x.Value);

        // Each share is a fraction of the total: 250 out of 1000 gives 0.25. A zero total gives 0
        // for every share, which avoids dividing by zero.
        base.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
        foreach (var item in source)
        {
            base.ArChartSource.Add(new ActiiveRePortsChartDataInfo()
            {
                Amount = amountSum == 0 ? 0 : item.Value / amountSum,
                ProdName = item.Key,
                SupplierName = string.Empty
            });
        }
    }

    /// <summary>
    /// 解析文本，用于生成图表文件名称
    /// </summary>
    public override void InitParseText()
    {
        // With no explicit selection, the count falls back to every product that GetProdInfos
        // returns.
        var prodCount = base.SelectedProds.Count > 0 ? base.SelectedProds.Count : GetProdInfos().Count;
        var ofSource = "\r\n    数据来源：入库单、出库单";
        string total = string.Format("    自{0}-{1}，您选择的{2}个物品",base.StartDate.ToString("yyyy年MM月dd日"), base.EndDate.ToString("yyyy年MM月dd日"), prodCount);
        int enterCount = 0, outCount = 0;
        decimal enterAmout = 0, outAmount = 0;
        // Any row whose type text lacks "入库" is counted as outbound. Counts are added per row, so
        // a bill holding two products is counted once under each product.
        foreach (var item in this._list)
        {
            if (item.BillType.Contains("入库"))
            {
                enterCount += item.BillCount;
                enterAmout += item.Amount;
            }
            else
            {
                outCount += item.BillCount;
                outAmount += item.Amount;
            }
        }

        // Each side gets its own "none" wording when it has no bills. If both are zero, a single
        // combined sentence is used instead.
        string outText = outCount > 0 ? string.Format("累计出库{0}次，累计出库金额{1}元。", outCount, outAmount) : "暂无出库信息。";
        string enterText = enterCount > 0 ? string.Format("累计入库{0}次，累计入库金额{1}元；", enterCount, enterAmout) : "暂无入库信息；";
      

        if (outCount != 0 || enterCount != 0)
        {
            base.ChartText = string.Format("{0}，{1}{2}{3}", total, enterText, outText, ofSource);
        }
        else
        {
            base.ChartText = string.Format("{0}，{1}{2}", total, "均无出库/入库记录。", ofSource);
        }
        this.NotifyOfPropertyChange(() => this.ChartText);

    }

    #endregion
}
}
