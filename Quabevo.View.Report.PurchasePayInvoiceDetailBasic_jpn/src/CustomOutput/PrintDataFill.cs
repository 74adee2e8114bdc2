/*
 * Turns the tuple handed in by the report view model into a two-table DataSet for spreadsheet
 * export: a detail table with one row per payment or invoice record, and a summary table with a
 * single row. Column names come from metadata for the module type, and values are added by
 * position. The order of those metadata fields must therefore match the order of the values
 * written here.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Data.Entity;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.PurchasePayInvoiceDetailBasic_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Null when the object passed to the constructor is not this exact tuple type, in which
        /// case GetData throws when it first reads it.
        /// </summary>
        public CommonTuple<string, IList<PurchasePayInvoiceDetailInfo>, decimal,decimal> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchasePayInvoiceDetailInfo>, decimal, decimal>;
        }

        public override DataSet GetData()
        {
            var dataset = new DataSet();
            DataTable dataTable1 = new DataTable();
            dataTable1.TableName = "详细信息";
            var list = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var item in list)
            {
                switch (item)
                {
                    case "本期付款金额":
                    case "本期到票金额":
                        // These two amount columns are typed double so the spreadsheet receives
                        // numbers; every other column is added without a type, which DataTable
                        // treats as string.
                        dataTable1.Columns.Add(item, typeof(double));
                        break;
                    default:
                        dataTable1.Columns.Add(item);
                        break;
                }
            }

            var rowIndex = 1;
            foreach (var item in _currentInfo.Second)
            {
                // Nine values are added by position: if the metadata yields fewer columns,
                // Rows.Add throws, and if it yields more, the extra columns stay empty.
                dataTable1.Rows.Add(
                    item.BillDate,      //日付
                    item.SupplierName,  //取引先名
                    item.OrderCustomNo, //注文番号
                    item.OrderAmount,    //注文金額
                    item.Amount1,       //本期付款金额
                    item.PayRemarks,    //付款摘要
                    item.Amount2,       //本期到票金额
                    item.InvoiceCustomNo,//发票发行单号
                    item.InvoiceRemarks //发票备注
                    );
                rowIndex++;
            }

            dataset.Tables.Add(dataTable1);

            var dataTable2 = new DataTable();
            dataTable2.TableName = "基本信息";

            var titles = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var item in titles)
            {
                switch (item)
                {
                    case "合计本期付款金额":
                    case "合计本期到票金额":
                        dataTable2.Columns.Add(item,typeof(double));
                        break;
                    default:
                        dataTable2.Columns.Add(item);
                        break;
                }
            }
            
            // Summary row: the interval text, then the payment total, then the invoice total,
            // matching the first three title columns.
            dataTable2.Rows.Add(_currentInfo.First,_currentInfo.Third,_currentInfo.Fourth);
            dataset.Tables.Add(dataTable2);
            return dataset;
        }
    }
}
