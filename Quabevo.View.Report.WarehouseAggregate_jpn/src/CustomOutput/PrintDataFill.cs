/*
 * Turns the current info tuple into a print DataSet: a detail table with one row per item in the
 * tuple's list, its columns in the order TableMataData gives for the module, and a one-row header
 * table holding the first value and six totals. Numeric columns are typed double and the rest take
 * DataTable's default string type.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.WarehouseAggregate_jpn.CustomOutput
{
    /// <summary>
    /// 出入库汇总的打印数据：“详细信息”表按模块字段顺序每行一个物品，“基本信息”表一行统计区间与各项合计
    /// </summary>
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Holds the header value first, the item list second and six totals after; the constructor
        /// casts with as, so any other object leaves it null, and GetData needs it non-null.
        /// </summary>
        public CommonTuple<string, IList<WarehouseProdAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal> _currentInfo;

        public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as CommonTuple<string, IList<WarehouseProdAggregateInfo>, decimal, decimal, decimal, decimal, decimal, decimal>;
        }

        public override DataSet GetData()
        {
            var ds = new DataSet();
            var dt = new DataTable { TableName = "详细信息" };
            var fields = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var field in fields)
            {
                // The listed count, quantity, price and amount fields get double columns; every
                // other field, the custom fields included, gets a string column.
                switch (field)
                {
                    case "期初结存数量":
                    case "入库次数":
                    case "入库数量":
                    case "入库均价":
                    case "入库金额":
                    case "出库次数":
                    case "出库数量":
                    case "出库均价":
                    case "出库金额":
                    case "期末结存数量":
                        dt.Columns.Add(field, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(field);
                        break;
                }
            }
            foreach (var info in _currentInfo.Second)
            {
                var values = new Dictionary<string, object>
                {
                    { "物品编号", info.ProdCustomNo },
                    { "物品名称", info.ProdName },
                    { "规格型号", info.DescItem },
                    { "单位", info.Unit },
                    { "物品自定义字段1", info.ProdPropValue1 },
                    { "物品自定义字段2", info.ProdPropValue2 },
                    { "物品自定义字段3", info.ProdPropValue3 },
                    { "物品自定义字段4", info.ProdPropValue4 },
                    { "物品自定义字段5", info.ProdPropValue5 },
                    { "期初结存数量", info.PreQuantity },
                    { "入库次数", info.ENumber },
                    { "入库数量", info.EnterQuantity },
                    { "入库均价", AveragePrice(info.EAmount, info.EnterQuantity) },
                    { "入库金额", info.EAmount },
                    { "出库次数", info.ONumber },
                    { "出库数量", info.OutQuantity },
                    { "出库均价", AveragePrice(info.OAmount, info.OutQuantity) },
                    { "出库金额", info.OAmount },
                    { "期末结存数量", info.AftQuantity }
                };
                // Values follow the module's field order; a field with no entry gets null, which
                // Rows.Add treats as the column's default.
                dt.Rows.Add(fields.Select(f => values.ContainsKey(f) ? values[f] : null).ToArray());
            }
            ds.Tables.Add(dt);

            var dtTitle = new DataTable { TableName = "基本信息" };
            foreach (var title in TableMataData.LoadTableMataDataTitles(ModuleType))
            {
                // Titles starting with 合计 are numeric.
                if (title.StartsWith("合计"))
                {
                    dtTitle.Columns.Add(title, typeof(double));
                }
                else
                {
                    dtTitle.Columns.Add(title);
                }
            }
            // Values are positional: the titles must list the first value and then the six totals
            // in this order, and a title list shorter than seven columns makes Rows.Add throw.
            dtTitle.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth, _currentInfo.Fifth,
                _currentInfo.Sixth, _currentInfo.Seventh, _currentInfo.Eighth);
            ds.Tables.Add(dtTitle);
            return ds;
        }

        /// <summary>
        /// 金额除以数量；数量为空或为零时无均价
        /// </summary>
        private static decimal? AveragePrice(decimal? amount, decimal? quantity)
        {
            if (amount == null || quantity == null || quantity == 0)
            {
                return null;
            }
            // An unrounded decimal quotient: 100 over 8 gives 12.5.
            return amount / quantity;
        }
    }
}
