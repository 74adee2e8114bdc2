using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierOrderTraceDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// 107: per order and product, the ordered and stocked-in quantities (stock-ins made from the order or from a receipt of
    /// it), and per order the latest payable and invoiceable amounts against what was paid and invoiced.
    /// </summary>
    public class SupplierOrderTraceDetailTests : PurchaseReportDatabase
    {
        private const string OrderLine = "ProdInfoOfPurchaseOrder";

        private static void Order(string billNo, string date, string supplier, decimal aggregate)
        {
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", billNo, date, supplier);
            Execute("update BILL_PURCHASE_ORDER set BillNoCustomPart = 'CG-', AggregateAmount = @p1 where BillNo = @p0", billNo, aggregate);
        }

        private static void Record(string kind, string billNo, string updated, string orderNo, decimal due, decimal paid)
        {
            var isPayment = kind == "PAYMENTRECORD";
            Execute("insert into BILL_" + kind + " (BillNo, UpdatedTime) values (@p0, @p1)", billNo, updated);
            Execute("insert into BILL_RECORD_INFO_OF_" + kind + " (BillNo, FK_BILL_NO, " + (isPayment ? "Amount" : "DiffrenceAmount") + ", PaymentAmount, UpdatedTime) values (@p0, @p1, @p2, @p3, @p4)",
                orderNo, billNo, due, paid, updated);
        }

        [Fact]
        public void TracesEachOrderLineToItsStockInsPaymentsAndInvoices()
        {
            Products();
            Order("PO0001", "2024-03-05 00:00:00", "Acme", 100m);
            Line("PO0001", "P1", 10, 60m, prodType: OrderLine);
            Line("PO0001", "P2", 5, 40m, prodType: OrderLine);
            // Stocked in from the order, and from a receipt of the order; a deleted stock-in does not count.
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E1", "2024-03-06 00:00:00", "Acme");
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E2", "2024-03-07 00:00:00", "Acme");
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E3", "2024-03-07 00:00:00", "Acme", 1);
            Execute("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = 'PO0001' where BillNo in ('E1', 'E3')");
            Bill("BILL_RECEIVER", "ReceiverDate", "S1", "2024-03-07 00:00:00", "Acme");
            Execute("update BILL_RECEIVER set FK_PURCHASE_ORDER_BILL_NO = 'PO0001'");
            Execute("update BILL_ENTERWAREHOUSE set FK_RECEIVER_BILL_NO = 'S1' where BillNo = 'E2'");
            Line("E1", "P1", 4, 24m);
            Line("E2", "P1", 3, 18m);
            Line("E3", "P1", 50, 50m);
            // Two payments: the payable comes from the latest one (100), the paid amounts add up (30 + 20).
            Record("PAYMENTRECORD", "PAY1", "2024-03-06 00:00:00", "PO0001", 90m, 30m);
            Record("PAYMENTRECORD", "PAY2", "2024-03-07 00:00:00", "PO0001", 100m, 20m);
            Record("INVOICE", "INV1", "2024-03-08 00:00:00", "PO0001", 100m, 40m);
            // No payment or invoice: the order's own amount is what is due.
            Order("PO0002", "2024-03-20 10:30:00", "Beta", 50m);
            Line("PO0002", "P2", 2, 50m, prodType: OrderLine);
            Order("PO0003", "2024-03-05 00:00:00", "Gamma", 10m);    // supplier not chosen
            Line("PO0003", "P1", 1, 10m, prodType: OrderLine);
            Order("PO0004", "2024-03-21 00:00:00", "Acme", 10m);     // after the range
            Line("PO0004", "P1", 1, 10m, prodType: OrderLine);

            var vm = new SupplierOrderTraceDetailActiveReportViewModel(null) { StartDate = Start, EndDate = End, SelectedSuppliers = Suppliers("Acme", "Beta") };
            vm.InitTableData();

            Assert.Equal(new[]
                {
                    "PO0001|Acme|CG-0001|Bolt|C-P1|10|7|3|100|50|50|100|40|60",
                    "PO0001|Acme|CG-0001|Nut|C-P2|5|0|5|100|50|50|100|40|60",
                    "PO0002|Beta|CG-0002|Nut|C-P2|2|0|2|50|0|50|50|0|50"
                },
                ((IEnumerable<SupplierOrderTraceDetailInfo>)vm.DataSourceFirst).Select(x => string.Join("|", x.BillNo, x.SupplierName, x.CustomBillNo, x.ProdName, x.ProdCustomNo,
                    x.OrderQuantity, x.EnterQuantity, x.EnterDifferenceQuantity, x.OrderAmount, x.PaymentAmount, x.PayDifferenceAmount,
                    x.InvoiceOrderAmount, x.InvoiceAmount, x.InvoiceDifferenceAmount)));
        }
    }
}
