/*
 * Builds the print data for the outbound sales detail report as a DataSet of two tables. The
 * detail table takes its columns from the module's field list and gets one row per entry in the
 * tuple's second item. The summary table takes its columns from the module's title list and gets a
 * single row from the tuple's first, third and fourth items. Both column sets come from
 * TableMataData for the same ModuleType, so that list decides which columns exist and in what
 * order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.SaleOutwareDetailBasic_jpn.CustomOutput
{
    /// <summary>
    /// 销售出库明细的打印数据：“详细信息”表按模块字段顺序每行一条出库明细（含小计行），“基本信息”表一行统计区间与合计
    /// </summary>
    public class PrintDataFill : PrintDataFillBase
    {
        public CommonTuple<string, IList<SaleOutwareDetailDetailInfo>, double, decimal> _currentInfo;

        public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            // The cast yields null when currentInfo is any other type.
            _currentInfo = currentInfo as CommonTuple<string, IList<SaleOutwareDetailDetailInfo>, double, decimal>;
        }

        public override DataSet GetData()
        {
            var ds = new DataSet();
            var dt = new DataTable { TableName = "详细信息" };
            var fields = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var field in fields)
            {
                // Only the three numeric fields are typed double. Every other column keeps
                // DataColumn's default string type.
                switch (field)
                {
                    case "数量":
                    case "单价":
                    case "销售金额":
                        dt.Columns.Add(field, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(field);
                        break;
                }
            }
            // 字段名对应取值，行按模块字段顺序填写，三种版式（默认、按物品、按客户）共用
            foreach (var info in _currentInfo.Second)
            {
                var values = new Dictionary<string, object>
                {
                    { "日期", info.BillDate },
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
                    { "数量", info.Quantity },
                    { "单价", info.UnitPrice },
                    { "销售金额", info.Amount },
                    { "出库物品备注", info.Remarks },
                    { "客户", info.CustomerName },
                    { "联系人", info.CustomerContacterName },
                    { "联系电话", info.CustomerTelNo },
                    { "项目", info.ProjectName },
                    { "经办人", info.OurContacterName }
                };
                // Values are laid out in the same order as fields, which is also the column order.
                // A field with no entry in the map gets null, so its cell is left empty. For
                // example, fields 日期, an unknown name and 数量 give { BillDate, null, Quantity }.
                dt.Rows.Add(fields.Select(f => values.ContainsKey(f) ? values[f] : null).ToArray());
            }
            ds.Tables.Add(dt);

            var dtTitle = new DataTable { TableName = "基本信息" };
            foreach (var title in TableMataData.LoadTableMataDataTitles(ModuleType))
            {
                switch (title)
                {
                    case "合计数量":
                    case "合计销售金额":
                        dtTitle.Columns.Add(title, typeof(double));
                        break;
                    default:
                        dtTitle.Columns.Add(title);
                        break;
                }
            }
            // Values fill columns by position, so First, Third and Fourth go into the first three
            // title columns in that order. Second, the detail list, is not repeated here.
            dtTitle.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth);
            ds.Tables.Add(dtTitle);
            return ds;
        }
    }
}
