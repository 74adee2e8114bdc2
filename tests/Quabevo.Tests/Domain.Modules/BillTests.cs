/*
 * Checks two purchase-order calculations. A payment record copied from an order carries the order
 * total, and PO-20240101-001 comes back as custom number DD-20240101-001. The order's delivery
 * status follows the quantities received on its lines.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Domain.Modules.Bills;
using Xunit;

namespace Quabevo.Tests.Domain.Modules
{
    public class BillTests
    {
        [Fact]
        public void PaymentMadeFromPurchaseOrderIsForTheOrderTotal()
        {
            var order = PurchaseOrderBillInfo.New();
            order.BillNo = "PO-20240101-001";
            order.AggregateAmount = 1234.56m;
            var record = PaymentrecordInfo.Copy(order).Records.Single();
            Assert.Equal(1234.56, record.Amount);
            Assert.Equal("DD-20240101-001", record.CustomBillNo);
        }

        [Fact]
        public void OrderWithALineNotReceivedYetIsPartlyDelivered()
        {
            var order = PurchaseOrderBillInfo.New();
            order.ProdInfos.Add(new ProdInfoOfPurchaseOrder { Quantity = 5, ReceiverQuantity = 5 });
            order.ProdInfos.Add(new ProdInfoOfPurchaseOrder { Quantity = 3 });
            // One line has 5 of 5 received and the other 0 of 3, so the order is partly delivered;
            // once the second line receives 3 it counts as fully delivered.
            Assert.Equal("部分交付", order.ProdStatus);
            order.ProdInfos[1].ReceiverQuantity = 3;
            Assert.Equal("全部交付", order.ProdStatus);
        }
    }
}
