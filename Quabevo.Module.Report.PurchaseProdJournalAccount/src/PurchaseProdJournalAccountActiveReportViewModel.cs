/*
 * View model for a purchase report that lists every receipt and return line for goods.
 * InitTableData builds one SQL query that reads both kinds of bill for the StartDate–EndDate
 * range, runs it through GetData, and maps each row into _list. It then publishes a sorted copy as
 * DataSourceFirst. HideWindow later checks _list to decide how the report view is shown.
 * OnActivate loads the search conditions first. Setting SelectedProduct turns the ChartSourceAll
 * entries for that product into per-supplier share rows in ArChartSource.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using System.Reflection;
using Quabevo.Core.Infrastructure.Extensions;
using Autofac;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.PurchaseProdJournalAccount
{
    /// <summary>
    /// 物品采购进货流水账
    /// </summary>
    public class PurchaseProdJournalAccountActiveReportViewModel : PurchaseActiveReportViewModel, IPurchaseProdJournalAccountActiveReportViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="objects"></param>
        public PurchaseProdJournalAccountActiveReportViewModel(object objects)
        {
            // Any other argument type leaves _repository as it was.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "PurchaseProdJournalAccount";
            DisplayName = "物品收退货流水明细表";
        }


        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<PurchaseProdJournalAccountActiveReportViewModel>()
                    .As<IPurchaseProdJournalAccountActiveReportViewModel>().SingleInstance();
        }

        #region 报表表格显示


        #region 图例数据源


        /// <summary>
        /// 柱状图表的数目集合
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        /// <summary>
        /// 统计图解析过后数据
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        #endregion



        #region 所属物品名称

        /// <summary>
        /// Null until InitTableData first runs. Each later load replaces it with a new list.
        /// </summary>
        private IList<ReportFlowDetailInfo> _list;
        /// <summary>
        /// 所属物品名称
        /// </summary>
        public override string SelectedProduct
        {
            get
            {
                return base.SelectedProduct;
            }
            set
            {
                //先统计所有的数据条数看是否大于10个，需要进行其他处理
                var listTemp = ChartSourceAll.Where(p => p.First.Equals(value)).Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();
                // The total is taken before trimming, so the shares below are fractions of the
                // full amount. ChartSourceAll must be set first, or the Where call throws.
                var totalSum = listTemp.Sum(x => x.Value);
                // The first ten entries keep their ChartSourceAll order, and the rest are merged
                // into one "其他" entry. Example: 13 entries totalling 100, where the first ten sum
                // to 80, give 11 entries, the last worth 20.
                if (listTemp.Count > 10)
                {
                    var sum = listTemp.Take(10).Sum(x => x.Value);
                    listTemp.RemoveRange(10, listTemp.Count - 10);
                    listTemp.Add(new KeyValuePair<string, decimal>("其他", totalSum - sum));
                }
                // A new list on every set, so the chart never keeps slices from the previously
                // selected product.
                base.ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var de in listTemp)
                {
                    // Amount is a fraction of the total, for example 20 / 100 = 0.2. A zero total
                    // yields 0 instead of a decimal division by zero, which would throw.
                    base.ArChartSource.Add(new ActiiveRePortsChartDataInfo
                    {
                        Amount = totalSum == 0 ? 0 : de.Value / totalSum,
                        ProdName = value,
                        SupplierName = de.Key
                    });
                }

                // The base setter runs only after ArChartSource has been rebuilt.
                base.SelectedProduct = value;
            }
        }

        #endregion


        #region 报表数据

        /// <summary>
        /// 报表数据
        /// </summary>
        public override Stream ReportStream
        {
            get
            {
                // Opens the embedded .rdlx layout, named from the assembly name. Each get returns
                // a new stream, or null when no such resource exists.
                return GetType().Assembly.GetManifestResourceStream(GetType().Assembly.GetName().Name + @".ActiveReportPurchaseProdJournalAccount.rdlx");
            }
        }


        #endregion

        #endregion

        #region 数据初始化


        #region InitSearchCondition
        /// <summary>
        /// 加载查询条件
        /// </summary>
        protected override void OnActivate()
        {
            // Base activation runs before the search conditions are loaded.
            base.OnActivate();
            InitSearchCondition();
        }

        #endregion


        #region HidReportControl


        /// <summary>
        /// 隐藏窗体
        /// </summary>
        public override void HideWindow()
        {
            // Passes true when nothing has been loaded or the list is empty, and null otherwise.
            base.HideReportViewByThreeState(_list == null || !_list.Any() ? true : (bool?)null);
        }
        #endregion

        #region initTableData
        /// <summary>
        /// 收货收退货数据源
        /// </summary>
        public override void InitTableData()
        {
            var strSql = new StringBuilder();
            // The result is inserted as-is into an IN (...) list. An empty string means no product
            // filter is added.
            string strWere = GetProdCondition();
            strSql.AppendLine("--物品收退货流水明细表");
            strSql.AppendLine("select c.[CategoryName] ,a.SupplierName,a.BillDate,a.BillNo,a.BusinessType,a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.UnitPrice,cast(a.Quantity as float) Quantity,");
            strSql.AppendLine("cast(ifnull(a.DeductAmount,0) as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks");
            strSql.AppendLine("from ");
            strSql.AppendLine("(");
            // Receipt quantities come from ActualReceivedQuantity in the per-receipt table, not
            // from BILL_PROD_INFO.
            strSql.AppendLine("	select a.[ProdNo],a.[UnitPrice],c.[ActualReceivedQuantity] Quantity,");
            strSql.AppendLine("	a.[DeductAmount],a.[Amount],a.[Remarks],date(b.[RECEIVERDATE]) BillDate,b.[BillNo],'收货' BusinessType,b.[SupplierName],b.addedTime AddedTime");
            strSql.AppendLine("	from BILL_PROD_INFO a");
            // The start date is inclusive and the end bound is EndDate plus one day, exclusive.
            // This way the whole last day counts even when RECEIVERDATE carries a time.
            strSql.AppendLine(string.Format("	inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0		", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("	inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            if (strWere != string.Empty)
            {
                strSql.AppendLine(string.Format("where a.ProdNo in ({0})", strWere));
            }
            strSql.AppendLine("	union all ");
            // Returns negate Quantity and Amount, so summing rows nets returns against receipts.
            // DeductAmount keeps its sign.
            strSql.AppendLine("	select a.[ProdNo],a.[UnitPrice],-a.[Quantity],");
            strSql.AppendLine("	a.[DeductAmount],-a.[Amount],a.[Remarks],date(b.[RETURNEDDATE]) BillDate,b.[BillNo],'退货' BusinessType,b.[SupplierName],b.addedTime AddedTime");
            strSql.AppendLine("	from BILL_PROD_INFO a");
            strSql.AppendLine(string.Format("	inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (strWere != string.Empty)
            {
                strSql.AppendLine(string.Format("where a.ProdNo in ({0})", strWere));
            }
            strSql.AppendLine(") a");
            // Inner joins drop lines whose product is absent from PROD_INFO or whose category path
            // cannot be resolved.
            strSql.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            strSql.AppendLine("inner join ");
            strSql.AppendLine("(");
            // Builds full category paths: a level-1 name alone, "parent>child" for level 2, and
            // "grandparent>parent>child" for level 3. Categories with a deleted ancestor or a
            // deeper level get no path.
            strSql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
            strSql.AppendLine("	union all");
            strSql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
            strSql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
            strSql.AppendLine("	union all");
            strSql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
            strSql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
            strSql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
            strSql.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");


            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            var dt = GetData(strSql.ToString());
            _list = new List<ReportFlowDetailInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    _list.Add(new ReportFlowDetailInfo
                     {
                         CategoryName = dr["CategoryName"].ToString(),
                         SupplierName = dr["SupplierName"].ToString(),
                         BillDate = Convert.ToDateTime(dr["BillDate"].ToString()).ToString("yyyy-MM-dd"),
                         BillNo = dr["BillNo"].ToString(),
                         BusinessType = dr["BusinessType"].ToString(),
                         ProdNo = dr["ProdNo"].ToString(),
                         ProdCustomNo = dr["ProdCustomNo"].ToString(),
                         ProdName = dr["ProdName"].ToString(),
                         DescItem = dr["DescItem"].ToString(),
                         Unit = dr["Unit"].ToString(),
                         UnitPrice = ConvertToNullable<decimal?>(dr["UnitPrice"]),
                         Quantity = ConvertToNullable<double?>(dr["Quantity"]),
                         DeductAmount = ConvertToNullable<decimal?>(dr["DeductAmount"]),
                         Amount = Math.Round(dr["Amount"].SafelyConvertTo<decimal>(), 2),
                         Remarks = dr["Remarks"].ToString()
                     });
                }
                // Rows are grouped by category, then product number, name, description and unit,
                // and ordered by date within each group.
                DataSourceFirst = _list.ToList().OrderBy(p => p.CategoryName).ThenBy(p => p.ProdNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit).ThenBy(p => p.BillDate);
            }
        }

        #endregion

        #endregion


    }
}
