/*
 * Builds a per-supplier on-time delivery comparison from purchase orders whose delivery deadline
 * falls between StartDate and EndDate. InitTableData assembles one SQL query that counts each
 * supplier's orders and its late ones, runs it through GetData, and maps each row into _list and
 * then DataSourceFirst. HideWindow reads _list to choose the view state, so it sees no data until
 * InitTableData has run. ReportStream supplies the embedded layout that renders the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.ViewModels;
using Autofac;

namespace Quabevo.Module.Report.SupplierOTDContrastTable
{
    public class SupplierOTDContrastTableActiveReportViewModel :
        SupplyActiveReportViewModel, ISupplierOTDContrastTableActiveReportViewModel
    {
        public SupplierOTDContrastTableActiveReportViewModel(object objects)

        {
            // Only an IReportRepository argument is kept; any other object leaves _repository
            // unassigned.
            if (objects is IReportRepository)
            {
                _repository = objects as IReportRepository;
            }
            ReportName = "SupplierOTDContrastTable";
            DisplayName = "物品收退货流水明细表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly's simple name plus a fixed suffix;
                // GetManifestResourceStream returns null when no resource has that name.
                return
                    GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierOTDContrastTable.rdlx",
                        GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// Null before the first InitTableData call and an empty list when the query returns no
        /// rows.
        /// </summary>
        private IList<SupplierOtdInfo> _list;

        public List<KeyValuePair<string, decimal>> ChartSourceAll { get; set; }

        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierOTDContrastTableActiveReportViewModel>().As<ISupplierOTDContrastTableActiveReportViewModel>().SingleInstance();
        }
        public override void HideWindow()
        {
            // Passes true both when InitTableData has not run and when it found no rows.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
        public override void InitTableData()
        {
            var strSql = new StringBuilder();
            string supplierNameStr = GetSuppplierCondition();

            strSql.AppendLine("--供应商供货准时率对比表");
            // The +0.0 forces fractional division: 10 orders with 3 late gives (10-3+0.0)/(10+0.0)
            // = 0.7 instead of an integer result.
            strSql.AppendLine("select a.SupplierName,sum(a.AllTimes) OrderCount,(sum(a.AllTimes)-sum(a.NotOnTime)) OntimeCount ,");
            strSql.AppendLine("(sum(a.AllTimes)-sum(a.NotOnTime)+0.0)/(sum(a.AllTimes)+0.0) OtdValue");
            strSql.AppendLine("from ");
            strSql.AppendLine("(");
            // The first union branch counts, per supplier, distinct orders with any product still
            // short; AllTimes is 0 here so the outer sums can merge it with the second branch.
            strSql.AppendLine("	select a.SupplierName,0 AllTimes,count(distinct  a.[BillNo]) as NotOnTime from BILL_PURCHASE_ORDER a");
            strSql.AppendLine("	where a.[BillNo] in ");
            strSql.AppendLine("	(");
            strSql.AppendLine("		select a.BillNo from ");
            strSql.AppendLine("		(");
            // ifnull makes a product with no receipts count as 0 received, so it is treated as
            // short.
            strSql.AppendLine("			select DISTINCT a.BillNo,  a.Quantity OrderQty  ,ifnull(b.Quantity,0) ReceiverQty");
            strSql.AppendLine("			from ");
            strSql.AppendLine("			(");
            strSql.AppendLine("				select a.[ProdNo],b.[BillNo],sum(a.[Quantity]) Quantity");
            strSql.AppendLine("				from BILL_PROD_INFO a");
            // The upper bound is the day after EndDate and is exclusive, so a deadline at any time
            // on EndDate still qualifies.
            strSql.AppendLine(string.Format("				inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.DeliveryDeadlineDate>=date('{0}') and b.DeliveryDeadlineDate<date('{1}','+1 day') and  b.isDeleted=0		", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("				group by a.[ProdNo],b.[BillNo]");
            strSql.AppendLine("			)a");
            strSql.AppendLine("			LEFT JOIN ");
            strSql.AppendLine("			(");
            strSql.AppendLine("				select a.[ProdNo],c.BillNo,sum(d.[ActualReceivedQuantity]) Quantity");
            strSql.AppendLine("				from BILL_PROD_INFO a");
            strSql.AppendLine("				inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.isDeleted=0 ");
            strSql.AppendLine(string.Format("				inner join BILL_PURCHASE_ORDER c on b.FK_PURCHASE_ORDER_BILL_NO=c.BillNo and c.DeliveryDeadlineDate>=date('{0}') and c.DeliveryDeadlineDate<date('{1}','+1 day') and c.isDeleted=0		", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("				inner join BILL_PROD_INFO_OF_RECEIVER d on d.ID=a.ID");
            strSql.AppendLine("				group by  a.[ProdNo],c.BillNo");
            strSql.AppendLine("			) b on a.ProdNo=b.ProdNo and a.BillNo=b.BillNo");
            strSql.AppendLine("		) a");
            strSql.AppendLine("		where a.OrderQty>a.ReceiverQty");
            strSql.AppendLine("	)");
            strSql.AppendLine("	group by a.SupplierName");
            strSql.AppendLine("	union all ");
            // The second branch counts every non-deleted order per supplier in the same date
            // range, with NotOnTime set to 0.
            strSql.AppendLine("	select a.SupplierName,count(distinct  a.[BillNo]) AllTimes,0 NotOnTime from BILL_PURCHASE_ORDER a");
            strSql.AppendLine(string.Format("	where a.DeliveryDeadlineDate>=date('{0}') and a.DeliveryDeadlineDate<date('{1}','+1 day')   and a.isDeleted=0	", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            strSql.AppendLine("	group by a.SupplierName");
            strSql.AppendLine(") a ");

            // The supplier condition is inserted verbatim inside IN(...); an empty string applies
            // no supplier filter.
            if (supplierNameStr != string.Empty)
            {
                strSql.AppendLine(string.Format("where a.SupplierName in ({0})", supplierNameStr));
            }

            // Collapses the two union rows for each supplier into one, so OrderCount and
            // OntimeCount combine both branches.
            strSql.AppendLine("group by a.SupplierName");


            DataTable data = GetData(strSql.ToString());
            _list = new List<SupplierOtdInfo>();
            // If GetData returns null, _list stays empty and DataSourceFirst keeps whatever value
            // it already had.
            if (data != null)
            {
                foreach (DataRow item in data.Rows)
                {
                    // OtdValue is scaled to a percentage and rounded to two places, so 2/3 becomes
                    // 66.67.
                    _list.Add(new SupplierOtdInfo
                    {
                        SupplierName = item["SupplierName"].ToString(),
                        OrderCount = item["OrderCount"].SafelyConvertTo<int>(),
                        OntimeCount = item["OntimeCount"].SafelyConvertTo<int>(),
                        OtdValue = Math.Round(item["OtdValue"].SafelyConvertTo<decimal>() * 100, 2)
                    });
                }

                // Rows are sorted by supplier name for display.
                DataSourceFirst = _list.OrderBy(x => x.SupplierName).ToList();
            }
        }
    }
}
