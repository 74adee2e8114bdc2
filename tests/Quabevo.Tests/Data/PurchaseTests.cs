/*
 * Covers purchase requisitions, inquiries and quotes, orders, receiving and returns, and contracts
 * through the services DataTest resolves. Most tests save a bill, save it again after changing its
 * lines or IsDeleted, then query lines, counts or linked bills. Links between bills are by bill
 * number, for example a quote's SuperiorInfo and a return's FK_RECEIVER_BILL_NO. Purchase orders
 * are written with Seed before their first SaveWithCache, since adding one needs ClassFactory.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    public class PurchaseTests : DataTest
    {
        [Fact]
        public void RequisitionKeepsItsLinesAndDeletesSoftly()
        {
            var service = Get<IPurchaseRequisitionService>();
            var bill = new PurchaseRequisitionBillInfo { BillNo = "QG-1", ProdInfos = new List<ProdInfoOfPurchaseRequisition> { new ProdInfoOfPurchaseRequisition { ProdNo = "P1", Quantity = 2 } } };
            service.Save(bill);
            bill.ProdInfos = new List<ProdInfoOfPurchaseRequisition> { new ProdInfoOfPurchaseRequisition { ProdNo = "P2", Quantity = 1 }, new ProdInfoOfPurchaseRequisition { ProdNo = "P3", Quantity = 1 } };
            service.Save(bill);
            // The second Save of the same bill is an edit: the Id stays the same, and the lines P2
            // and P3 replace P1.
            Assert.Equal(bill.Id, service.GetPurchaseRequisitionBillInfo("QG-1").Id);
            Assert.Equal(new[] { "P2", "P3" }, service.GetProdInfoOfBills("QG-1").Select(x => x.ProdNo).OrderBy(x => x));
            // The requisition has no order yet, so it is counted once.
            Assert.Equal(1, service.GetNotOrdersCount());
            bill.IsDeleted = true;
            service.Save(bill);
            Assert.Equal(0, service.GetRowCount());
            // A soft delete hides the bill from the count and also removes its lines from the line
            // query.
            Assert.Empty(service.GetProdInfoOfBills("QG-1"));
        }

        [Fact]
        public void QuotesAnswerTheirInquiry()
        {
            var inquiries = Get<IInquireService>();
            var quotes = Get<IQuoteService>();
            var inquiry = new InquireBillInfo { BillNo = "XJ-1", ProdInfos = new List<ProdInfoOfInquire> { new ProdInfoOfInquire { ProdNo = "P1", Quantity = 3 } },
                SupplierInfos = new List<SupplierInfoOfInquire> { new SupplierInfoOfInquire { SupplierName = "Acme" } } };
            inquiries.Save(inquiry);
            // Saving the inquiry alone does not store its supplier lines;
            // ModifySupplierInfoOfInquire writes them, and GetSupplierInfoOfBills reads them back
            // later.
            inquiries.ModifySupplierInfoOfInquire(inquiry);
            Assert.Equal(1, inquiries.GetNoQuoteCount());
            // The quote names the inquiry through SuperiorInfo. Saving it moves the inquiry out of
            // the unquoted count, from 1 to 0.
            quotes.Save(new QuoteBillInfo { BillNo = "BJ-1", SupplierInfo = Supplier, SuperiorInfo = inquiry, ProdInfos = new List<ProdInfoOfQuote> { new ProdInfoOfQuote { ProdNo = "P1", Quantity = 3, UnitPrice = 4 } } });
            Assert.Equal(0, inquiries.GetNoQuoteCount());
            Assert.Equal("Acme", inquiries.GetSupplierInfoOfBills("XJ-1").Single().SupplierName);
            // Quotes are gathered by the inquiry's bill number, and the single result keeps the
            // line price 4.
            var compared = quotes.GetCompareQuotesByInquireBillNo("XJ-1").Single();
            Assert.Equal(4, compared.ProdInfos.Single().UnitPrice);
        }

        [Fact]
        public void PurchaseOrderEditReplacesLinesAndDeleteClearsTheReminder()
        {
            var service = Get<IPurchaseOrderService>();
            // Adding an order needs ClassFactory (its custom number): the order is written as the repository does.
            var order = Seed(new PurchaseOrderBillInfo { BillNo = "DD-1", PurchaseOrderDate = Day, SupplierInfo = Supplier, ProjectName = "无" });
            order.ProdInfos = new List<ProdInfoOfPurchaseOrder> { new ProdInfoOfPurchaseOrder { ProdNo = "P1", Quantity = 2, UnitPrice = 5 } };
            service.SaveWithCache(order);
            Assert.Equal(2, service.GetProdInfoOfOrders("DD-1").Single().Quantity);
            // Two units are ordered and none delivered, so the order counts once, and P1's latest
            // price is the line's UnitPrice 5.
            Assert.Equal(1, service.CountNonDelivery());
            Assert.Equal(5, service.GetProdLatestPrice("P1"));
            order.IsDeleted = true;
            service.SaveWithCache(order);
            // The soft delete is expected to drop the order from the undelivered count as well as
            // from the row count.
            Assert.Equal(0, service.CountNonDelivery());
            Assert.Equal(0, service.GetRowCount());
        }

        [Fact]
        public void ReceivingAndReturnsKeepTheirLinesAndExtensions()
        {
            var receiving = Get<IReceiverBillInfoService>();
            var returns = Get<IReturnedBillInfoService>();
            // Five units are ordered and four actually received, so the difference is 1. Both
            // extra quantities have to survive the save.
            receiving.Save(new ReceiverBillInfo { BillNo = "SH-1", SupplierInfo = Supplier, ProdInfos = new List<ProdInfoOfReceiverBillInfo> { new ProdInfoOfReceiverBillInfo { ProdNo = "P1", Quantity = 5, ActualReceivedQuantity = 4, DifferentQuantity = 1 } } });
            returns.Save(new ReturnedBillInfo { BillNo = "TH-1", FK_RECEIVER_BILL_NO = "SH-1", SupplierInfo = Supplier, ProdInfos = new List<ProdInfoOfReturnedBillInfo> { new ProdInfoOfReturnedBillInfo { ProdNo = "P1", Quantity = 1, ReturnedReason = "broken" } } });
            var received = receiving.GetProdInfoOfReceivers("SH-1").Single();
            Assert.Equal(4, received.ActualReceivedQuantity);
            Assert.Equal("broken", returns.GetProdInfoOfReturnedBills("TH-1").Single().ReturnedReason);
            // The return is tied to SH-1 only through FK_RECEIVER_BILL_NO, and its related bills
            // are expected to include SH-1.
            Assert.Contains(returns.GetLightBillInfo("TH-1"), x => x.BillNo == "SH-1");
        }

        [Fact]
        public void NewContractLinesKeepTheirDiscounts()
        {
            var service = Get<IContractService>();
            var contract = ContractInfo.New();
            contract.BillNo = "HT-1";
            contract.SupplierInfo = Supplier;
            // The lines are set through UIProdInfos, not ProdInfos, and Save is expected to store
            // them from there.
            contract.UIProdInfos = new ObservableCollection<ProdInfoOfContract> { new ProdInfoOfContract { ProdNo = "P1", DiscountRate = 5 }, new ProdInfoOfContract { ProdNo = "P2", DiscountRate = 8 } };
            service.Save(contract);
            // The lines are ordered by ProdNo before the comparison, since the stored order is not
            // asserted.
            Assert.Equal(new decimal?[] { 5, 8 }, service.GetProdInfoOfContract("HT-1").OrderBy(x => x.ProdNo).Select(x => x.DiscountRate));
        }

        [Fact]
        public void OnlyProductsAValidContractListsAreMarkedContracted()
        {
            Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme", Status = Status.Normal });
            var contract = ContractInfo.New();
            contract.BillNo = "HT-2";
            contract.SupplierInfo = Supplier;
            // The contract runs from yesterday to tomorrow, so it is valid on the day the test
            // runs.
            contract.ContractStartDate = System.DateTime.Today.AddDays(-1);
            contract.ContractEndDate = System.DateTime.Today.AddDays(1);
            contract.ProdNos = "123";
            Get<IContractService>().Save(contract);
            var products = new List<ProdInfo> { new ProdInfo { ProdNo = "12" }, new ProdInfo { ProdNo = "123" } };
            // Only the contract service is passed in, as RefreshContractStatus is the only member
            // used here.
            new ListDataFactory(null, null, null, Get<IContractService>()).RefreshContractStatus(products);
            // "12" is a prefix of the listed "123" but is expected to stay unmarked, so contract
            // product numbers must match whole, not as substrings.
            Assert.Equal(new[] { false, true }, products.Select(x => x.IsContracted));
        }
    }
}
