/*
 * Builds a purchase-order flow detail report. It queries order lines for the chosen date range and
 * products, maps each row into a ReportFlowDetailInfo, and exposes them sorted as the report's
 * first data source. InitTableData must run before InitParseText, because it fills the per-product
 * totals that the summary text reads. HideWindow also decides from the list InitTableData fills.
 * Setting SelectedProduct rebuilds the chart series for one product from ChartSourceAll.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.ViewModels;
using Autofac;

namespace Quabevo.Module.Report.ProductOrderJournalAccount
{
    /// <summary>
    /// 采购订购流水明明细表
    /// </summary>
    public class ProductOrderJournalAccountActiveReportViewModel : PurchaseActiveReportViewModel,
                                                                   IProductOrderJournalAccountActiveReportViewModel
    {
        private bool _initState = true;
        /// <summary>
        /// Rows from the last InitTableData call; null until that runs, which HideWindow treats the
        /// same as an empty result.
        /// </summary>
        private IList<ReportFlowDetailInfo> _list;

        public ProductOrderJournalAccountActiveReportViewModel(object objects)
        {
            // The repository is assigned only when the argument implements IReportRepository; any
            // other object leaves _repository as it was.
            if (objects is IReportRepository) _repository = objects as IReportRepository;
            ReportName = "ProductOrderJournalAccount";
            DisplayName = "物品订购流水明细表";
        }

        public override Stream ReportStream
        {
            get
            {
                // Layout is an embedded resource named after the assembly, e.g.
                // "<AssemblyName>.ActiveReportProductOrderJournalAccount.rdlx";
                // GetManifestResourceStream returns null if no such resource exists, and the
                // caller owns the returned stream.
                return
                    GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportProductOrderJournalAccount.rdlx",
                                                                               GetType().Assembly.GetName().Name));
            }
        }

        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }
        /// <summary>
        /// Total order amount per product name, built by InitTableData and read by InitParseText.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override string SelectedProduct
        {
            get { return base.SelectedProduct; }
            set
            {
                // When ChartSourceAll is null the existing ArChartSource is kept, and only the
                // base value changes.
                if (ChartSourceAll != null)
                {
                    // Each tuple is read as (product, date label, amount); only entries whose
                    // First equals the new product are kept, ordered by the date label as a
                    // string.
                    var tempChartSourceAll = ChartSourceAll.Where(p => p.First.Equals(value)).ToList();
                    var view =
                        tempChartSourceAll.Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).OrderBy(
                            x => x.Key).ToList();
                    ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                    foreach (var v in view)
                    {
                        ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                        {
                            Date = v.Key,
                            Amount = v.Value,
                            ProdName = value
                        });
                    }
                }
                base.SelectedProduct = value;
            }
        }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<ProductOrderJournalAccountActiveReportViewModel>().As
                <IProductOrderJournalAccountActiveReportViewModel>().SingleInstance();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The base activation runs first, then the search conditions are initialised.
            InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when no rows were loaded, including before any query has run.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        public override void InitTableData()
        {
            var sb = new System.Text.StringBuilder();
            var condition = GetProdCondition(); //获取物品查询条件          
            sb.AppendLine("--物品订购流水明细表");
            sb.AppendLine("");
            sb.AppendLine(
                "select d.CategoryName,b.SupplierName,b.PurchaseOrderDate BillDate,b.BillNo,");
            // CustomBillNo joins BillNoCustomPart to BillNo without its first two characters
            // (substr is 1-based); e.g. BillNo "AB123" contributes "123".
            sb.AppendLine(
                "b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo ,c.ProdName,c.ProdCustomNo,c.DescItem,c.Unit,cast(a.UnitPrice  as float) UnitPrice,cast(a.Quantity  as float) Quantity,cast(a.DeductAmount as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks,a.ProdNo");
            sb.AppendLine("from BILL_PROD_INFO a");
            // The date window runs from StartDate inclusive to the day after EndDate exclusive, so
            // orders from anywhere in EndDate's day are included; deleted orders are excluded.
            sb.AppendLine("inner join  BILL_PURCHASE_ORDER" +
                          " b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('" +
                          StartDate.ToString("yyyy-MM-dd") + "') and b.PurchaseOrderDate<date('" +
                          EndDate.ToString("yyyy-MM-dd") +
                          "','+1 day') and b.isDeleted=0\t\t\t");
            // The product filter is added to the purchase-order join condition; an empty condition
            // means all products.
            if (condition != String.Empty)
                sb.AppendLine("and a.ProdNo in (" + condition + ")");
            sb.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
            // The derived table gives each category of levels 1 to 3 a full path name, e.g. a
            // level-3 category C under B under A becomes "A>B>C"; products in categories without a
            // live level-1/level-2 chain drop out of the inner join.
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            sb.AppendLine("\tselect a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO" +
                          " a");
            sb.AppendLine("\twhere a.[Level]=1 and a.isdeleted=0");
            sb.AppendLine("\tunion all");
            sb.AppendLine("\tselect b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO" +
                          " a");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO" +
                          " b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            sb.AppendLine("\twhere a.[Level]=2   and a.isdeleted=0");
            sb.AppendLine("\tunion all");
            sb.AppendLine("\tselect c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from " +
                          "PROD_CATEGORY_INFO a");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO" +
                          " b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            sb.AppendLine("\tinner join PROD_CATEGORY_INFO" +
                          " c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            sb.AppendLine("\twhere a.[Level]=3 and a.isdeleted=0");
            sb.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode\t\t");

            var dt = GetData(sb.ToString());
            // A fresh list is created even when the query returns null, so the chart totals below
            // become empty rather than failing.
            _list = new List<ReportFlowDetailInfo>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    _list.Add(new ReportFlowDetailInfo
                                  {
                                      CategoryName = row["CategoryName"].ToString(),
                                      SupplierName = row["SupplierName"].ToString(),
                                      BillDate = Convert.ToDateTime(row["BillDate"].ToString()).ToString("yyyy-MM-dd"),
                                      BillNo = row["BillNo"].ToString(),
                                      CustomBillNo = row["CustomBillNo"].ToString(),
                                      ProdNo = row["ProdNo"].ToString(),
                                      ProdCustomNo = row["ProdCustomNo"].ToString(),
                                      ProdName = row["ProdName"].ToString(),
                                      DescItem = row["DescItem"].ToString(),
                                      Unit = row["Unit"].ToString(),
                                      UnitPrice = ConvertToNullable<Decimal?>(row["UnitPrice"]),
                                      Quantity = ConvertToNullable<Double?>(row["Quantity"]),
                                      DeductAmount = ConvertToNullable<Decimal?>(row["DeductAmount"]),
                                      Amount = row["Amount"].SafelyConvertTo<Decimal>(),
                                      Remarks = row["Remarks"].ToString()
                                  });
                }
                DataSourceFirst =
                    _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(
                        p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p => p.BillDate);
            }
            // Lines are grouped by product name, so different products sharing a name are summed
            // together.
            ChartParseSource =
                _list.GroupBy(p => p.ProdName).Select(
                    g => new KeyValuePair<string, decimal>(g.Key, g.Sum(p => Convert.ToDecimal(p.Amount)))).ToList();
        }

        public override void InitParseText()
        {
            const string signStr = "\r\n    数据来源：订购单";
            // With no grouped products the else branch reports that none of the selected products
            // had orders.
            if (ChartParseSource.Count > 0)
            {
                var maxProdAmount = ChartParseSource.Max(x => x.Value);
                // All products tied at the maximum amount are collected, so MargeStrBySign may
                // receive several names.
                var maxAmountProd = from c in ChartParseSource where c.Value == maxProdAmount select c.Key;
                var tempSignStr = MargeStrBySign(maxAmountProd);
                var totalAmount = ChartParseSource.Sum(x => x.Value);
                // The product count is the number of selected products, or, when none are
                // selected, the count returned by GetProdInfos.
                var descProd = string.Format("    自{0}-{1}，您选择的{2}个物品，累计订购金额{3}元", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,totalAmount);
                // The share is rounded to two decimals, e.g. a top amount of 250 out of a total of
                // 1000 gives 25.
                if (totalAmount>0)
                    ChartText = string.Format("{0}。其中{1}订购金额最多，{5}达到{2}元，{5}占比{3}%。{4}", descProd, tempSignStr,
                                           maxProdAmount,
                                           (totalAmount == 0 ? 0 : Math.Round(maxProdAmount*100/totalAmount, 2)), signStr,
                                           GetMoreAdd(maxAmountProd));
                else
                {
                    // A positive row count with a zero total gives only the range description and
                    // the data-source note.
                    ChartText = string.Format("{0}。{1}",
                                              descProd,
                                              signStr);
                }
            }
            else
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个物品均无订购记录。{3}", StartDate.ToString("yyyy年MM月dd日"),
                                          EndDate.ToString("yyyy年MM月dd日"), SelectedProds.Count > 0 ? SelectedProds.Count : GetProdInfos().Count,signStr);
        }
    }
}
