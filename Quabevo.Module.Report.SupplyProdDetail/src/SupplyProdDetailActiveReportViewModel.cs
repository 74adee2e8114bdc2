/*
 * Builds the supplier product detail report. InitTableData runs one SQL query that nets receipts
 * against returns per supplier and product over the StartDate to EndDate range. It fills _list
 * with the rows, exposes them sorted through DataSourceFirst, and sums receipt and return totals.
 * Setting SelectedSupplier turns ChartSourceAll into fractional-share chart rows for one supplier.
 * HideWindow decides visibility from whether _list holds any rows.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Autofac;
using Caliburn.Micro;
using Quabevo.Module.Interface.Report.Repositories;
using System.Text;
using Quabevo.Module.Interface.Report.ViewModels;
using System;
using System.Reflection;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Domain.Modules.ReportInfo;
using System.IO;
using System.Windows;
using Quabevo.Module.Report.Events;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Commands;
using Quabevo.Core.WPF.Infrastructure;
namespace Quabevo.Module.Report.SupplyProdDetail
{
    public class SupplyProdDetailActiveReportViewModel : SupplyActiveReportViewModel, ISupplyProdDetailReportActiveViewModel
    {
        #region 建构函数
        /// <summary>
        /// Keeps the argument as the repository only when it implements IReportRepository; any
        /// other value leaves _repository unassigned.
        /// </summary>
        public SupplyProdDetailActiveReportViewModel(object objects)
        {
            if (objects is IReportRepository)
            {
                this._repository = objects as IReportRepository;
            }
            this.ReportName = ReportType.SupplyProdDetail.ToString();
            this.DisplayName = "供应商供货明细表";
        }
        #endregion
        #region 属性
        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name plus the rdlx file name, so the layout
                // must be embedded in this same assembly; GetManifestResourceStream returns null
                // when no resource matches.
                var name = string.Format("{0}.ActiveReportSupplyProdDetail.rdlx", GetType().Assembly.GetName().Name);
                return GetType().Assembly.GetManifestResourceStream(name);
            }
        }

        /// <summary>
        /// Rows of supplier (First), product (Second) and amount (Third) that the SelectedSupplier
        /// setter filters; it must be assigned before a supplier is selected.
        /// </summary>
        public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

        public override string SelectedSupplier
        {
            get
            {
                return base.SelectedSupplier;
            }
            set
            {
                // Keeps only the selected supplier's rows, in their existing list order, as
                // product name and amount pairs.
                var dataList = ChartSourceAll.Where(p => p.First.Equals(value))
                    .Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third))
                    .ToList();

                var total = dataList.Sum(x => x.Value);

                // Beyond ten products, the chart keeps the first ten in list order and folds the
                // rest into one 其他 entry: with 12 items totalling 1200 where the first ten sum to
                // 1000, that entry gets 200.
                if (dataList.Count > 10)
                {
                    var amount10 = dataList.Take(10).Sum(x => x.Value);
                    dataList.RemoveRange(10, dataList.Count - 10);
                    dataList.Add(new KeyValuePair<string, decimal>("其他", total - amount10));
                }

                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var ab in dataList)
                {
                    // Amount is each entry's fraction of the supplier total, e.g. 200 of 1200
                    // gives about 0.1667; a zero total yields 0 instead of dividing by zero.
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo() { Amount = total == 0 ? 0 : ab.Value / total, ProdName = ab.Key, SupplierName = value });
                    base.SelectedSupplier = value;
                }

            }
        }
        #endregion
        #region 重写方法
        private void RegisterType()
        {
            var containerBuilder = new ContainerBuilder();
            containerBuilder.RegisterType<SupplyProdDetailActiveReportViewModel>().As<ISupplyProdDetailReportActiveViewModel>().SingleInstance();
        }

        /// <summary>
        /// The base activation runs before the search conditions are set up.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Passes true when no query has filled _list yet or the last query returned no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }
        #endregion

        #region 查询方法
        /// <summary>
        /// Rows from the latest InitTableData call, replaced on each call.
        /// </summary>
        private IList<ReportDetailInfo> _list;
        /// <summary>
        /// Running totals of receipt and return amounts, added to row by row in InitTableData.
        /// </summary>
        decimal receiverAmount;
        decimal returnAmount;

        public override void InitTableData()
        {
            var sb = new StringBuilder();

            // An empty string means no supplier filter; otherwise the text is inserted verbatim
            // into the IN lists below, extending each join's ON clause.
            var supplierCondition = GetSuppplierCondition();

            #region SQL
            sb.AppendLine("--供应商供货明细表");
            // The outer query joins per-supplier, per-product totals to product details and the
            // category path, ordered by supplier name.
            sb.AppendLine("select a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.Quantity,a.Amount,a.AvgragePrice,a.BillCount,a.ReceiverAmount,a.ReturndAmount");
            sb.AppendLine("FROM");
            sb.AppendLine("(");
            sb.AppendLine("	select a.SupplierName,a.ProdNo,");
            // Receipt rows carry BillType 1 and return rows BillType 2. Each subquery groups by
            // supplier and product, so a group has at most one row of each type, and these sums
            // pick out the receipt values.
            sb.AppendLine("	sum(case a.BillType when 1 then a.BillCount else 0 end ) BillCount,");
            sb.AppendLine("	sum(case a.BillType when 1 then a.AvgragePrice else 0 end ) AvgragePrice,");
            sb.AppendLine("	sum(case a.BillType when 1 then a.Amount else 0 end ) ReceiverAmount ,sum(case a.BillType when 2 then a.Amount else 0 end ) ReturndAmount,	");
            // Net figures subtract returns from receipts: received 100 and returned 30 gives
            // Amount 70, ReceiverAmount 100 and ReturndAmount 30.
            sb.AppendLine("	(sum(case a.BillType when 1 then a.Amount else 0 end )-sum(case a.BillType when 2 then a.Amount else 0 end )) Amount,");
            sb.AppendLine("	(sum(case a.BillType when 1 then a.Quantity else 0 end )-sum(case a.BillType when 2 then a.Quantity else 0 end )) Quantity");
            sb.AppendLine("	from ");
            sb.AppendLine("	(");
            sb.AppendLine("			select b.SupplierName,a.ProdNo,");
            // Receipt average price is amount over actually received quantity, or 0 when that
            // quantity sums to zero; the +0.0 forces non-integer division.
            sb.AppendLine("			count(distinct b.[BillNo]) BillCount,case when sum(c.[ActualReceivedQuantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            sb.AppendLine("			sum(c.[ActualReceivedQuantity]) Quantity,sum(a.[Amount]) Amount,1 BillType");
            sb.AppendLine("			from BILL_PROD_INFO a");
            // The end bound is the day after EndDate and is exclusive, so records at any time on
            // EndDate are included.
            sb.AppendLine(string.Format("			inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	",
                this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            //供应商条件
            if (supplierCondition != string.Empty)
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", supplierCondition));
            // Received quantities come from the row that shares the product line's ID.
            sb.AppendLine("			inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            sb.AppendLine("			group by b.SupplierName,a.ProdNo");
            sb.AppendLine("			union all ");
            // Returns use the product line's own Quantity and the same date window and supplier
            // filter as receipts.
            sb.AppendLine("			select b.SupplierName,a.ProdNo,	count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            sb.AppendLine("			sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,2 BillType");
            sb.AppendLine("			from BILL_PROD_INFO a");
            sb.AppendLine(string.Format("			inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", this.StartDate.ToString("yyyy-MM-dd"), this.EndDate.ToString("yyyy-MM-dd")));
            //供应商条件
            if (supplierCondition != string.Empty)
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", supplierCondition));
            sb.AppendLine("			group by b.SupplierName,a.ProdNo");
            sb.AppendLine("	) a");
            sb.AppendLine("	group by a.SupplierName	,a.ProdNo");
            sb.AppendLine(") a");
            sb.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
            sb.AppendLine("inner join ");
            sb.AppendLine("(");
            // Builds a '>'-joined name path for each non-deleted category of level 1, 2 or 3.
            // Because this is an inner join, products whose category or any ancestor is missing or
            // deleted drop out.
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
            sb.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
            sb.AppendLine("order by a.SupplierName");
            #endregion

            var resultTable = GetData(sb.ToString());
            // A null result table leaves _list empty and DataSourceFirst unchanged.
            _list = new List<ReportDetailInfo>();
            if (resultTable != null)
            {
                foreach (System.Data.DataRow dr in resultTable.Rows)
                {
                    _list.Add(new ReportDetailInfo()
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        ProdNo = dr["ProdNo"].ToString(),
                        ProdCustomNo = dr["ProdCustomNo"].ToString(),
                        ProdName = dr["ProdName"].ToString(),
                        DescItem = dr["DescItem"].ToString(),
                        Unit = dr["Unit"].ToString(),
                        BillCount = dr["BillCount"].SafelyConvertTo<int>(),
                        Quantity = ConvertToNullable<double?>(dr["Quantity"]),
                        Amount = dr["Amount"].SafelyConvertTo<decimal>(),
                        AvgragePrice = dr["AvgragePrice"].SafelyConvertTo<decimal>()
                    });
                    // Totals are summed over every row of the result.
                    this.receiverAmount += dr["ReceiverAmount"].SafelyConvertTo<decimal>();
                    this.returnAmount += dr["ReturndAmount"].SafelyConvertTo<decimal>();
                }

                // DataSourceFirst receives the rows sorted by supplier, then custom product
                // number, name, description and unit.
                DataSourceFirst = _list.OrderBy(p => p.SupplierName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
            }
        }
        #endregion
    }
}
