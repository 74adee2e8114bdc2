/*
 * Checks the DataSet that the sale-order and stock-in print fills build from a bill, its customer
 * or supplier and a flat list of custom-property definitions. Each test builds entities in memory,
 * calls GetData, and reads cells from the line table "详细信息" and the single-row header table "基本信息"
 * by column name. The custom-property columns take their names from the definitions, and the
 * suffix on each name depends on its module type. The stock-in test also writes the header's
 * custom fields into a spreadsheet template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.View.PrintData;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's print data fill for a sale order (PrintData/SaleOrderBillPrintDataFill): the DataSet a print template is
    /// filled from, laid out by 064's template metadata with the user's custom properties.
    /// </summary>
    public class PrintDataTests
    {
        /// <summary>
        /// Builds one definition per name, keeping the order the names are given in, all with the
        /// same module type.
        /// </summary>
        private static List<CustomPropInfo> Props(CustomPropType type, params string[] names)
        {
            return names.Select(n => new CustomPropInfo { ModuleType = type, PropName = n }).ToList();
        }

        [Fact]
        public void SaleOrderGetData_FillsLinesAndHeaderWithTotalsAndCustomProps()
        {
            var bill = new SaleOrderBillInfo
            {
                BillCustomNo = "SO-7", SaleOrderDate = new DateTime(2024, 3, 5), CustomerName = "ACME", ReceiverDetailAddress = "Dock 4",
                AggregateAmount = 1005.30m, PropValue1 = "urgent", PropValue2 = "C-12", PropValue3 = "Lee", PropValue4 = "x4", PropValue5 = "x5",
                UIProdInfos = new ObservableCollection<ProdInfoOfSaleOrder>
                {
                    new ProdInfoOfSaleOrder { ProdCustomNo = "A01", ProdName = "Bolt", Quantity = 3, UnitPrice = 300m, Amount = 900m, PropValue1 = "red" },
                    new ProdInfoOfSaleOrder { ProdCustomNo = "B01", ProdName = "Nut", Amount = 5.30m },
                    new ProdInfoOfSaleOrder { ProdCustomNo = "C01", ProdName = "Washer", Quantity = 4, UnitPrice = 25m, Amount = 100m },
                },
            };
            var customer = new CustomerInfo { PropValue1 = "gold" };
            // Rebuilds the definitions with different sale-order names on each call, so the same
            // bill and customer can be filled again under another header layout.
            Func<string[], DataSet> getData = saleProps =>
            {
                var props = Props(CustomPropType.ProdCustomPropInfo, "颜色", "P2", "P3", "P4", "P5")
                    .Concat(Props(CustomPropType.CustomerCustomPropInfo, "等级", "C2", "C3", "C4", "C5"))
                    .Concat(Props(CustomPropType.SaleCustomPropInfo, saleProps)).ToList();
                return new SaleOrderBillPrintDataFill<SaleOrderBillInfo>(bill, customer, props, null).GetData();
            };

            var set = getData(new[] { "备注", "合同号", "业务员" });
            var lines = set.Tables["详细信息"].Rows;
            Assert.Equal(3, lines.Count);
            // The second line has no quantity or unit price set, so those cells come out as 0d.
            // The line number is the 1-based string "2", and money is stored as double.
            Assert.Equal(new object[] { "2", "B01", "Nut", 0d, 0d, 5.3d }, new[] { "行号", "物品编号", "物品名称", "数量", "单价", "金额" }.Select(c => lines[1][c]));
            // Product custom columns are named with the "(物品自定义)" suffix.
            Assert.Equal("red", lines[0]["颜色(物品自定义)"]);
            var head = set.Tables["基本信息"].Rows.Cast<DataRow>().Single();
            Assert.Equal("SO-7", head["单号"]);
            Assert.Equal("2024-03-05", head["销售日期"]);
            Assert.Equal("gold", head["等级(客户自定义)"]);
            Assert.Equal("Dock 4", head["交货地址"]);
            // This is 1005.30 written in Chinese financial numerals, prefixed with a label.
            Assert.Equal("总金额：壹仟零伍元叁角整", head["订单总金额大写"]);
            Assert.Equal(1005.3d, head["订单总金额小写"]);
            // Only "备注" gets the "(自定义)" suffix. The other two sale-order props keep their plain
            // names, and they take PropValue1 to PropValue3 in order.
            Assert.Equal(new object[] { "urgent", "C-12", "Lee" }, new[] { "备注(自定义)", "合同号", "业务员" }.Select(c => head[c]));
            // 3 + 0 + 4 = 7, because the quantity the Nut line leaves unset counts as zero.
            Assert.Equal(7d, head["销售数量合计"]);
            // 1005.30 / 7 = 143.6142…, which is held as a string with three decimals.
            Assert.Equal("143.614", head["销售均价"]);

            // With five sale names, S1 maps to PropValue1 and S5 to PropValue5, and the quantity
            // total stays the same.
            head = getData(new[] { "S1", "S2", "S3", "S4", "S5" }).Tables["基本信息"].Rows[0];
            Assert.Equal(new object[] { "urgent", "x5", 7d }, new[] { "S1", "S5", "销售数量合计" }.Select(c => head[c]));
        }

        [Fact]
        public void StockInPrint_PurchaseReceiptFillsSupplierFieldsAndTemplateGetsHeaderFields()
        {
            var bill = new EnterWarehouseBillInfo
            {
                EnterType = EnterType.PurchaseEnter, BillCustomNo = "RK-3", SupplierName = "Acme", AggregateAmount = 60m,
                PropValue1 = "批次A", PropValue2 = "b", PropValue3 = "c",
                UIProdInfos = new ObservableCollection<ProdInfoOfEnterWarehouse>
                {
                    new ProdInfoOfEnterWarehouse { ProdCustomNo = "A01", ProdName = "Bolt", Quantity = 4, UnitPrice = 15m, Amount = 60m, PropValue1 = "red" },
                },
            };
            var props = Props(CustomPropType.ProdCustomPropInfo, "颜色", "P2", "P3", "P4", "P5")
                .Concat(Props(CustomPropType.SupplierCustomPropInfo, "等级", "S2", "S3", "S4", "S5"))
                .Concat(Props(CustomPropType.EnterWareCustomPropInfo, "批次", "E2", "E3")).ToList();
            // The third argument is null here, while the supplier carries the supplier-prop
            // values.
            var fill = new EnterWarehouseBillPrintDataFill<EnterWarehouseBillInfo>(bill, new SupplierInfo { PropValue1 = "gold" }, null, props, null);

            var set = fill.GetData();
            var line = set.Tables["详细信息"].Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "A01", 4d, "red" }, new[] { "物品编号", "数量", "颜色(物品自定义)" }.Select(c => line[c]));
            var head = set.Tables["基本信息"].Rows.Cast<DataRow>().Single();
            // The stock-in prop "批次" keeps its plain name, the supplier prop gets "(供应商自定义)", and
            // the quantity total is the single line's 4.
            Assert.Equal(new object[] { "RK-3", "Acme", "gold", "批次A", 4d }, new[] { "单号", "供应商", "等级(供应商自定义)", "批次", "入库数量合计" }.Select(c => head[c]));

            // The system template gets one header row per stock-in custom field.
            var spread = new GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet();
            fill.AddCustomField(spread, "系统模板");
            // Expects the three stock-in custom-prop names, each prefixed with "#", in rows 11 to
            // 13 of column 7.
            Assert.Equal(new object[] { "#批次", "#E2", "#E3" }, Enumerable.Range(11, 3).Select(r => spread.ActiveSheet.GetValue(r, 7)));
        }
    }
}
