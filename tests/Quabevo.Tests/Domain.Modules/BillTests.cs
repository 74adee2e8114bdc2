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
        public void CopiedQuoteTotalsItsLines()
        {
            var quote = QuoteBillInfo.New();
            quote.ProdInfos = new List<ProdInfoOfQuote> { new ProdInfoOfQuote { Amount = 100m }, new ProdInfoOfQuote { Amount = 250.5m } };
            Assert.Equal(350.5m, QuoteBillInfo.Copy(quote).AggregateAmount);
        }

        [Fact]
        public void ReturnMadeFromReceiptTakesThePriceButNotTheQuantity()
        {
            var receipt = ReceiverBillInfo.New();
            receipt.ProdInfos.Add(new ProdInfoOfReceiverBillInfo { ProdNo = "P1", UnitPrice = 12.5m, Quantity = 4 });
            receipt.ProdNos.Add("P1");
            var line = ReturnedBillInfo.Copy(receipt).ProdInfos.Single();
            Assert.Equal(("P1", (decimal?)12.5m, (double?)null, (int?)17), (line.ProdNo, line.UnitPrice, line.Quantity, line.TaxRate));
        }
    }
}
