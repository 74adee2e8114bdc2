/*
 * Builds a per-supplier supply summary report. It queries receipt and return bills in the chosen
 * date range, aggregates them by supplier into _list, and derives three outputs from that list:
 * the grid source, a top-ten chart share list and a narrative text. OnInitialize resets the grid
 * and runs the report unless a supplier was passed in. In that case OnActivate narrows the
 * selection to that supplier for the current year and runs it. BuildChart and InitParseText read
 * _list as filled by InitTableData, so they depend on it having run; HideWindow treats an unfilled
 * list as empty.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using System.IO;
using Autofac;
using System.Collections.Generic;
using Caliburn.Micro;
using System;
using System.Reflection;
using System.Data;
using System.Text;
using Quabevo.Core.Infrastructure;
using System.Linq;

namespace Quabevo.View.Report.SupplyProdAggregate
{
    public class SupplyProdAggregateActiveReportViewModel : ViewModels.SupplyActiveReportViewModel, ISupplyProdAggregateActiveReportViewModel
    {
        #region ctor
        /// <summary>
        /// The service is taken only when the argument implements IReportRecordService; any other
        /// object leaves ReportRecordService unset.
        /// </summary>
        public SupplyProdAggregateActiveReportViewModel(object objects)
        {
            if (objects is Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Data.Service.Interface.IReportRecordService;
            }
            ReportName = "SupplyProdAggregate";
            DisplayName = "供应商供货汇总表";
        }

        /// <summary>
        /// The report layout is an embedded resource named after the assembly. An assembly named X
        /// yields "X.ActiveReportSupplyProdAggregate.rdlx". GetManifestResourceStream returns null
        /// when no such resource exists.
        /// </summary>
        public override Stream ReportStream
        {
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplyProdAggregate.rdlx", GetType().Assembly.GetName().Name)); }
        }

        void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplyProdAggregateActiveReportViewModel>()
                   .As<ISupplyProdAggregateActiveReportViewModel>()
                   .SingleInstance();
        }
        #endregion

        #region Init
        /// <summary>
        /// Rows from the most recent InitTableData run. It is null until the first query and is
        /// read by HideWindow, BuildChart and InitParseText.
        /// </summary>
        IList<SupplyProdAggregateInfo> _list;
        /// <summary>
        /// The empty list is published first so the bound grid starts blank. The report runs here
        /// only without a passed condition; otherwise OnActivate runs it after applying that
        /// condition.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            DataSourceFirst = new List<SupplyProdAggregateInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            if (PassConditionInfo == null)
                Report(true);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            InitSearchCondition();
        }

        /// <summary>
        /// A passed supplier replaces the whole selection, and the range becomes 1 January of the
        /// current year through today. PassConditionInfo is cleared before Report so later
        /// activations do not reset the user's filters again.
        /// </summary>
        void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(PassConditionInfo as SupplierInfo);
                var now = DateTime.Now;

                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;

                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                //查询报表
                PassConditionInfo = null;
                Report(true);
            }
        }
        #endregion

        #region HideWindow
        /// <summary>
        /// True is passed when no query has run yet or the last one returned no rows.
        /// </summary>
        public override void HideWindow()
        {
            HideReportViewByThreeState(_list == null || _list.ToList().Count() <= 0);
        }

        #endregion

        /// <summary>
        /// The inner query yields up to two rows per supplier: BillType 1 for receipts and BillType
        /// 2 for returns. The outer query pivots them into one row per supplier using SQLite
        /// total(), which yields 0.0 rather than null when nothing matches. DiffAmount is receipt
        /// amount minus return amount. The outer select reads only BillCount and Amount from the
        /// inner rows.
        /// </summary>
        public override void InitTableData()
        {
            var strSql = new StringBuilder();

            var sc = GetSuppplierCondition();
            strSql.AppendLine("--供应商供货汇总表");

            strSql.AppendLine("");
            strSql.AppendLine("select a.SupplierName,");
            strSql.AppendLine("total(case a.BillType when 1 then a.BillCount else 0 end ) ReceiverBillCount,");
            strSql.AppendLine("total(case a.BillType when 1 then a.Amount else 0 end ) ReceiverBillAmount,");
            strSql.AppendLine("total(case a.BillType when 2 then a.BillCount else 0 end ) ReturnBillCount ,");
            strSql.AppendLine("total(case a.BillType when 2 then a.Amount else 0 end ) ReturnBillAmount ,");
            strSql.AppendLine("cast((total(case a.BillType when 1 then a.Amount else 0 end )-total(case a.BillType when 2 then a.Amount else 0 end )) as float) DiffAmount");
            
            strSql.AppendLine("from ");
            strSql.AppendLine("(");
            strSql.AppendLine("		select b.SupplierName,");
            // The zero check avoids division by zero, and adding 0.0 forces floating-point rather
            // than integer division.
            strSql.AppendLine("		count(distinct b.[BillNo]) BillCount,case when sum(c.[ActualReceivedQuantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(c.[ActualReceivedQuantity])+0.0) end  AvgragePrice,");
            strSql.AppendLine("		sum(c.[ActualReceivedQuantity]) Quantity,sum(a.[Amount]) Amount,1 BillType");
            strSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // The end bound is exclusive of the day after EndDate, so receipts at any time on
            // EndDate itself are included.
            strSql.AppendLine(string.Format("		inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	"
                , StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // The supplier filter is added only when a condition string exists; without it all
            // suppliers in the range are reported.
            if (sc.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.SupplierName in ({0})", sc));
            }
            // This join supplies ActualReceivedQuantity for receipt lines; returns use the line's
            // own Quantity instead.
            strSql.AppendLine("		inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            strSql.AppendLine("		group by b.SupplierName");
            strSql.AppendLine("		union all ");
            strSql.AppendLine("		select b.SupplierName,	count(distinct b.[BillNo]) BillCount,case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  AvgragePrice,");
            strSql.AppendLine("		sum(a.[Quantity]) Quantity,sum(a.[Amount]) Amount,2 BillType");
            strSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a");
            strSql.AppendLine(string.Format("		inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (sc.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.SupplierName in ({0})", sc));
            }
            strSql.AppendLine("		group by b.SupplierName");
            strSql.AppendLine(") a");
            strSql.AppendLine("group by a.SupplierName	");
            var dt = GetData(strSql.ToString());
            _list = new List<SupplyProdAggregateInfo>();
            // When GetData returns null, _list stays empty and DataSourceFirst keeps its previous
            // value.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Amounts are rounded to two places with midpoints away from zero, so 12.345
                    // becomes 12.35.
                    _list.Add(new SupplyProdAggregateInfo()
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        ReceiverBillCount = dr["ReceiverBillCount"].SafelyConvertTo<int>(),
                        ReceiverBillAmount = Math.Round(dr["ReceiverBillAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        ReturnBillCount = dr["ReturnBillCount"].SafelyConvertTo<int>(),
                        ReturnBillAmount = Math.Round(dr["ReturnBillAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                        DiffAmount = Math.Round(dr["DiffAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero),
                    });
                }
                DataSourceFirst = _list.OrderBy(x => x.SupplierName);
            }
        }

        public override void BuildChart()
        {
            // Only suppliers with a positive net supply are charted, largest first.
            var arData = _list.Where(c => c.DiffAmount > 0).Select(c => new KeyValuePair<string, decimal>(c.SupplierName, c.DiffAmount)).OrderByDescending(x => x.Value).ToList();

            //总金额
            var sumQty = arData.Sum(x => x.Value);

            //前10
            if (arData.Count > 10)
            {
                // Beyond ten suppliers, the tail is folded into one "其他" entry. For example, 12
                // suppliers totalling 1000 whose top ten sum to 900 give an "其他" value of 100.
                var sumQty10 = arData.Take(10).Sum(x => x.Value);
                arData.RemoveRange(10, arData.Count - 10);
                arData.Add(new KeyValuePair<string, decimal>("其他", sumQty - sumQty10));
            }

            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var item in arData)
            {
                // Amount holds a fraction of the total, not a percentage: 100 of 1000 gives 0.1.
                // The zero guard matters only when nothing is positive, and then the loop has no
                // items anyway.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                {
                    Amount = sumQty == 0 ? 0 : item.Value / sumQty,
                    ProdName = string.Empty,
                    SupplierName = item.Key,
                });
            }

            NotifyOfPropertyChange(() => ArChartSource);
        }

        /// <summary>
        /// The supplier count is the selection size, or the full supplier list's size when nothing
        /// is selected. The text has three forms: totals only when no supplier has a positive net,
        /// the top supplier without a share when any net is negative, and the top supplier with its
        /// percentage share otherwise.
        /// </summary>
        public override void InitParseText()
        {
            var zpxmsm = "\r\n    数据来源：收货单、退货单";
            if (_list.Count > 0)
            {
                var txt1 = string.Format("    自{0}-{1}，您选择的{2}个供应商，累计收货金额{3}元，累计退货金额{4}元，供货金额{5}元"
                    , StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")
                    , SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count
                    , _list.Sum(x => x.ReceiverBillAmount)
                    , _list.Sum(x => x.ReturnBillAmount)
                    , _list.Sum(x => x.DiffAmount));
                if (_list.All(x => x.DiffAmount <= 0))
                {
                    ChartText = string.Format("{0}。{1}", txt1, zpxmsm);
                }
                else
                {
                    var maxAmount = _list.Max(x => x.DiffAmount);
                    // Ties are kept, so every supplier sharing the maximum is named through
                    // MargeStrBySign.
                    var maxstr = _list.Where(x => x.DiffAmount == maxAmount).Select(x => x.SupplierName);
                    var maxstr1 = MargeStrBySign(maxstr);
                    if (_list.Any(x => x.DiffAmount < 0))
                    {
                        ChartText = string.Format("{0}，其中{1}供货金额最高，{4}达到{2}元。{3}", txt1, maxstr1, maxAmount, zpxmsm, GetMoreAdd(maxstr));
                    }
                    else
                    {
                        // The share is rounded to two places: a maximum of 300 out of a 1200 total
                        // gives 25.00.
                        ChartText = string.Format("{0}，其中{1}供货金额最高，{5}达到{2}元，{5}占比{3}%。{4}", txt1, 
                            maxstr1, maxAmount, 
                            _list.Sum(x => x.DiffAmount) == 0 ? 0 : Math.Round(maxAmount * 100 / _list.Sum(x => x.DiffAmount), 2), 
                            zpxmsm,
                        GetMoreAdd(maxstr));
                    }

                }
            }
            else
            {
                // With no rows at all, the text states only that the selected suppliers have no
                // supply records.
                ChartText = string.Format("    自{0}-{1}，您选择的{2}个供应商均无供货记录。{3}"
                    , StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")
                    , SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count
                , zpxmsm);
            }
            // ChartText is assigned directly, so the view learns of the change only through this
            // notification.
            NotifyOfPropertyChange(() => ChartText);
        }
    }
}
