/*
 * Turns the tuple built by the report view model into a DataSet with two tables for spreadsheet
 * export. The detail table gets one row per SaleSummaryInfo, and the header table gets one row
 * holding the period label and three totals. Column names come from TableMataData for the module
 * type. Values are added by position, so the order of the metadata fields and titles must match
 * the order of the object arrays below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.SaleAggregateByProductBasic_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// This is null when the constructor argument is not exactly this tuple type, and GetData
        /// then fails on the first member access.
        /// </summary>
        public CommonTuple<string, IList<SaleSummaryInfo>, double, double, decimal> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, Object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as CommonTuple<string, IList<SaleSummaryInfo>, double, double, decimal>;
        }

        public override System.Data.DataSet GetData()
        {
            System.Data.DataSet ds = new System.Data.DataSet();

            System.Data.DataTable dt = new System.Data.DataTable();
            dt.TableName = "详细信息";
            // The four sales measure columns are typed double so the sheet gets numbers; every
            // other column keeps the DataTable default of string.
            var curentBasics = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (string basic in curentBasics)
            {
                switch (basic)
                {
                    case "销售次数":
                    case "销售数量":
                    case "销售均价":
                    case "销售金额":
                        dt.Columns.Add(basic, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(basic);
                        break;
                }
            }
            var curIndex = 1;
            // An empty Second list still yields a table with all its columns but no rows.
            foreach (SaleSummaryInfo item in _currentInfo.Second)
            {
                // The 13 values are matched to columns by position; DataRowCollection.Add throws
                // if the array is longer than the column count.
                dt.Rows.Add(new Object[]
                {
                    item.ProdCustomNo,
                    item.ProdName,   
                    item.DescItem,
                    item.Unit,
                    item.ProdPropValue1,
                    item.ProdPropValue2, 
                    item.ProdPropValue3,
                    item.ProdPropValue4, 
                    item.ProdPropValue5,
                    item.BillCount,  
                    item.Quantity,
                    item.AvgragePrice,
                    item.Amount,
                });
                curIndex++;
            }
            ds.Tables.Add(dt);
            System.Data.DataTable dtb = new System.Data.DataTable();
            dtb.TableName = "基本信息";

            // These are the titles of the header table; three total columns are typed double, the
            // same way as the detail measures.
            var basics = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (string basic in basics)
            {
                switch (basic)
                {
                    case "合计销售次数":
                    case "合计销售数量":
                    case"合计销售金额":
                        dtb.Columns.Add(basic, typeof(double));
                        break;
                    default:
                        dtb.Columns.Add(basic);
                        break;
                
                }
            }
            // Second is skipped because the list already fills the detail table; the period label,
            // sale count total, quantity total and amount total fill columns one to four in that
            // order.
            dtb.Rows.Add(new Object[]
                {
                    _currentInfo.First, 
                    _currentInfo.Third, 
                    _currentInfo.Fourth,
                    _currentInfo.Fifth, 
                });
            ds.Tables.Add(dtb);

            return ds;
        }
    }
}
