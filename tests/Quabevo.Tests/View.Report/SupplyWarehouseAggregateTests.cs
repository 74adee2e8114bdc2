/*
 * Checks the per-supplier, per-product report of stock-ins against stock-outs that are returns to
 * the supplier. Stock-in and stock-out lines share BILL_PROD_INFO and are told apart by PROD_TYPE.
 * Their headers come from BILL_ENTERWAREHOUSE and BILL_OUTWAREHOUSE. Only in-range, non-deleted
 * bills, lines and products of the selected supplier count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplyWarehouseAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>100's own report query (InitTableData): stock-ins and returns to the supplier per supplier and product.</summary>
    public class SupplyWarehouseAggregateTests : ReportDatabase
    {
        /// <summary>
        /// isDeleted flags the line itself, apart from the IsDeleted of its bill.
        /// </summary>
        private static void Line(string billNo, string prodNo, string prodType, decimal quantity, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, PROD_TYPE, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                billNo, prodNo, prodType, quantity, amount, isDeleted);
        }

        [Fact]
        public void NetsStockInsAgainstReturnsToTheSupplierPerProduct()
        {
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, IsDeleted) values ('P1', 'C1', 'Bolt', 0), ('P2', 'C2', 'Nut', 0), ('P3', 'C3', 'Gone', 1)");
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, SupplierName, IsDeleted) values ('E1', '2024-03-05', 'Acme', 0), ('E2', '2024-03-20 09:00:00', 'Acme', 0), " +
                    "('E3', '2024-03-06', 'Acme', 1), ('E4', '2024-03-06', 'Beta', 0), ('E5', '2024-03-21', 'Acme', 0)");
            // The PROD_TYPE values that say which header table a line belongs to.
            const string enter = "ProdInfoOfEnterWarehouse", outw = "ProdInfoOfOutWarehouse";
            Line("E1", "P1", enter, 4, 40);
            Line("E1", "P1", enter, 1, 10);    // same bill: counted once
            Line("E1", "P2", enter, 2, 6);
            Line("E1", "P1", enter, 9, 90, 1); // deleted line
            Line("E1", "P3", enter, 9, 90);    // deleted product
            Line("E2", "P1", enter, 5, 50);    // last day of the range
            Line("E3", "P1", enter, 9, 90);    // deleted bill
            Line("E4", "P1", enter, 9, 90);    // supplier not selected
            Line("E5", "P1", enter, 9, 90);    // after the range
            // Only X1 counts on the out side: its OutType of 3 qualifies, and X2's OutType of 1
            // does not.
            Execute("insert into BILL_OUTWAREHOUSE (BillNo, OutDate, OutType, SupplierName) values ('X1', '2024-03-06', 3, 'Acme'), ('X2', '2024-03-06', 1, 'Acme')");
            Line("X1", "P1", outw, 2, 20);
            Line("X2", "P1", outw, 9, 90);     // not a return to the supplier

            var vm = new SupplyWarehouseAggregateActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20) };
            vm.SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" } };
            vm.InitTableData();

            // P1 in: E1 and E2 make 2 bills, amount 40+10+50=100, quantity 4+1+5=10. P1 out: X1
            // gives 1 bill, 20 and 2. Differences are 100-20=80 and 10-2=8. P2 has only its E1
            // line, so its in and difference columns both show 6 and 2.
            Assert.Equal(new[] { "Acme|C1|2|100|10|1|20|2|80|8", "Acme|C2|1|6|2|0|0|0|6|2" },
                Assert.IsAssignableFrom<IEnumerable<SupplyWarehouseAggregateInfo>>(vm.DataSourceFirst).Select(x => string.Join("|", x.SupplierName, x.ProdCustomNo,
                    x.EnterBillCount, x.EnterAmount, x.EnterQuantity, x.OutBillCount, x.OutAmount, x.OutQuantity, x.DiffAmount, x.DiffQuantity)));
        }
    }
}
