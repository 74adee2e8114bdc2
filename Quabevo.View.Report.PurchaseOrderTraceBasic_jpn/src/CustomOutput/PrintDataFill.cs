/*
 * Builds the two-table DataSet that the Excel export fills for the purchase-order trace report.
 * The column names come from table metadata for the module. The rows come from the tuple handed
 * over by the view model: the trace list becomes the detail table, and the summary label with
 * seven totals becomes a single-row header table. Values are placed by position, so the metadata
 * column order has to match the order in which values are added here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.PurchaseOrderTraceBasic_jpn.CustomOutput
{
    public class PrintDataFill: PrintDataFillBase
    {
        /// <summary>
        /// Holds the summary label (First), the trace rows (Second) and seven decimal totals (Third
        /// to Nineth), which GetData reads.
        /// </summary>
        public CommonTuple<string, IList<PurchaseOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The "as" cast gives null for any other object type, and GetData reads this field
            // without a check, so callers must pass exactly this tuple type.
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchaseOrderTraceInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal>;
        }

        /// <summary>
        /// Returns the detail table first and the summary table second, each filled from
        /// _currentInfo.
        /// </summary>
        public override DataSet GetData()
        {
            var ds = new DataSet();
            var dtDetail = new DataTable();
            dtDetail.TableName = "详细信息";

            // The field order from metadata sets the column positions that the positional Rows.Add
            // below relies on.
            var tableFields = TableMataData.LoadTableMataDataFields(ModuleType);

            foreach (var filed in tableFields)
            {
                switch (filed)
                {
                    case "数量":
                    case "单价":
                    case "采购金额":
                    case "已入库金额":
                    case "未入库金额":
                    case "已到票金额":
                    case "未到票金额":
                    case "已付金额":
                    case "未付金额":
                        // Quantity, price and amount columns are typed as Double, so ADO.NET
                        // converts the decimal values to double on assignment, which lets the
                        // spreadsheet treat them as numbers; every other column stays a string
                        // column.
                        dtDetail.Columns.Add(filed, typeof(Double));
                        break;
                    default:
                        dtDetail.Columns.Add(filed);
                        break;
                }
            }
            foreach (var detail in _currentInfo.Second)
            {
                // The 19 values are written in this fixed order, one per column position, so the
                // metadata must list its fields in the same sequence. An empty trace list gives a
                // detail table with columns but no rows.
                dtDetail.Rows.Add(
                    detail.BillDate,
                    detail.BillCustomNo,
                    detail.SupplierName,
                    detail.SupplierPropValue1,
                    detail.SupplierPropValue2,
                    detail.SupplierPropValue3,
                    detail.SupplierPropValue4,
                    detail.SupplierPropValue5,
                    detail.OrderAmount,
                    detail.EnterWareStatus,
                    detail.EnterWareAmount,
                    detail.EnterWareAmountRemain,
                    detail.PaymentStatus,
                    detail.PaymentAmount,
                    detail.PaymentAmountRemain,
                    detail.InvoiceStatus,
                    detail.InvoiceAmount,
                    detail.InvoiceAmountRemain,
                    detail.ProjectName);
            }
            ds.Tables.Add(dtDetail);
            var dt = new DataTable();
            dt.TableName = "基本信息";
            // The titles define the columns of the one-row summary table, and those listed in the
            // switch below become Double columns, the same as in the detail table.
            var titles = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var title in titles)
            {
                switch (title)
                {
                    case "合计采购金额":
                    case "合计已入库金额":
                    case "合计未入库金额":
                    case "合计已到票金额":
                    case "合计未到票金额":
                    case "合计已付金额":
                    case "合计未付金额":
                        dt.Columns.Add(title, typeof(Double));
                        break;
                    default:
                        dt.Columns.Add(title);
                        break;
                }
            }
            // Second is skipped here because it already fed the detail table. The label and the
            // seven totals fill eight columns in tuple order: purchase, entered, not entered,
            // invoiced, not invoiced, paid, unpaid.
            dt.Rows.Add(
                _currentInfo.First,
                _currentInfo.Third,
                _currentInfo.Fourth,
                _currentInfo.Fifth,
                _currentInfo.Sixth,
                _currentInfo.Seventh,
                _currentInfo.Eighth,
                _currentInfo.Nineth
                );
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
