/*
 * Builds the print data set for a supplier purchase aggregate report from a tuple passed in as an
 * untyped object. It holds two tables: one with a row per distinct supplier number carrying the
 * supplier name, and one with a single row carrying the tuple's string. Both tables take their
 * column names from table metadata for the module type.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        public CommonTuple<string,IList<PurchaseAggregateBySupplierChartInfo>> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The as-cast leaves the field null when the passed object is of any other type.
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchaseAggregateBySupplierChartInfo>>;
        }

        public override DataSet GetData()
        {
            var dataSet = new DataSet();
            var dataTable = new DataTable();
            dataTable.TableName = "详细信息";
            var columns = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var column in columns)
            {
                dataTable.Columns.Add(column);
            }
            var rownoList = new List<string>();
            foreach (var info in _currentInfo.Second)
            {
                // Rows follow first appearance, so supplier numbers S1, S2, S1 give two rows, and
                // S1's row keeps the first name seen.
                if (!rownoList.Any(x => x == info.SupplierNo))
                {
                    rownoList.Add(info.SupplierNo);
                    // Only the first column gets a value.
                    dataTable.Rows.Add(new object[] { 
                                  info.SupplierName});
                }
            }
            dataSet.Tables.Add(dataTable);

            var detailTable = new DataTable();
            detailTable.TableName = "基本信息";
            var detailheader = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var header in detailheader)
            {
                detailTable.Columns.Add(header);
            }
            // The single row fills only the first title column with the tuple's string.
            detailTable.Rows.Add(new object[] {_currentInfo.First});
            dataSet.Tables.Add(detailTable);
            return dataSet;
        }

    }
}
