/*
 * Covers invoices, payments and sale orders through the services DataTest resolves, each test on
 * fresh database copies. Payments reference invoices and order bill numbers by string, so the
 * tests save bills in a set order and check the links from both sides. Deletion sets IsDeleted and
 * saves again. Sale orders are first written with Seed and only then edited through SaveWithCache,
 * since adding an order needs ClassFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Xunit;

namespace Quabevo.Tests.Data
{
    public class MoneyAndSaleTests : DataTest
    {
        [Fact]
        public void PaymentsKeepTheirRecordsAndDeletingAnInvoiceUnlinksIt()
        {
            var invoices = Get<IInvoiceService>();
            var payments = Get<IPaymentrecordInfoService>();
            var invoice = new InvoiceBillInfo { BillNo = "FP-1", InvoiceNo = "N1", SupplierInfo = Supplier, Amount = 10, BillInfoOfInvoices = new List<BillRecordInfoOfInvoice> { new BillRecordInfoOfInvoice { BillNo = "DD-1", PaymentAmount = 10 } } };
            invoices.Save(invoice);
            // A new bill with the same InvoiceNo counts as a duplicate, but the saved invoice does
            // not clash with its own row.
            Assert.True(invoices.IsSameNoInNormal(new InvoiceBillInfo { InvoiceNo = "N1" }));
            Assert.False(invoices.IsSameNoInNormal(invoice));
            Assert.Equal("DD-1", invoices.GetBillRecordInfoOfInvoicesByBillNo("FP-1").Single().BillNo);
            var payment = new PaymentrecordInfo { BillNo = "FK-1", SupplierInfo = Supplier, Amount = 10, PaymentType = "无",
                Records = new List<RecordInfoOfPayment> { new RecordInfoOfPayment { BillNo = "DD-1", Amount = 10, PaymentAmount = 10 } },
                Invoices = new List<InvoiceInfoOfPayment> { new InvoiceInfoOfPayment { BillNo = "FP-1", InvoiceNo = "N1", Amount = 10 } } };
            payments.Save(payment);
            // PaymentType was saved as the string "无" and is expected to read back as an empty
            // string in the mirror.
            Assert.Equal("", payments.GetMirror(payment).PaymentType);
            Assert.Equal(10, payments.GetRecordInfoOfPaymentsByBillNo("FK-1").Single().PaymentAmount);
            Assert.Equal("FK-1", payments.GetPaymentInfoByInvoice("FP-1").Single().BillNo);
            invoice.IsDeleted = true;
            invoices.Save(invoice);
            // Soft-deleting the invoice is expected to remove the payment's link to it and to
            // leave no invoice in the row count.
            Assert.False(payments.HasInvoice("FP-1"));
            Assert.Equal(0, invoices.GetRowCount());
        }

        [Fact]
        public void APaymentSaveThatFailsOnALineWritesNothing()
        {
            var payments = Get<IPaymentrecordInfoService>();
            var payment = new PaymentrecordInfo { BillNo = "FK-1", SupplierInfo = Supplier, Amount = 10,
                Records = new List<RecordInfoOfPayment> { new RecordInfoOfPayment { BillNo = "DD-1", PaymentAmount = 10 } } };
            payments.Save(payment);
            // A line that can't be written (here a missing one) fails the edit after the stored lines were deleted.
            payment.Records = new List<RecordInfoOfPayment> { new RecordInfoOfPayment { BillNo = "DD-2", PaymentAmount = 5 }, null };
            Assert.Throws<NullReferenceException>(() => payments.Save(payment));
            // DD-1 is still the only stored line, so the deletion of stored lines is rolled back
            // along with the failed edit.
            Assert.Equal("DD-1", payments.GetRecordInfoOfPaymentsByBillNo("FK-1").Single().BillNo);
            // And a new payment after its record was written.
            Assert.Throws<NullReferenceException>(() => payments.Save(new PaymentrecordInfo { BillNo = "FK-2", SupplierInfo = Supplier, Records = new List<RecordInfoOfPayment> { null } }));
            // Only FK-1 remains: FK-2's record, written before its null line threw, must not be
            // kept.
            Assert.Equal(1, payments.GetRowCount());
        }

        [Fact]
        public void ThePaymentListNamesTheOrdersEachPaymentPays()
        {
            // The GYS-1 supplier row is written first. Both values of GetViewList's first argument
            // are then expected to attach the paid order line to the payment.
            Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme" });
            var payments = Get<IPaymentrecordInfoService>();
            payments.Save(new PaymentrecordInfo { BillNo = "FK-1", SupplierInfo = Supplier, Amount = 10,
                Records = new List<RecordInfoOfPayment> { new RecordInfoOfPayment { BillNo = "DD-1", PaymentAmount = 10 } } });
            Assert.Equal("DD-1", payments.GetViewList(false, 0, 10).Single().Records.Single().BillNo);
            Assert.Equal("DD-1", payments.GetViewList(true, 0, 10).Single().Records.Single().BillNo);
        }

        [Fact]
        public void AnInvoiceCopiesAnOrderWithoutLines()
        {
            // As InvoiceDetailViewModel opens an invoice from a purchase order: the order's record, then its lines.
            var order = Seed(new PurchaseOrderBillInfo { BillNo = "DD-1", PurchaseOrderDate = Day, SupplierInfo = Supplier, ProjectName = "无", AggregateAmount = 10 });
            // After seeding, the order gets an empty line list, as the screen loads lines
            // separately. Copy and CopyOrderRecond are both expected to build the same abstract
            // string for zero lines.
            order.ProdInfos = new List<ProdInfoOfPurchaseOrder>();
            var invoice = InvoiceBillInfo.Copy(order);
            invoice.BillNo = "FP-1";
            Assert.Equal("等0项", invoice.BillInfoOfInvoices.Single().ProdAbstract);
            Assert.Equal("等0项", Get<IInvoiceService>().CopyOrderRecond(invoice, order).Single().ProdAbstract);
        }

        [Fact]
        public void SaleOrderEditReplacesLinesAndDeleteIsSoft()
        {
            var service = Get<ISaleOrderService>();
            // Adding an order needs ClassFactory (its custom number): the order is written as the repository does.
            var order = Seed(new SaleOrderBillInfo { BillNo = "XS-1", SaleOrderDate = Day, CustomerInfo = new CustomerInfo { CustomerNo = "KH-1" } });
            order.ProdInfos = new List<ProdInfoOfSaleOrder> { new ProdInfoOfSaleOrder { FK_PROD_NO = "P1", ProdName = "Bolt", Quantity = 3, UnitPrice = 8 } };
            service.SaveWithCache(order);
            Assert.Equal(3, service.GetProdInfoOfOrders("XS-1").Single().Quantity);
            // With three units ordered and nothing delivered, the order counts as not delivered.
            // The latest price for P1 is then taken from the line's UnitPrice 8.
            Assert.Equal(1, service.CountNonDelivery());
            Assert.Equal(8, service.GetProdLatestPrice("P1"));
            // FK_CUSTOMER_NO is expected to come from CustomerInfo.CustomerNo.
            Assert.Equal("KH-1", service.GetSaleOrderBillInfo("XS-1").FK_CUSTOMER_NO);
            order.IsDeleted = true;
            service.SaveWithCache(order);
            // The deleted order stays in the table: it is left out of the plain count and still
            // counted when true is passed.
            Assert.Equal(0, service.GetRowCount());
            Assert.Equal(1, service.GetRowCount(true));
        }
    }
}
