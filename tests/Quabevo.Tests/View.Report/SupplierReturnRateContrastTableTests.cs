/*
 * Seeds receiver and returned bills with product lines, then checks the return-rate report. Per
 * supplier, it gives the quantity returned over the quantity actually received for the selected
 * products within the date range, sorted by rate. Line links each bill line to its received
 * quantity through an Id shared between the two tables. Receipts therefore count
 * BILL_PROD_INFO_OF_RECEIVER, while returns count the line's own Quantity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierReturnRateContrastTable;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>066's own report query (InitTableData): returned over received quantity of the selected products per supplier.</summary>
    public class SupplierReturnRateContrastTableTests : ReportDatabase
    {
        /// <summary>
        /// Incremented before each insert, so the first line gets Id 1 and each later line a new Id
        /// that ties it to its receiver row.
        /// </summary>
        private static int _id;

        /// <summary>A bill line; a received quantity also adds its BILL_PROD_INFO_OF_RECEIVER row.</summary>
        private static void Line(string billNo, string prodNo, decimal quantity, decimal? received = null, int isDeleted = 0)
        {
            var id = ++_id;
            Execute("insert into BILL_PROD_INFO (Id, FK_BILL_NO, ProdNo, Quantity, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)", id, billNo, prodNo, quantity, isDeleted);
            if (received.HasValue)
            {
                Execute("insert into BILL_PROD_INFO_OF_RECEIVER (Id, ActualReceivedQuantity) values (@p0, @p1)", id, received.Value);
            }
        }

        [Fact]
        public void GivesEachSuppliersReturnRateInAscendingOrder()
        {
            Execute("insert into BILL_RECEIVER (BillNo, SupplierName, ReceiverDate, IsDeleted) values ('R1', 'Acme', '2024-03-05 00:00:00', 0), ('R2', 'Beta', '2024-03-20 10:00:00', 0), ('R3', 'Gamma', '2024-03-06 00:00:00', 0), ('R4', 'Acme', '2024-03-21 00:00:00', 0), ('R5', 'Acme', '2024-03-06 00:00:00', 1)");
            Execute("insert into BILL_RETURNED (BillNo, SupplierName, ReturnedDate, IsDeleted) values ('T1', 'Acme', '2024-03-08 00:00:00', 0), ('T2', 'Beta', '2024-03-09 00:00:00', 0), ('T3', 'Beta', '2024-03-10 00:00:00', 0), ('T4', 'Acme', '2024-02-29 00:00:00', 0), ('T5', 'Acme', '2024-03-09 00:00:00', 1)");
            // Every receipt line has Quantity 99; the expected totals hold only if the actual
            // received quantity is summed instead.
            Line("R1", "P1", 99, 30);     // the actually received quantity counts
            Line("R1", "P2", 99, 10);
            Line("R1", "P3", 99, 50);     // not selected
            Line("R1", "P1", 99, 50, 1);  // deleted line
            Line("R2", "P1", 99, 10);     // during the last day: counted
            Line("R3", "P1", 99, 5);
            Line("R4", "P1", 99, 50);     // after the range
            Line("R5", "P1", 99, 50);     // deleted bill
            Line("T1", "P1", 3);
            Line("T1", "P3", 9);          // not selected
            Line("T2", "P1", 1);
            Line("T3", "P1", 1);
            Line("T4", "P1", 9);          // before the range
            Line("T5", "P1", 9);          // deleted bill

            // Only products are filtered and no supplier is chosen, so every supplier with
            // receipts in range appears, including one with no returns.
            var vm = new SupplierReturnRateContrastTableActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } })
            };
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IEnumerable<SupplierReturnRateInfo>>(vm.DataSourceFirst);
            // One supplier received 30+10=40 and returned 3 on one bill, giving 3/40 = 7.5.
            // Another returned 2 on two bills over 10 received, giving 20. The supplier with 5
            // received and nothing returned gets 0 and sorts first.
            Assert.Equal(new[] { "Gamma|5|0|0|0", "Acme|40|3|1|7.5", "Beta|10|2|2|20" },
                list.Select(x => string.Join("|", x.SupplierName, x.ReceiveQuantity, x.ReturnQuantity, x.ReturnCount, x.RateValue.ToString("0.##"))));
        }
    }
}
