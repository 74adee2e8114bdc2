/*
 * Each converter's Convert is called directly with a value, a parameter and nulls for the target
 * type and culture, and its result is compared with the value the binding would show. The
 * warehouse converters return a bool for whether an option matches, or a reason label; the quote
 * and order converters compute from a bill's lines.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.View.Base;
using Quabevo.View.QuoteBill.Specific;
using Quabevo.View.WarehouseBill.Specific;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's binding converters that carry a rule: the warehouse bills' type options and reasons, the quote's line total.
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void WarehouseBillOptions_SupplierAlsoSelectsWarehouse_CustomerAlsoSelectsCommonKind_BlankReasonIsStockCount()
        {
            var outType = new OutTypeConverter();
            Assert.Equal(true, outType.Convert(OutType.Sale, null, "Sale", null));
            // A supplier stock-out also answers true for the "Warehouse" option, but a warehouse
            // stock-out does not answer true for "Supplier", so the match is one-way.
            Assert.Equal(true, outType.Convert(OutType.Supplier, null, "Warehouse", null));
            Assert.Equal(false, outType.Convert(OutType.Warehouse, null, "Supplier", null));
            Assert.Equal(false, outType.Convert(OutType.OutWarehouse, null, "Warehouse", null));

            var enterType = new EnterTypeConverter();
            // For stock-ins, Customer likewise also selects "Common_Kind" while the reverse is
            // false.
            Assert.Equal(true, enterType.Convert(EnterType.Customer, null, "Common_Kind", null));
            Assert.Equal(false, enterType.Convert(EnterType.Common_Kind, null, "Customer", null));
            Assert.Equal(false, enterType.Convert(EnterType.PurchaseEnter, null, "Common_Kind", null));

            // A whitespace-only reason is replaced by the stock-count label; any other text passes
            // through unchanged.
            Assert.Equal("盘点出库", new OutReasonConverter().Convert(" ", null, null, null));
            Assert.Equal("damaged", new OutReasonConverter().Convert("damaged", null, null, null));
            // With the multi-value form, a second value of 2 gives the stock-count label even over
            // "damaged", while 0 keeps the typed reason.
            Assert.Equal("盘点出库", new OutReasonMultiConverter().Convert(new object[] { "damaged", 2 }, null, null, null));
            Assert.Equal("damaged", new OutReasonMultiConverter().Convert(new object[] { "damaged", 0 }, null, null, null));
        }

        [Fact]
        public void QuotePriceSum_AddsQuantityTimesUnitPriceOverTheLines()
        {
            var bill = new QuoteBillInfo
            {
                ProdInfos = new List<ProdInfoOfQuote>
                {
                    new ProdInfoOfQuote { Quantity = 3, UnitPrice = 2.5m },
                    new ProdInfoOfQuote { Quantity = 4, UnitPrice = 0.25m },
                },
            };
            // 3 × 2.5 = 7.5 plus 4 × 0.25 = 1 gives 8.5, as a decimal.
            Assert.Equal(8.5m, new QuoteBillPriceSumCoverter().Convert(bill, null, null, null));

            bill.ProdInfos = new List<ProdInfoOfQuote>();
            // An empty line list sums to 0m, not null.
            Assert.Equal(0m, new QuoteBillPriceSumCoverter().Convert(bill, null, null, null));
        }

        [Fact]
        public void OrderStatus_ALineWithNothingReceivedYet_LeavesTheOrderPartlyDelivered()
        {
            // 014 holds a class of the same full name, so 045's converter is taken from its assembly.
            var type = typeof(ViewLoader).Assembly.GetType("Quabevo.Module.PurchaseOrder.Specific.ProdInfoOfPurchaseOrderStatusCoverter", true);
            var converter = Activator.CreateInstance(type);
            var convert = type.GetMethod("Convert");
            var order = new PurchaseOrderBillInfo
            {
                ProdInfos = new List<ProdInfoOfPurchaseOrder>
                {
                    new ProdInfoOfPurchaseOrder { Quantity = 5, ReceiverQuantity = 5 },
                    new ProdInfoOfPurchaseOrder { Quantity = 3 },
                },
            };
            // The second line has received nothing yet against 3 ordered, so the order is partly
            // delivered.
            Assert.Equal("部分交付", convert.Invoke(converter, new object[] { order, null, null, null }));
            order.ProdInfos[1].ReceiverQuantity = 3;
            // Once every line has received its full quantity, the label becomes fully delivered.
            Assert.Equal("全部交付", convert.Invoke(converter, new object[] { order, null, null, null }));
        }
    }
}
