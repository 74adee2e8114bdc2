/*
 * Builds the supplier returned-detail report. When the view is activated with a passed supplier,
 * the filter is set to that supplier from January 1 to today, and the report runs. Otherwise the
 * report runs at initialization with the default conditions. InitTableData composes a query that
 * sums non-deleted product lines of returned bills per product and supplier in the date range,
 * joins product data and a flattened category path, and fills the shared _list. BuildChart,
 * InitParseText and HideWindow all read _list, so they depend on InitTableData having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Report.ViewModels;
using Autofac;
using Quabevo.View.Report.ViewModels;
using System.Data;
using Quabevo.Data.Service.Interface;

namespace Quabevo.View.Report.SupplierReturnedDetail
{
    /// <summary>
    /// 供应商退货明细表ViewModel
    /// </summary>
    public class SupplierReturnedDetailActiveReportViewModel : SupplyActiveReportViewModel,
        ISupplierReturnedDetailActiveReportViewModel
    {
        public SupplierReturnedDetailActiveReportViewModel(object objects)
        {
            // The service is assigned only when the argument implements IReportRecordService; any
            // other argument leaves ReportRecordService unchanged.
            if(objects is IReportRecordService) this.ReportRecordService = objects as IReportRecordService;
            this.ReportName = "SupplierReturnedDetail";
            DisplayName = "供应商退货明细表";
        }

        /// <summary>
        /// 报表流
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus
                // ".ActiveReportSupplierReturnedDetail.rdlx". GetManifestResourceStream returns
                // null when no such embedded resource exists.
                return
                   this.GetType()
                       .Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierReturnedDetail.rdlx", this.GetType().Assembly.GetName().Name));
            }
        }


        /// <summary>
        /// 列表数据源
        /// </summary>
        private IList<ReportDetailInfo> _list;

        /// <summary>
        /// 隐藏的时候
        /// </summary>
        public override void HideWindow()
        {
            // Passes true both before InitTableData has ever run (_list is null) and when the last
            // query returned no rows.
            base.HideReportViewByThreeState(_list == null || !_list.ToList().Any());
        }


        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierReturnedDetailActiveReportViewModel>().As<ISupplierReturnedDetailActiveReportViewModel>().SingleInstance();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            // Starts with an empty list so that bindings have a source before any query completes.
            this.DataSourceFirst = new List<ReportDetailInfo>();
            this.NotifyOfPropertyChange(() => this.DataSourceFirst);
            // When a supplier was passed in, the first query waits for OnActivate, which applies
            // that supplier as the filter before reporting.
            if (this.PassConditionInfo == null)
            {
                this.Report(true);
            }
        }

        /// <summary>
        /// 激活时执行
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();   
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitSearchCondition()
        {
            
             if (this.PassConditionInfo != null)
            {

                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(this.PassConditionInfo as SupplierInfo);

                var now = DateTime.Now;
                this.StartDate = new DateTime(now.Year, 1, 1);
                this.EndDate = now.Date;
                NotifyOfPropertyChange(() => this.StartDate);
                NotifyOfPropertyChange(() => this.EndDate);

                // Clears the passed condition before reporting, so later activations keep whatever
                // filter the user has chosen since.
                PassConditionInfo = null;
                this.Report(true);
            }
        }

        /// <summary>
        ///  初始化报表数据
        /// </summary>
        public override void InitTableData()
        {
            var sessb=new System.Text.StringBuilder();
            // An empty result adds no supplier filter, so all suppliers' returns are included. A
            // non-empty result is inserted as-is into the IN clause below.
            string supplierIds = GetSuppplierCondition();
            sessb.AppendLine("--供应商退货明细表");
            sessb.AppendLine("select a.SupplierName,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.BillCount,cast(a.Quantity as float) Quantity,cast(a.Amount as float) Amount from ");
            sessb.AppendLine("(");
            sessb.AppendLine("\t\tselect a.[ProdNo],b.SupplierName,count(DISTINCT b.BillNo) BillCount,");
            // Guards against division by zero, and the +0.0 forces floating-point division of the
            // sums.
            sessb.AppendLine("\t\tcase when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end AvgragePrice,");
            sessb.AppendLine("\t\tsum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount");
            sessb.AppendLine("\t\tfrom (select * from BILL_PROD_INFO where isdeleted=0) a");
            // Makes EndDate inclusive: rows must fall before the start of the day after EndDate,
            // so the whole end day counts.
            sessb.AppendLine(
                string.Format(
                    "\t\tinner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0",
                    this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            if (supplierIds.IsNotNullOrEmpty())
            {
                sessb.AppendLine(string.Format("and b.SupplierName in ({0})", supplierIds));
            }
            // Produces one row per product and supplier. BillCount counts distinct bills, so
            // several lines on one bill count once.
            sessb.AppendLine("\t\tgroup by a.[ProdNo],b.SupplierName");
            sessb.AppendLine(") a");
            // These inner joins drop products that are missing from PROD_INFO or whose category
            // path cannot be resolved.
            sessb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sessb.AppendLine("inner join ");
            sessb.AppendLine("(");
            // Flattens up to three category levels into paths such as "A", "A>B" or "A>B>C". A
            // category appears only if its non-deleted ancestors exist at the expected levels.
            sessb.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            sessb.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            sessb.AppendLine("\tunion all");
            sessb.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sessb.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sessb.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            sessb.AppendLine("\tunion all");
            sessb.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            sessb.AppendLine("\tinner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sessb.AppendLine("\tinner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sessb.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0"); 
            sessb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode"); 
            sessb.AppendLine(""); 
            var sdt = GetData(sessb.ToString());
            // _list is rebuilt on every call. If GetData returns null, _list stays empty and
            // DataSourceFirst keeps its previous value.
            _list = new List<ReportDetailInfo>();
            if (sdt!=null)
            {
                foreach (DataRow row in sdt.Rows)
                {
                    _list.Add(new ReportDetailInfo()
                    {
                        SupplierName = row["SupplierName"].ToString(),
                        ProdNo = row["ProdNo"].ToString(),
                        ProdCustomNo = row["ProdCustomNo"].ToString(),
                        ProdName = row["ProdName"].ToString(),
                        DescItem = row["DescItem"].ToString(),
                        Unit = row["Unit"].ToString(),
                        BillCount = row["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(Math.Round(row["Quantity"].SafelyConvertTo<double>(), 3, MidpointRounding.AwayFromZero)),
                        Amount =Math.Round( row["Amount"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero)
                    });
                }
                // Orders the rows by supplier name for display.
                base.DataSourceFirst = _list.OrderBy(x => x.SupplierName);
            }
        }


        /// <summary>
        /// 绘制图表
        /// </summary>
        public override void BuildChart()
        {
            // Totals the amount per supplier and sorts suppliers from largest to smallest.
            var chartSource = _list.GroupBy(c => c.SupplierName)
                .Select(s => new KeyValuePair<string, decimal>(s.Key, s.Sum(p => p.Amount))).OrderByDescending(x => x.Value).ToList();

            // With more than 10 suppliers, the top 10 are kept and the rest are merged into a
            // single "其他" slice. For example, with 12 suppliers, 10 remain, and the 11th slice
            // holds the sum of the last two.
            if (chartSource.Count > 10)
            {
                decimal total = chartSource.Sum(x => x.Value);
                decimal top10 = chartSource.Take(10).Sum(x => x.Value);
                chartSource.RemoveRange(10, chartSource.Count - 10);
                chartSource.Add(new KeyValuePair<string, decimal>("其他", total - top10));
            }

            this.NotifyOfPropertyChange(() => chartSource);
            // Each slice stores its share of the total rather than the amount; for example, 300
            // out of 1200 gives 0.25. A zero total gives 0 for every slice.
            var totalAmount = chartSource.Sum(x => x.Value);
            base.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var vsi in chartSource)
            {
                this.ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                {
                    Amount =totalAmount == 0? 0: vsi.Value / totalAmount,
                    ProdName = string.Empty,
                    SupplierName = vsi.Key
                });
            }
        }

        /// <summary>
        /// 组织图表文字
        /// </summary>
        public override void InitParseText()
        {
            string sourceText = "\r\n    数据来源：退货单";
            // Assumes InitTableData has already filled _list.
            if (_list.Count > 0)
            {
                var amounts = _list.GroupBy(c => c.SupplierName).Select(g => new
                {
                    g.Key,
                    Amount = g.Sum(x => x.Amount)
                });
                var maxAmount = amounts.Max(x => x.Amount);
                // When several suppliers tie for the highest amount, all of them are named. The
                // same set is passed to GetMoreAdd to fill placeholder {9}.
                var supplierText = amounts.Where(x => x.Amount == maxAmount).Select(x => x.Key);
                var supplierTextStr = base.MargeStrBySign(supplierText);

                ChartText =
                    string.Format(
                        "    自{0}-{1}，您选择了{2}家供应商，累计退货次数{3}次，累计退货金额{4}元。其中{5}退货金额最高，{9}达到{6}元，{9}占比{7}%。{8}",
                        StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                        SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count,
                        _list.Sum(x => x.BillCount),
                        _list.Sum(x => x.Amount), supplierTextStr,
                        Math.Round(maxAmount, 2, MidpointRounding.AwayFromZero),
                        Math.Round((maxAmount == 0 ? 0 : maxAmount * 100 / amounts.Sum(x => x.Amount)), 2,
                                  MidpointRounding.AwayFromZero),
                         sourceText, GetMoreAdd(supplierText));
            }
            else
            {
                // Text for the case where no returned rows matched the date range and suppliers.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个供应商均无退货记录。{3}",
                    StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"),
                     SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count,sourceText);
            }
            NotifyOfPropertyChange(() => ChartText);
        }

    }
}
