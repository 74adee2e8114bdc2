/*
 * Checks the report that nets received goods against returned goods per supplier and product
 * within the date range. Receipt quantities come from BILL_PROD_INFO_OF_RECEIVER and amounts from
 * BILL_PROD_INFO, joined by the Id that Received assigns. Returns come from plain BILL_PROD_INFO
 * lines of BILL_RETURNED bills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplyProdDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>099's own report query (InitTableData): received less returned goods per supplier and product.</summary>
    public class SupplyProdDetailTests : ReportDatabase
    {
        private static int _id;

        /// <summary>A receiver bill line: its amount on BILL_PROD_INFO, the quantity actually received on BILL_PROD_INFO_OF_RECEIVER.</summary>
        private static void Received(string billNo, string prodNo, decimal actual, decimal amount, int isDeleted = 0)
        {
            var id = ++_id;
            // Quantity is written as actual + 100, so a report that read it instead of
            // ActualReceivedQuantity would be off by 100 per line and fail the assertion.
            Execute("insert into BILL_PROD_INFO (Id, FK_BILL_NO, ProdNo, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)", id, billNo, prodNo, actual + 100, amount, isDeleted);
            Execute("insert into BILL_PROD_INFO_OF_RECEIVER (Id, ActualReceivedQuantity) values (@p0, @p1)", id, actual);
        }

        [Fact]
        public void NetsReceivedAgainstReturnedGoodsPerSupplierAndProduct()
        {
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'other'), ('P2', 'C2', 'Nut', 'other')");
            Execute("insert into BILL_RECEIVER (BillNo, ReceiverDate, SupplierName, IsDeleted) values ('RC1', '2024-03-05', 'Acme', 0), ('RC2', '2024-03-20 15:00:00', 'Acme', 0), " +
                    "('RC3', '2024-03-06', 'Acme', 1), ('RC4', '2024-03-06', 'Beta', 0), ('RC5', '2024-03-21', 'Acme', 0)");
            Received("RC1", "P1", 8, 80);
            Received("RC1", "P2", 3, 30);
            Received("RC1", "P1", 9, 90, 1); // deleted line
            Received("RC2", "P1", 2, 20);    // last day of the range
            Received("RC3", "P1", 5, 50);    // deleted bill
            Received("RC4", "P1", 5, 50);    // supplier not selected
            Received("RC5", "P1", 5, 50);    // after the range
            // Both returns are for P1; only RT1 is in range, and RT2 falls after the end date.
            Execute("insert into BILL_RETURNED (BillNo, ReturnedDate, SupplierName) values ('RT1', '2024-03-10', 'Acme'), ('RT2', '2024-03-22', 'Acme')");
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount) values ('RT1', 'P1', 1, 12), ('RT2', 'P1', 4, 40)");

            var vm = new SupplyProdDetailActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20) };
            vm.SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" } };
            vm.InitTableData();

            // P1 received 8+2=10 for 80+20=100, an average of 10, and returned 1 for 12. Its net
            // is 9 for 88, an average of 88/9 = 9.777…, shown as 9.78. P2 has no returns, so its
            // net equals its receipts: 3 for 30, average 10.
            Assert.Equal(new[] { "Acme|C1|10|100|10|1|12|9|88|9.78", "Acme|C2|3|30|10|0|0|3|30|10" },
                Assert.IsAssignableFrom<IEnumerable<SupplyProdDetailInfo>>(vm.DataSourceFirst).Select(x => string.Join("|", x.SupplierName, x.ProdCustomNo,
                    x.ReceivedQuantity, x.ReceiverAmount, x.ReceiverAvgragePrice, x.ReturnedQuantity, x.ReturnedAmount, x.Quantity, x.Amount, x.AvgragePrice)));
        }
    }
}
