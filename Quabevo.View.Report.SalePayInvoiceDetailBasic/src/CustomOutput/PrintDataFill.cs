/*
 * Builds the data set that a custom print template fills when this report is exported. The
 * constructor keeps the report state as a typed tuple. GetData then makes two tables. The first
 * holds one row per detail item. The second holds one summary row with the interval text and the
 * two totals. Column names come from table metadata for the module type. The row values are added
 * by position, so they must match the order of those columns.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Quabevo.View.Report.SalePayInvoiceDetailBasic.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Holds the interval text, the detail items, the collected total and the invoiced total,
        /// in that order. The `as` cast leaves this null when the constructor is given any other
        /// object type.
        /// </summary>
        public CommonTuple<string, IList<QuabevoSalePayInvoiceDetailInfo>, decimal, decimal> _currentInfo;

        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as CommonTuple<string, IList<QuabevoSalePayInvoiceDetailInfo>, decimal, decimal>;
        }

        /// <summary>
        /// 得到要打印的数据
        /// </summary>
        public override DataSet GetData()
        {
            DataSet result = new DataSet();

            //第一张表，详细数据
            DataTable detailTable = new DataTable();
            detailTable.TableName = "详细信息";
            List<string> detailFields = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (string item in detailFields)
            {
                // The two amount columns are typed as double, so the template gets numbers; every
                // other column defaults to string.
                switch (item)
                {
                    case "本期收款金额":
                    case "本期开票金额":
                        detailTable.Columns.Add(item, typeof(double));
                        break;
                    default:
                        detailTable.Columns.Add(item);
                        break;
                }
            }

            int i = 1;
            foreach (QuabevoSalePayInvoiceDetailInfo item in _currentInfo.Second)
            {
                // Nine values are added by position. If the metadata yields fewer columns,
                // DataTable.Rows.Add throws. If it yields more, the extra cells stay empty.
                detailTable.Rows.Add(item.BillDate,
                    item.CustomerName, item.OrderCustomNo, item.OrderAmount,
                    item.Amount1, item.PayRemarks,
                    item.Amount2, item.InvoiceCustomNo, item.InvoiceRemarks
                    );
                i++;
            }

            result.Tables.Add(detailTable);

            //第二张表，基本信息
            DataTable baseTable = new DataTable();
            baseTable.TableName = "基本信息";
            List<string> basefields = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (string item in basefields)
            {
                switch (item)
                {
                    case "合计本期收款金额":
                    case "合计本期开票金额":
                        baseTable.Columns.Add(item, typeof(double));
                        break;
                    default:
                        baseTable.Columns.Add(item);
                        break;
                }
            }

            // The summary row uses First, Third and Fourth and skips the item list in Second. Its
            // three values line up with the title columns from LoadTableMataDataTitles.
            baseTable.Rows.Add(_currentInfo.First,
                      _currentInfo.Third, _currentInfo.Fourth
                      );
            result.Tables.Add(baseTable);

            return result;
        }
    }
}
