/*
 * Builds the DataSet that the spreadsheet export fills from: a "详细信息" table with one row per
 * WarehouseAmountAggregateInfo, and a one-row "基本信息" table holding a label and eight totals.
 * Column names and their order come from TableMataData for the module type. Listed quantity, cost
 * and amount headers get double columns and every other header a string column. Rows are added as
 * positional object arrays, so the metadata field order must match the order of values in each
 * array.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.WarehouseAmountAggregateBasic.CustomOutput
{
    public class PrintDataFill : Report.CustomOutput.PrintDataFillBase
    {
        /// <summary>
        /// Slot layout: First is the interval label, Second the detail rows, Third through Tenth
        /// the eight totals. Built by the view model's InitCurrentInfoForXls.
        /// </summary>
        public CommonTuple<string, IList<WarehouseAmountAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;

        public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            // The `as` cast yields null when the passed object is not this exact tuple type, and
            // GetData then throws when it dereferences _currentInfo.
            _currentInfo = currentInfo as CommonTuple<string, IList<WarehouseAmountAggregateInfo>, decimal, decimal, decimal,
                            decimal, decimal, decimal, decimal, decimal>;
        }

        /// <summary>
        /// 获取数据信息
        /// </summary>
        /// <returns></returns>
        public override DataSet GetData()
        {
            #region
            var ds = new DataSet();
            var dt = new DataTable();
            dt.TableName = "详细信息";
            // Every field becomes a column in metadata order, and Rows.Add below fills columns by
            // index, not by name.
            var tabDatafields = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var field in tabDatafields)
            {
                switch (field)
                {
                    //数量
                    case "期初结存数量":
                    case "期初单位成本":

                    //金额
                    case "期初结存金额":
                    case "入库数量":
                    case "入库金额":
                    case "出库数量":
                    case "出库成本金额":
                    case "期末结存数量":
                    case "期末单位成本":
                    case "期末结存金额":
                        // Only headers named in these cases are numeric, and any header not listed
                        // falls to the string column below.
                        dt.Columns.Add(field, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(field);
                        break;
                }
            }

            var i = 1;
            foreach (var info in _currentInfo.Second as IList<WarehouseAmountAggregateInfo>)
            {
                // The array holds 19 values; if the metadata yields fewer columns, Rows.Add throws
                // an ArgumentException.
                dt.Rows.Add(new object[]
                {
                    info.ProdCustomNo, info.ProdName, info.DescItem, info.Unit,
                    info.ProdPropValue1, info.ProdPropValue2, info.ProdPropValue3, info.ProdPropValue4, info.ProdPropValue5,
                    info.PreQuantity, info.PreUnitCost, info.PreAmount, info.EnterQuantity, info.EnterAmount, info.OutQuantity,
                    info.OutCostAmount, info.AftQuantity, info.AftUnitCost, info.AftAmount
                });
                i++;
            }
            ds.Tables.Add(dt);
            #endregion

            #region
            //*****基本信息
            var dtTitle = new DataTable();
            dtTitle.TableName = "基本信息";
            // Title headers follow the same rule: "合计" totals are typed double, the rest are
            // strings.
            var datafields = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var field in datafields)
            {
                switch (field)
                {
                    case "合计期初结存数量":
                    case "合计期初结存金额":
                    case "合计入库数量":
                    case "合计入库金额":
                    case "合计出库数量":
                    case "合计出库成本金额":
                    case "合计期末结存数量":
                    case "合计期末结存金额":
                        dtTitle.Columns.Add(field, typeof(double));
                        break;
                    default:
                        dtTitle.Columns.Add(field);
                        break;
                }
            }
            // The row skips Second (the detail list), leaving nine values: the label first, then
            // the eight totals in slot order.
            dtTitle.Rows.Add(new object[] { _currentInfo.First, _currentInfo.Third, _currentInfo.Fourth, _currentInfo.Fifth, _currentInfo.Sixth, _currentInfo.Seventh, _currentInfo.Eighth, _currentInfo.Nineth, _currentInfo.Tenth });
            ds.Tables.Add(dtTitle);
            #endregion

            return ds;
        }
    }
}
