/*
 * Turns the tuple of customer rows and totals into a DataSet with two tables: a detail table with
 * one row per customer and a header table with one row holding the interval text and the totals.
 * Column names for both tables come from the table metadata for the module type. The listed count
 * and amount columns are typed Double so they carry numbers, and all other columns are string.
 * Values are added by position, so the metadata's column order must match the order of the values
 * given to each Rows.Add call.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Interface.Report.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Report.SalePayInvoiceAggregateBasic_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Holds the interval text (First), the customer rows (Second), and eight totals (Third
        /// through Tenth) in the same order as the header table's numeric columns.
        /// </summary>
        public CommonTuple<string,IList<QuabevoSalePayInvoiceAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;

        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The `as` cast gives null when currentInfo is any other type, and GetData then throws
            // on its first use of _currentInfo.
            _currentInfo = currentInfo as CommonTuple<string, IList<QuabevoSalePayInvoiceAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal>;
        }

        public override DataSet GetData()
        {
            var dataSet = new DataSet();
            var datatable = new DataTable { TableName = "详细信息" };
            // The detail columns come from the field list, and the header columns further down
            // come from the title list. Both lists are loaded for the same module type.
            var columns = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var item in columns)
            {
                switch (item)
                {
                    case "付款次数":
                    case "应付金额":
                    case "已付金额":
                    case "未付金额":
                    case "发票张数":
                    case "应开票金额":
                    case "已到票金额":
                    case "未到票金额":
                        // Only these count and amount names are typed Double. A name outside this
                        // list stays a string column even if it holds a number.
                        datatable.Columns.Add(item, typeof(Double));
                        break;
                    default:
                        datatable.Columns.Add(item);
                        break;
                }
            }
            var rowNumber = 1;
            foreach (var entity in _currentInfo.Second)
            {
                // Positional values: name, five custom property values, payment count, order
                // amount, paid, unpaid, invoice count, order amount again, invoiced, not invoiced.
                // OrderAmount therefore fills both the payable column and the should-invoice
                // column.
                datatable.Rows.Add(entity.CustomerName, entity.CustomerPropValue1, entity.CustomerPropValue2,entity.CustomerPropValue3, entity.CustomerPropValue4,entity.CustomerPropValue5, entity.PaymentCount, entity.OrderAmount, entity.PaymentAmount, entity.PaymentAmountRemain, entity.InvoiceCount, entity.OrderAmount, entity.InvoiceAmount, entity.InvoiceAmountRemain);
                rowNumber++;
            }
            dataSet.Tables.Add(datatable);

            var baseInfodatatable = new DataTable { TableName = "基本信息" };
            var baseInfoColumns = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var item in baseInfoColumns)
            {
                switch (item)
                {
                    case "合计付款次数":
                    case "合计应付金额":
                    case "合计已付金额":
                    case "合计未付金额":
                    case "合计发票张数":
                    case "合计应开票金额":
                    case "合计已到票金额":
                    case "合计未到票金额":
                        baseInfodatatable.Columns.Add(item, typeof(Double));
                        break;
                    default:
                        baseInfodatatable.Columns.Add(item);
                        break;
                }
            }
            // Second, the customer list, is skipped, so this row holds nine values: the interval
            // text and then the eight totals from Third through Tenth.
            baseInfodatatable.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth, _currentInfo.Fifth, _currentInfo.Sixth, _currentInfo.Seventh, _currentInfo.Eighth, _currentInfo.Nineth, _currentInfo.Tenth);
            dataSet.Tables.Add(baseInfodatatable);
            return dataSet;
        }
    }
}
