/*
 * Builds the DataSet a print template reads: a detail table with one row per distinct product, and
 * an info table with a single row holding the report's string value. The constructor casts the
 * passed-in object to a pair of a string and a list of chart rows, and GetData reads both parts,
 * so it needs that cast to have succeeded.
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
        public CommonTuple<string, IList<PurchaseAggregateByProdChartInfo>> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel) :
            base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // An "as" cast gives null when currentInfo is any other type.
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchaseAggregateByProdChartInfo>>;
        }

        public override DataSet GetData()
        {
            DataSet ds = new DataSet();
            DataTable dataTableDetail = new DataTable();
            dataTableDetail.TableName = "详细信息";
            // Column names come from the module's metadata, and each added row fills the first
            // four columns by position.
            List<string> lstDetailsColumn = Quabevo.Data.Service.Base.TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var columnName in lstDetailsColumn)
            {
                dataTableDetail.Columns.Add(columnName);
            }

            List<string> tmpNo = new List<string>();
            foreach (var info in _currentInfo.Second)
            {
                // Rows are kept by first ProdNo seen, so rows P1, P2, P1 give two detail rows.
                if (!tmpNo.Any(x => x == info.ProdNo))
                {
                    tmpNo.Add(info.ProdNo);
                    dataTableDetail.Rows.Add(info.ProdCustomNo, info.ProdName, info.DescItem, info.Unit);
                }
            }
            ds.Tables.Add(dataTableDetail);
            DataTable dataTableInfo = new DataTable();
            dataTableInfo.TableName = "基本信息";
            List<string> lstInfoColumn = Quabevo.Data.Service.Base.TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var columnName in lstInfoColumn)
            {
                dataTableInfo.Columns.Add(columnName);
            }
            // Only First is supplied, so it fills the first title column.
            dataTableInfo.Rows.Add(_currentInfo.First);
            ds.Tables.Add(dataTableInfo);
            return ds;
        }
    }
}
