/*
 * Builds the data set that a print or custom-output template reads for the purchase entry price
 * trend report. The constructor keeps the tuple passed in as the current info. GetData then builds
 * two tables whose column names come from table metadata for the module type. The first table gets
 * one row per record in the tuple's list, with fields in a fixed order. The second table gets a
 * single row holding the tuple's string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Base;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Item1 fills the single row of the second table and Item2 the rows of the first; the
        /// field is null when the constructor receives any other kind of object, and GetData relies
        /// on it being set.
        /// </summary>
        public Tuple<string, IList<PurchaseEnterwarehousePriceTrendBasicInfo>> _currentInfo;

        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as Tuple<string, IList<PurchaseEnterwarehousePriceTrendBasicInfo>>;
        }

        public override DataSet GetData()
        {
            DataSet dataSet = new DataSet();
            DataTable table = new DataTable();
            table.TableName = "详细信息";
            // Columns are created in the order of this metadata list, so that order must line up
            // with the fourteen positional values added for each record below.
            List<string> detailTitleList = TableMataData.LoadTableMataDataFields(this.ModuleType);
            foreach (var item in detailTitleList)
            {
                switch (item)
                {
                    case "数量":
                        {
                            // Quantity and price columns are typed as double so the table converts
                            // and holds them as numbers; every other column defaults to string.
                            table.Columns.Add(item, typeof(double));
                            break;
                        }
                    case "单价":
                        {
                            table.Columns.Add(item, typeof(double));
                            break;
                        }
                    default:
                        {
                            table.Columns.Add(item);
                            break;
                        }
                }
            }
            int number = 1;
            foreach (var s in _currentInfo.Item2)
            {
                // Values are matched to columns by position: Rows.Add throws if the metadata
                // yields fewer than fourteen columns, and any extra columns stay empty.
                table.Rows.Add(s.ProdCustomNo, s.ProdName, s.DescItem, s.Unit, s.ProdPropValue1, s.ProdPropValue2, s.ProdPropValue3, s.ProdPropValue4, s.ProdPropValue5, s.EnterDate, s.SupplierName, s.EnterQuantity, s.UnitPrice, s.ProjectName);
                number++;
            }
            dataSet.Tables.Add(table);

            //自定义
            DataTable basicDataTable = new DataTable();
            basicDataTable.TableName = "基本信息";
            List<string> titleList = TableMataData.LoadTableMataDataTitles(this.ModuleType);
            foreach (var item in titleList)
            {
                switch (item)
                {
                    case "":
                        {
                            basicDataTable.Columns.Add(item, typeof(double));
                            break;
                        }
                    default:
                        {
                            basicDataTable.Columns.Add(item);
                            break;
                        }
                }
            }
            // Only the first title column receives a value, the tuple's string; any further title
            // columns are left empty.
            basicDataTable.Rows.Add(_currentInfo.Item1);

            dataSet.Tables.Add(basicDataTable);
            return dataSet;
        }
    }
}
