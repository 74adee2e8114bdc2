/*
 * Seeds receiver bills, each line with an actual received quantity of 1, and returned bills. It
 * then checks the per-supplier aggregate that nets receiver bill amounts against returned bill
 * amounts within the date range. Received pairs each BILL_PROD_INFO line with its receiver row
 * through the Id taken from the counter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplyProdAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>101's own report query (InitTableData): receiver and returned bills per supplier.</summary>
    public class SupplyProdAggregateTests : ReportDatabase
    {
        private static int _id;

        private static void Received(string billNo, decimal amount, int isDeleted = 0)
        {
            var id = ++_id;
            Execute("insert into BILL_PROD_INFO (Id, FK_BILL_NO, ProdNo, Amount, IsDeleted) values (@p0, @p1, 'P1', @p2, @p3)", id, billNo, amount, isDeleted);
            Execute("insert into BILL_PROD_INFO_OF_RECEIVER (Id, ActualReceivedQuantity) values (@p0, 1)", id);
        }

        [Fact]
        public void NetsReceiverBillsAgainstReturnedBillsPerSupplier()
        {
            Execute("insert into BILL_RECEIVER (BillNo, ReceiverDate, SupplierName, IsDeleted) values ('RC1', '2024-03-05', 'Acme', 0), ('RC2', '2024-03-20 15:00:00', 'Acme', 0), " +
                    "('RC3', '2024-03-06', 'Acme', 1), ('RC4', '2024-03-06', 'Gamma', 0), ('RC5', '2024-03-21', 'Acme', 0)");
            Received("RC1", 80);
            Received("RC1", 20);    // second line of the same bill
            Received("RC1", 90, 1); // deleted line
            Received("RC2", 50);    // last day of the range
            Received("RC3", 50);    // deleted bill
            Received("RC4", 50);    // supplier not selected
            Received("RC5", 50);    // after the range
            Execute("insert into BILL_RETURNED (BillNo, ReturnedDate, SupplierName) values ('RT1', '2024-03-10', 'Acme'), ('RT2', '2024-03-11', 'Beta'), ('RT3', '2024-03-12', 'Beta')");
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount) values ('RT1', 'P1', 1, 15), ('RT2', 'P1', 1, 5), ('RT3', 'P1', 1, 7)");

            // The end date has no time part; RC2, in the afternoon of that day, still counts,
            // while RC5, on the next day, does not.
            var vm = new SupplyProdAggregateActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20) };
            vm.SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" }, new SupplierInfo { SupplierName = "Beta" } };
            vm.InitTableData();

            // The first supplier has RC1 (80+20, with the deleted 90 left out) and RC2 (50): 2
            // bills worth 150. Less the 15 returned on RT1, that gives 135. The second supplier
            // has no receipts but still gets a row: 0 received, 2 returns of 5+7=12, difference
            // -12.
            Assert.Equal(new[] { "Acme|2|150|1|15|135", "Beta|0|0|2|12|-12" },
                Assert.IsAssignableFrom<IEnumerable<SupplyProdAggregateInfo>>(vm.DataSourceFirst).Select(x => string.Join("|", x.SupplierName,
                    x.ReceiverBillCount, x.ReceiverBillAmount, x.ReturnBillCount, x.ReturnBillAmount, x.DiffAmount)));
        }
    }
}
