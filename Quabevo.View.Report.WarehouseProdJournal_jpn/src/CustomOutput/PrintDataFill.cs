/*
 * Builds the DataSet that a print template reads, from a six-field tuple handed in at
 * construction. GetData makes a detail table with one column per field that the module metadata
 * lists, and then writes one row per record in the tuple's list, subtotal rows included. It also
 * makes a second table with a single row: the interval text and the four totals taken from the
 * tuple's other fields.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.WarehouseProdJournal_jpn.CustomOutput
{
    /// <summary>
    /// 库存变动记录的打印数据：“详细信息”表按模块字段顺序每行一条出入库记录（含小计行），“基本信息”表一行统计区间与出入库合计
    /// </summary>
    public class PrintDataFill : PrintDataFillBase
    {
        public CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal> _currentInfo;

        public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            // The "as" cast gives null for any object that is not this exact tuple type, so
            // GetData needs the six-field tuple.
            _currentInfo = currentInfo as CommonTuple<string, IList<WarehouseFlowDetailInfo>, double, decimal, double, decimal>;
        }

        public override DataSet GetData()
        {
            var ds = new DataSet();
            var dt = new DataTable { TableName = "详细信息" };
            // The metadata list sets both the column order and which fields appear in the table.
            // One table shape serves all four module types.
            var fields = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var field in fields)
            {
                switch (field)
                {
                    case "入库数量":
                    case "入库单价":
                    case "入库金额":
                    case "出库数量":
                    case "出库单价":
                    case "出库金额":
                        // Only the six enter and out figures are typed double. Every other column
                        // keeps the default string type.
                        dt.Columns.Add(field, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(field);
                        break;
                }
            }
            // 字段名对应取值，行按模块字段顺序填写，四种版式（默认、按物品、按项目、按月份）共用
            foreach (var info in _currentInfo.Second)
            {
                var values = new Dictionary<string, object>
                {
                    { "月份", info.BillMonth },
                    { "日期", info.BillDate },
                    { "类型", info.BusinessType },
                    { "单号", info.BillCustomNo },
                    { "物品编号", info.ProdCustomNo },
                    { "物品名称", info.ProdName },
                    { "规格型号", info.DescItem },
                    { "单位", info.Unit },
                    { "物品自定义字段1", info.ProdPropValue1 },
                    { "物品自定义字段2", info.ProdPropValue2 },
                    { "物品自定义字段3", info.ProdPropValue3 },
                    { "物品自定义字段4", info.ProdPropValue4 },
                    { "物品自定义字段5", info.ProdPropValue5 },
                    { "入库方", info.EnterName },
                    { "入库数量", info.EnterQuantity },
                    { "入库单价", info.EnterUnitPrice },
                    { "入库金额", info.EAmount },
                    { "入库物品备注", info.EnterProdRemark },
                    { "出库对象", info.OutName },
                    { "出库数量", info.OutQuantity },
                    { "出库单价", info.OutUnitPrice },
                    { "出库金额", info.OAmount },
                    { "出库物品备注", info.OutProdRemark },
                    { "项目", info.ProjectName }
                };
                // Values are picked by field name in metadata order. A field with no entry in the
                // map gets null, which leaves the cell at its default.
                dt.Rows.Add(fields.Select(f => values.ContainsKey(f) ? values[f] : null).ToArray());
            }
            ds.Tables.Add(dt);

            var dtTitle = new DataTable { TableName = "基本信息" };
            foreach (var title in TableMataData.LoadTableMataDataTitles(ModuleType))
            {
                switch (title)
                {
                    case "合计入库数量":
                    case "合计入库金额":
                    case "合计出库数量":
                    case "合计出库金额":
                        dtTitle.Columns.Add(title, typeof(double));
                        break;
                    default:
                        dtTitle.Columns.Add(title);
                        break;
                }
            }
            // Values go in by position: interval text, enter quantity, enter amount, out quantity,
            // out amount. The metadata titles must therefore list the columns in that order.
            dtTitle.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth, _currentInfo.Fifth, _currentInfo.Sixth);
            ds.Tables.Add(dtTitle);
            return ds;
        }
    }
}
