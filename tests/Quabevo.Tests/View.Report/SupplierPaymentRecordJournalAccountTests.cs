/*
 * Inserts payments, the invoice lines of payments, and received invoices, then checks the report's
 * combined rows, first for both bill kinds and then for invoices only. Payment, Invoice and
 * PaymentInvoice each insert one row with fixed contact and remark values, so the expected rows
 * vary only in the columns under test. The rows lambda reads DataSourceFirst afresh on each call,
 * after each InitTableData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierPaymentRecordJournalAccount;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>063's own report query (InitTableData): payments (with their invoiced amount) and received invoices.</summary>
    public class SupplierPaymentRecordJournalAccountTests : ReportDatabase
    {
        /// <summary>
        /// An isDeleted of 1 inserts a payment the report must leave out.
        /// </summary>
        private static void Payment(string billNo, string supplier, string date, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PAYMENTRECORD (BillNo, SupplierName, PaymentDate, Amount, OurContacterName, Remarks, IsDeleted) values (@p0, @p1, @p2, @p3, 'Lee', 'r', @p4)",
                billNo, supplier, date, amount, isDeleted);
        }

        private static void Invoice(string invoiceNo, string supplier, string date, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_INVOICE (InvoiceNo, SupplierName, ReceiveDate, Amount, OurContacterName, IsDeleted) values (@p0, @p1, @p2, @p3, 'Kim', @p4)",
                invoiceNo, supplier, date, amount, isDeleted);
        }

        /// <summary>
        /// These lines sum into the payment's expected invoiced amount.
        /// </summary>
        private static void PaymentInvoice(string paymentNo, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_INVOICE_INFO_OF_PAYMENTRECORD (FK_BILL_NO, Amount, IsDeleted) values (@p0, @p1, @p2)", paymentNo, amount, isDeleted);
        }

        [Fact]
        public void ListsTheSelectedSuppliersPaymentsAndInvoicesInTheRange()
        {
            Payment("PR1", "Acme", "2024-03-05 00:00:00", 100);
            PaymentInvoice("PR1", 30);
            // PR1's invoiced amount is expected as 30 + 20 = 50; the deleted 99 line is left out.
            PaymentInvoice("PR1", 20);
            PaymentInvoice("PR1", 99, 1);                   // deleted invoice line
            Payment("PR2", "Beta", "2024-03-20 10:00:00", 70); // during the last day: counted
            Payment("PR3", "Gamma", "2024-03-05 00:00:00", 9); // supplier not selected
            Payment("PR4", "Acme", "2024-03-06 00:00:00", 9, 1); // deleted
            Payment("PR5", "Acme", "2024-03-21 00:00:00", 9);   // after the range
            Invoice("F-1", "Acme", "2024-03-06 00:00:00", 40);
            Invoice("F-2", "Acme", "2024-03-07 00:00:00", 9, 1); // deleted
            Invoice("F-3", "Beta", "2024-02-29 00:00:00", 9);    // before the range

            // With "全部" the first query is expected to return payments and invoices together.
            var vm = new SupplierPaymentRecordJournalAccountActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                BillTypeSelected = "全部",
                SelectedSuppliers = new ObservableCollection<SupplierInfo>()
            };
            vm.SelectedSuppliers.Add(new SupplierInfo { SupplierName = "Acme" });
            vm.SelectedSuppliers.Add(new SupplierInfo { SupplierName = "Beta" });
            Func<IEnumerable<string>> rows = () => Assert.IsAssignableFrom<IEnumerable<PaymentRecordReportInfo>>(vm.DataSourceFirst)
                .Select(x => string.Join("|", x.SupplierName, x.BillDate, x.BillNo, x.PaymentRecordAmount, x.InvoiceAmount, x.OurContacterName, x.BillType));

            vm.InitTableData();
            // Invoice rows and PR2 have no invoiced amount, so string.Join leaves that column
            // empty; rows come grouped by supplier and then by date.
            Assert.Equal(new[] { "Acme|2024-03-05|PR1|100|50|Lee|付款", "Acme|2024-03-06|F-1|40||Kim|发票", "Beta|2024-03-20|PR2|70||Lee|付款" }, rows());

            // Only one kind of bill.
            vm.BillTypeSelected = "发票";
            // Rerunning after the bill type changes replaces DataSourceFirst, so only the live
            // in-range invoice remains.
            vm.InitTableData();
            Assert.Equal(new[] { "Acme|2024-03-06|F-1|40||Kim|发票" }, rows());
        }
    }
}
