/*
 * Builds the supplier on-time delivery comparison report. InitTableData runs one SQL query over
 * purchase orders, goods-receipt bills and product lines within the selected date range. It stores
 * each supplier's order count, on-time count and on-time rate, as a percentage, in _list. The
 * table binds to DataSourceFirst, a copy of _list sorted by name, while BuildChart, InitParseText
 * and HideWindow read _list directly, so InitTableData must run before them. The report layout
 * comes from an embedded .rdlx resource.
 */
using Autofac;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Quabevo.View.Report.SupplierOTDContrastTable
{
    public class SupplierOTDContrastTableActiveReportViewModel : SupplyActiveReportViewModel,
        ISupplierOTDContrastTableActiveReportViewModel
    {
        /// <summary>
        /// Unsorted query result shared by the chart, the summary text and the hide check; it stays
        /// null until InitTableData first runs.
        /// </summary>
        private IList<SupplierOtdInfo> _list;

        /// <summary>
        /// The report record service is set only when the argument implements IReportRecordService;
        /// any other object is ignored here.
        /// </summary>
        public SupplierOTDContrastTableActiveReportViewModel(object objects)
        {
            if (objects is Data.Service.Interface.IReportRecordService)
            {
                ReportRecordService = objects as Data.Service.Interface.IReportRecordService;
            }

            ReportName = "SupplierOTDContrastTable";

            DisplayName = "供应商供货准时率对比表";
        }

        public override Stream ReportStream
        {
            // Builds the resource name from the assembly's simple name plus a fixed file name;
            // GetManifestResourceStream returns null if no such resource is embedded.
            get { return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierOTDContrastTable.rdlx", GetType().Assembly.GetName().Name)); }
        }
        public List<KeyValuePair<string, decimal>> ChartSourceAll { get; set; }
        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierOTDContrastTableActiveReportViewModel>()
                .As<ISupplierOTDContrastTableActiveReportViewModel>().SingleInstance();
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Gives the bound table an empty list and announces it before Report(true) runs.
            DataSourceFirst = new List<SupplierOtdInfo>();
            NotifyOfPropertyChange(() => DataSourceFirst);
            Report(true);
        }

        public override void HideWindow()
        {
            // Passes true when no query has run yet or the query returned no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }

        public override void InitTableData()
        {
            StringBuilder cmdText = new StringBuilder();
            // When this is empty, the outer WHERE filter is left out and every supplier in range
            // is reported; otherwise its text is placed as is inside IN (...).
            string supplier = GetSuppplierCondition();
            cmdText.AppendLine("--供应商供货准时率对比表");
            // The outer query sums the two branches per supplier: OrderCount is all orders,
            // OntimeCount subtracts the late ones, and adding 0.0 forces real division, e.g. 10
            // orders with 3 late give 7 and 0.7.
            cmdText.AppendLine("select a.SupplierName,sum(a.AllTimes) OrderCount,(sum(a.AllTimes)-sum(a.NotOnTime)) OntimeCount ,");
            cmdText.AppendLine("(sum(a.AllTimes)-sum(a.NotOnTime)+0.0)/(sum(a.AllTimes)+0.0) OtdValue");
            cmdText.AppendLine("from ");
            cmdText.AppendLine("(");
            // The first branch counts late orders per supplier, with AllTimes set to 0: an order
            // is late when any of its products has a greater ordered quantity than was received on
            // or before the order's delivery deadline.
            cmdText.AppendLine("	select a.SupplierName,0 AllTimes,count(distinct  a.[BillNo]) as NotOnTime from BILL_PURCHASE_ORDER a");
            cmdText.AppendLine("	where a.[BillNo] in ");
            cmdText.AppendLine("	(");
            cmdText.AppendLine("		select a.BillNo from ");
            cmdText.AppendLine("		(");
            cmdText.AppendLine("			select DISTINCT a.BillNo,  a.Quantity OrderQty  ,ifnull(b.Quantity,0) ReceiverQty");
            cmdText.AppendLine("			from ");
            cmdText.AppendLine("			(");
            cmdText.AppendLine("				select a.[ProdNo],b.[BillNo],total(a.[Quantity]) Quantity");
            cmdText.AppendLine("				from (select * from BILL_PROD_INFO where isdeleted=0) a");
            // One day is added to the end date and compared with <, so deadlines on EndDate itself
            // are included whatever their time part.
            cmdText.AppendLine(string.Format("				inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.DeliveryDeadlineDate>=date('{0}') and b.DeliveryDeadlineDate<date('{1}','+1 day') and  b.isDeleted=0		",
                StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));

            cmdText.AppendLine("				group by a.[ProdNo],b.[BillNo]");
            cmdText.AppendLine("			)a");
            // The left join keeps products with no receipt by the deadline; ifnull then turns
            // their received quantity into 0, so they count as short.
            cmdText.AppendLine("			LEFT JOIN ");
            cmdText.AppendLine("			(");
            cmdText.AppendLine("select a.[ProdNo],c.BillNo,total(a.[Quantity]) Quantity");
            cmdText.AppendLine("				from (select * from BILL_PROD_INFO where isdeleted=0) a");
            cmdText.AppendLine("				inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.isDeleted=0  and b.EnterDate<=c.DeliveryDeadlineDate");
            cmdText.AppendLine(string.Format("				inner join BILL_PURCHASE_ORDER c on b.FK_PURCHASE_ORDER_BILL_NO=c.BillNo and c.DeliveryDeadlineDate>=date('{0}') and c.DeliveryDeadlineDate<date('{1}','+1 day') and c.isDeleted=0		",
                StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            cmdText.AppendLine("				group by  a.[ProdNo],c.BillNo");
            cmdText.AppendLine("			) b on a.ProdNo=b.ProdNo and a.BillNo=b.BillNo");
            cmdText.AppendLine("		) a");
            cmdText.AppendLine("		where ifnull(a.OrderQty,0)>ifnull(a.ReceiverQty,0)");
            cmdText.AppendLine("	)");
            cmdText.AppendLine("	group by a.SupplierName");
            cmdText.AppendLine("	union all ");
            // The second branch counts every non-deleted order with a deadline in range, with
            // NotOnTime set to 0.
            cmdText.AppendLine("	select a.SupplierName,count(distinct  a.[BillNo]) AllTimes,0 NotOnTime from BILL_PURCHASE_ORDER a");
            cmdText.AppendLine(string.Format("	where a.DeliveryDeadlineDate>=date('{0}') and a.DeliveryDeadlineDate<date('{1}','+1 day')   and a.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            cmdText.AppendLine("	group by a.SupplierName");
            cmdText.AppendLine(") a ");
            if (supplier.IsNotNullOrEmpty())
            {
                cmdText.AppendLine(string.Format("where a.SupplierName in ({0})", supplier));
            }
            cmdText.AppendLine("group by a.SupplierName");

            var dt = GetData(cmdText.ToString());
            // _list is rebuilt on each call, so a null result leaves it empty and leaves
            // DataSourceFirst unchanged.
            _list = new List<SupplierOtdInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The fraction becomes a percentage rounded half away from zero to two places,
                    // e.g. 0.85555 becomes 85.56.
                    _list.Add(new SupplierOtdInfo
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        OrderCount = dr["OrderCount"].SafelyConvertTo<int>(),
                        OntimeCount = dr["OntimeCount"].SafelyConvertTo<int>(),
                        OtdValue = Math.Round((dr["OtdValue"].SafelyConvertTo<decimal>() * 100), 2, MidpointRounding.AwayFromZero)
                    });
                }
                DataSourceFirst = _list.OrderBy(x => x.SupplierName).ToList();

            }


        }

        public override void BuildChart()
        {
            // Drops suppliers with no orders and sorts by rate in ascending order, so after the
            // trim to ten the chart shows the lowest rates.
            List<KeyValuePair<string, decimal>> chartSource = _list.Where(c => c.OrderCount > 0).Select(c => new KeyValuePair<string, decimal>(c.SupplierName, c.OtdValue)).OrderBy(x => x.Value).ToList();

            //显示前10个
            if (chartSource.Count > 10)
            {
                chartSource.RemoveRange(10, chartSource.Count - 10);
            }


            ArChartSource = new List<ActiiveRePortsChartDataInfo>();

            foreach (var item in chartSource)
            {
                // Amount turns the percentage back into a fraction, e.g. 85.56 becomes 0.8556.
                ArChartSource.Add(new ActiiveRePortsChartDataInfo
                {
                    Amount = item.Value / 100,
                    SupplierName = item.Key
                });
            }

            this.NotifyOfPropertyChange<List<ActiiveRePortsChartDataInfo>>(() => ArChartSource);
        }

        public override void InitParseText()
        {
            const string tips = @"
    数据来源：订购单、入库单";
            // With no rows, the text shows the number of selected suppliers, or the number of all
            // supplier infos when none is selected.
            if (_list.Count > 0)
            {
                // When every supplier has the same rate, a single-rate sentence is used in place
                // of a range.
                if (_list.Select(x => x.OtdValue).Distinct().Count() == 1)
                    ChartText = string.Format(
                        @"    自{0}-{1}，您选择的供应商供货准时率为{2}%。{3}",
                        StartDate.ToString("yyyy年MM月dd日"),
                        EndDate.ToString("yyyy年MM月dd日"),
                        _list.Min(x => x.OtdValue), tips);
                else
                {
                    // Collects every supplier tied at the minimum, e.g. rates 70, 85.5 and 70 name
                    // both 70% suppliers and give the range 70%-85.5%.
                    var minInfos = _list.Where(info => info.OtdValue == _list.Min(x => x.OtdValue)).Select(x => x.SupplierName);
                    string suppliers = MargeStrBySign(minInfos);
                    ChartText = string.Format(
                        @"    自{0}-{1}，供货准时率区间为{2}%-{3}%，供货准时率最低的是{4}，建议您多关注下上述供应商的交付情况。{5}",
                        StartDate.ToString("yyyy年MM月dd日"),
                        EndDate.ToString("yyyy年MM月dd日"),
                        _list.Min(x => x.OtdValue),
                        _list.Max(x => x.OtdValue),
                        suppliers, tips);
                }
            }
            else
                ChartText = string.Format(
                    @"    自{0}-{1}，您选择的{2}个供应商均无供货记录。{3}", StartDate.ToString("yyyy年MM月dd日"),
                    EndDate.ToString("yyyy年MM月dd日"),
                    SelectedSuppliers.Count > 0
                        ? SelectedSuppliers.Count
                        : GetSuppplierInfos().Count, tips);
            NotifyOfPropertyChange(() => ChartText);
        }
    }

}
