/*
 * Turns the fetch-outware data handed to the constructor into a two-table DataSet for printing.
 * GetData builds a detail table whose columns come from the metadata for ModuleType, adding one
 * row per detail record with the values ordered by which of four module types is active. It then
 * builds a one-row header table from the tuple's First, Third and Fourth values. Both tables take
 * their column lists from metadata, so every positional row must follow that column order.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.FetchOutwareDetail_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Set in the constructor: Second supplies the detail rows, while First, Third and Fourth
        /// fill the single header row in that order.
        /// </summary>
        public CommonTuple<string, IList<FetchOutwareDetailDetailInfo>, double, decimal> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The 'as' cast leaves the field null when currentInfo is not this exact tuple type,
            // and GetData then throws on its first read of Second, so callers must pass this
            // tuple.
            _currentInfo = currentInfo as CommonTuple<string, IList<FetchOutwareDetailDetailInfo>, double, decimal>;
        }
        public override DataSet GetData()
        {
            var _dataSet = new DataSet();
            var _tableDT = new DataTable();
            _tableDT.TableName = "详细信息";
            //确定列名
            var list = TableMataData.LoadTableMataDataFields(ModuleType);
            // Columns are added in metadata order; the three listed names become double columns so
            // their cells hold numbers, and every other column keeps the default string type.
            foreach (var item in list)
            {
                switch (item)
                {
                    case "单价":
                    case "数量":
                    case "金额":
                        _tableDT.Columns.Add(item, typeof(double));
                        break;
                    default:
                        _tableDT.Columns.Add(item);
                        break;
                }
            }
            //添加数据
            foreach (var info in _currentInfo.Second)
            {
                // Rows.Add fills columns by position, so each case lists its values in the column
                // order expected for its module type; a value list longer than the column count
                // makes Rows.Add throw. A module type not matched here adds no rows, leaving a
                // table with columns only.
                switch (ModuleType)
                {
                    //领用申请汇总（按客户汇总）
                    case ModuleType.Report_FetchOutwareDetail:
                        _tableDT.Rows.Add(
                            info.BillDate,
                            info.BillCustomNo,
                            info.ProdCustomNo,
                            info.ProdName,
                            info.DescItem,
                            info.Unit,
                            info.ProdPropValue1,
                            info.ProdPropValue2,
                            info.ProdPropValue3,
                            info.ProdPropValue4,
                            info.ProdPropValue5,
                            info.Quantity,
                            info.UnitPrice,
                            info.Amount,
                            info.Remarks,
                            info.UseDepartment,
                            info.UsePerson,
                            info.ProjectName,
                            info.OurContacterName);
                        break;
                    case ModuleType.Report_FetchOutwareDetailOfProd:
                        _tableDT.Rows.Add(
                            info.ProdCustomNo,
                            info.ProdName,
                            info.DescItem,
                            info.Unit,
                            info.ProdPropValue1,
                            info.ProdPropValue2,
                            info.ProdPropValue3,
                            info.ProdPropValue4,
                            info.ProdPropValue5,
                            info.BillDate,
                            info.BillCustomNo,
                            info.Quantity,
                            info.UnitPrice,
                            info.Amount,
                            info.Remarks,
                            info.UseDepartment,
                            info.UsePerson,
                            info.ProjectName,
                            info.OurContacterName);
                        break;
                    case ModuleType.Report_FetchOutwareDetailOfDepartment:
                        // In this layout and the employee one, a null or zero quantity is stored
                        // as null, so the cell stays empty instead of showing 0; Quantity 0 gives
                        // an empty cell, while 3 gives 3.
                        _tableDT.Rows.Add(
                            info.UseDepartment,
                            info.UsePerson,
                            info.BillDate,
                            info.BillCustomNo,
                            info.ProdCustomNo,
                            info.ProdName,
                            info.DescItem,
                            info.Unit,
                            info.ProdPropValue1,
                            info.ProdPropValue2,
                            info.ProdPropValue3,
                            info.ProdPropValue4,
                            info.ProdPropValue5,
                            info.Quantity == null || info.Quantity == 0 ? null : info.Quantity,
                            info.UnitPrice,
                            info.Amount,
                            info.Remarks,
                            info.ProjectName,
                            info.OurContacterName);
                        break;
                    case ModuleType.Report_FetchOutwareDetailOfEmployee:
                        // Same values as the department layout, with UsePerson and UseDepartment
                        // swapped at the front of the row.
                        _tableDT.Rows.Add(
                            info.UsePerson,
                            info.UseDepartment,
                            info.BillDate,
                            info.BillCustomNo,
                            info.ProdCustomNo,
                            info.ProdName,
                            info.DescItem,
                            info.Unit,
                            info.ProdPropValue1,
                            info.ProdPropValue2,
                            info.ProdPropValue3,
                            info.ProdPropValue4,
                            info.ProdPropValue5,
                            info.Quantity == null || info.Quantity == 0 ? null : info.Quantity,
                            info.UnitPrice,
                            info.Amount,
                            info.Remarks,
                            info.ProjectName,
                            info.OurContacterName);
                        break;
                    default:
                        break;
                }
            }
            _dataSet.Tables.Add(_tableDT);
            //表头信息表
            var _tableTitle = new DataTable();
            _tableTitle.TableName = "基本信息";
            //确定列名
            var list1 = TableMataData.LoadTableMataDataTitles(ModuleType);
            // Only the two listed total names become double columns; the rest default to string.
            foreach (var item in list1)
            {
                switch (item)
                {
                    case "合计数量":
                    case "合计领用金额":
                        _tableTitle.Columns.Add(item, typeof(double));
                        break;
                    default:
                        _tableTitle.Columns.Add(item);
                        break;
                }
            }
            // The header table gets exactly one row, with First, Third and Fourth going into the
            // first three title columns in that order.
            _tableTitle.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth);
            _dataSet.Tables.Add(_tableTitle);

            // The returned set holds the detail table first and the header table second.
            return _dataSet;
        }
    }
}
