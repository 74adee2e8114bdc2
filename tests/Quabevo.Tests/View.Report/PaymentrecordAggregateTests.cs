/*
 * Seeds payment and invoice bills, each with a record row per settled order, into the report
 * database. It then runs the view model's InitTableData for a date range and two suppliers and
 * compares each supplier's aggregate row, flattened into a pipe-joined string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.PaymentrecordAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>097's own report query (InitTableData): payments and invoices per supplier against the orders they settle.</summary>
    public class PaymentrecordAggregateTests : ReportDatabase
    {
        /// <summary>
        /// Inserts the payment with UpdatedTime equal to its date. It also adds one record row
        /// tying it to orderNo and holding the order amount as of this payment.
        /// </summary>
        private static void Payment(string billNo, string date, string supplier, decimal amount, string orderNo, decimal orderAmount, int isDeleted = 0)
        {
            Execute("insert into BILL_PAYMENTRECORD (BillNo, PaymentDate, UpdatedTime, SupplierName, Amount, IsDeleted) values (@p0, @p1, @p1, @p2, @p3, @p4)",
                billNo, date, supplier, amount, isDeleted);
            Execute("insert into BILL_RECORD_INFO_OF_PAYMENTRECORD (BillNo, FK_BILL_NO, Amount) values (@p0, @p1, @p2)", orderNo, billNo, orderAmount);
        }

        /// <summary>
        /// Same as Payment for an invoice; its record keeps the order amount in DiffrenceAmount.
        /// </summary>
        private static void Invoice(string billNo, string date, string supplier, decimal amount, string orderNo, decimal orderAmount, int isDeleted = 0)
        {
            Execute("insert into BILL_INVOICE (BillNo, ReceiveDate, UpdatedTime, SupplierName, Amount, IsDeleted) values (@p0, @p1, @p1, @p2, @p3, @p4)",
                billNo, date, supplier, amount, isDeleted);
            Execute("insert into BILL_RECORD_INFO_OF_INVOICE (BillNo, FK_BILL_NO, DiffrenceAmount) values (@p0, @p1, @p2)", orderNo, billNo, orderAmount);
        }

        [Fact]
        public void SumsPaymentsAndInvoicesPerSupplierAgainstTheNewestOrderAmount()
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, SupplierName) values ('O1', 'Acme'), ('O2', 'Beta'), ('O3', 'Gamma')");
            // The order amount comes from the record of the newest payment / invoice of each order.
            Payment("PAY1", "2024-03-05 09:00:00", "Acme", 30, "O1", 100);
            Payment("PAY2", "2024-03-20 17:00:00", "Acme", 20, "O1", 110);
            Payment("PAY3", "2024-03-21 09:00:00", "Acme", 40, "O1", 120);    // after the range
            Payment("PAY4", "2024-03-06 09:00:00", "Acme", 40, "O1", 130, 1); // deleted
            Payment("PAY5", "2024-03-07 09:00:00", "Beta", 15, "O2", 15);
            Payment("PAY6", "2024-03-07 10:00:00", "Gamma", 50, "O3", 50);    // supplier not selected
            Invoice("INV1", "2024-03-06 09:00:00", "Acme", 40, "O1", 100);
            Invoice("INV2", "2024-03-12 09:00:00", "Acme", 25, "O1", 110);
            Invoice("INV3", "2024-03-13 09:00:00", "Acme", 99, "O1", 999, 1); // deleted
            Invoice("INV4", "2024-03-08 09:00:00", "Gamma", 50, "O3", 50);

            // The end day counts in full: PAY2, late on that day, is included, while PAY3 the next
            // morning is not.
            var vm = new PaymentrecordAggregateActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20) };
            vm.SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" }, new SupplierInfo { SupplierName = "Beta" } };
            vm.InitTableData();

            // Acme: PAY1 30 + PAY2 20 = 50 over 2 payments, order amount 110 from PAY2 (the newest
            // counted record), difference 110 - 50 = 60. Its invoices INV1 40 + INV2 25 = 65,
            // order amount 110 from INV2, difference 45. Beta has no invoices, so those columns
            // are 0.
            Assert.Equal(new[] { "Acme|2|50|110|60|2|65|110|45", "Beta|1|15|15|0|0|0|0|0" },
                Assert.IsAssignableFrom<IEnumerable<PaymentrecordReportAggregateInfo>>(vm.DataSourceFirst).Select(x => string.Join("|", x.SupplierName,
                    x.PaymentrecordCount, x.PayedAmount, x.Amount, x.DifferenceAmount, x.InvoiceBillCount, x.InvoiceAmount, x.InvoiceOrderAmount, x.InvoiceDifferenceAmount)));
        }
    }
}
