/*
 * Builds a two-table DataSet for the spreadsheet export of enter-warehouse trace rows, using the
 * tuple the report view model passes in. GetData turns the tuple's Second list into a detail
 * table, one row per record, with columns named by the module's field metadata. It turns the First
 * string into a one-row header table, with columns named by the title metadata. Some header names
 * in each table get double columns, so the spreadsheet holds numbers there.
 */
using System.Collections.Generic;
using System.Data;

using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Report.CustomOutput;
using System.Linq;
using Quabevo.Data.Service.Base;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.Report.PurchaseEnterwarehouseTraceBasic.CustomOutput
{
    public class EnterwareHousePrintDataFill : PrintDataFillBase
    {
        public CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>>
            _currentInfo;

        public EnterwareHousePrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel) :
            base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The passed object must be this exact tuple type; the as-cast leaves the field null
            // for any other type, and GetData reads it unchecked.
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>>;

        }

        public override DataSet GetData()
        {
            DataSet dls = new DataSet();
            var prodDt = new DataTable();
            prodDt.TableName = "详细信息";

            var prodDataHeaders = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var prodDataHeader in prodDataHeaders)
            {
                // Three headers are typed double here, one more than in the price trend export;
                // other columns default to string.
                switch (prodDataHeader)
                {
                    case "数量":
                    case "单价":
                    case "入库金额":
                        prodDt.Columns.Add(prodDataHeader, typeof(double));
                        break;
                    default:
                        prodDt.Columns.Add(prodDataHeader);
                        break;
                }
            }
            int i = 1;
            foreach (var prod in _currentInfo.Second)
            {
                // Values are matched to columns by position, so the field metadata must list these
                // fifteen values in this order. More values than columns makes Rows.Add throw.
                // Only fifteen values are supplied, so any metadata column after ProjectName stays
                // DBNull.
                prodDt.Rows.Add(prod.ProdCustomNo
                    , prod.ProdName
                    , prod.DescItem
                    , prod.Unit
                    , prod.ProdPropValue1
                    , prod.ProdPropValue2
                    , prod.ProdPropValue3
                    , prod.ProdPropValue4
                    , prod.ProdPropValue5
                     , prod.Date
                    , prod.BillNo
                    , prod.SupplierName
                    , prod.Quantity
                    , prod.UnitPrice
                    , prod.ProjectName
                    );
                i = i + 1;
            }
            dls.Tables.Add(prodDt);
            var saleDt = new DataTable();
            saleDt.TableName = "基本信息";

            var prodParameterHeaders = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var prodParameterHeader in prodParameterHeaders)
            {
                // Two total headers in the header table are typed double; every other title column
                // defaults to string.
                switch (prodParameterHeader)
                {
                    case "采购总金额":
                    case "合计入库金额":
                        saleDt.Columns.Add(prodParameterHeader, typeof(double));
                        break;
                    default:
                        saleDt.Columns.Add(prodParameterHeader);
                        break;
                }
            }

            // One value fills only the first title column with the summary text; the double-typed
            // total columns and the rest stay DBNull.
            saleDt.Rows.Add(_currentInfo.First);

            dls.Tables.Add(saleDt);
            return dls;
        }
    }
}
