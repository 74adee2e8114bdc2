/*
 * Builds the data set that the print and Excel export builder fills from one revenue and
 * expenditure result, held as a tuple of a summary label, a list of rows and two totals. The
 * constructor takes that tuple from the object handed to the base class. GetData then makes a
 * detail table with one row per list entry and a basic-information table with a single row. Column
 * names for both tables come from table metadata for the module type.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Base;
using System.Collections.Generic;
using System.Data;

namespace Quabevo.View.Report.RevenueAndExpenditureChart.CustomOutput
{
    /// <summary>
    /// 填充数据
    /// </summary>
    public class PrintDataFill : Quabevo.View.Report.CustomOutput.PrintDataFillBase
    {
        public CommonTuple<string, IList<RevenueAndExpenditureInfo>, decimal, decimal> _currentInfo;

        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
          : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The `as` cast gives null when the object is not exactly this tuple type, so callers
            // must pass the tuple that the view model fills.
            this._currentInfo = currentInfo as CommonTuple<string, IList<RevenueAndExpenditureInfo>, decimal, decimal>;
        }

        public override DataSet GetData()
        {
            DataSet dataSet = new DataSet();
            DataTable table1 = new DataTable();
            table1.TableName = "详细信息";
            List<string> list1 = TableMataData.LoadTableMataDataFields(this.ModuleType);
            foreach (string columnName in list1)
            {
                // Only the income and expenditure columns get a numeric type so their values stay
                // numbers in the sheet; every other column is added with the default string type.
                if (columnName == "收入" || columnName == "支出")
                {
                    table1.Columns.Add(columnName, typeof(double));
                    continue;
                }
                table1.Columns.Add(columnName);
            }
            foreach (RevenueAndExpenditureInfo info in this._currentInfo.Second)
            {
                // Values are added by position, so the metadata fields must list the date column,
                // then income, then expenditure, with no extra columns ahead of them.
                table1.Rows.Add(info.Date, info.Revenue, info.Expenditure);
            }
            dataSet.Tables.Add(table1);
            DataTable table2 = new DataTable();
            table2.TableName = "基本信息";
            List<string> list2 = TableMataData.LoadTableMataDataTitles(this.ModuleType);
            foreach (string columnName in list2)
            {
                if (columnName == "合计收入" || columnName == "合计支出")
                {
                    table2.Columns.Add(columnName, typeof(double));
                    continue;
                }
                table2.Columns.Add(columnName);
            }
            // Positional again: the title metadata must list the summary label, total income and
            // total expenditure in that order.
            table2.Rows.Add(this._currentInfo.First, this._currentInfo.Third, this._currentInfo.Fourth);
            dataSet.Tables.Add(table2);
            return dataSet;
        }
    }
}
