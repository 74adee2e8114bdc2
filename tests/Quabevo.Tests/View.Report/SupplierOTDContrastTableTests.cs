/*
 * Creates purchase orders with delivery deadlines and the stock-ins made from them, then checks
 * the per-supplier on-time delivery rows from the report's InitTableData. Order and Enter each
 * insert a bill header and one product line. The expected counts rest on the quantity stocked in
 * by the deadline day against the quantity ordered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierOTDContrastTable;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>078's own report query (InitTableData): per supplier, orders due in the range and those received in full by the deadline.</summary>
    public class SupplierOTDContrastTableTests : ReportDatabase
    {
        /// <summary>
        /// The deadline goes into DeliveryDeadlineDate, and the single line carries the quantity
        /// that the stock-ins are measured against.
        /// </summary>
        private static void Order(string billNo, string deadline, string supplier, string prodNo, decimal quantity, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, DeliveryDeadlineDate, SupplierName, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, deadline, supplier, isDeleted);
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity) values (@p0, @p1, @p2)", billNo, prodNo, quantity);
        }

        /// <summary>
        /// Each stock-in names its order and adds one line for the same product.
        /// </summary>
        private static void Enter(string billNo, string orderNo, string date, string prodNo, decimal quantity)
        {
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, FK_PURCHASE_ORDER_BILL_NO, EnterDate) values (@p0, @p1, @p2)", billNo, orderNo, date);
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity) values (@p0, @p1, @p2)", billNo, prodNo, quantity);
        }

        [Fact]
        public void CountsOrdersDueAndOrdersReceivedInFullByTheDeadline()
        {
            Order("O1", "2024-03-10 00:00:00", "Acme", "P1", 5);
            Enter("E1", "O1", "2024-03-09 00:00:00", "P1", 3);
            // 3 + 2 reaches the ordered 5 on the deadline day itself, so a stock-in dated on the
            // deadline still counts as on time.
            Enter("E1b", "O1", "2024-03-10 00:00:00", "P1", 2);    // on the deadline day: on time, in full
            Order("O2", "2024-03-12 00:00:00", "Acme", "P1", 4);
            Enter("E2", "O2", "2024-03-11 00:00:00", "P1", 1);     // only part by the deadline
            Enter("E2b", "O2", "2024-03-15 00:00:00", "P1", 3);    // rest late
            Order("O3", "2024-03-20 00:00:00", "Beta", "P2", 2);
            Enter("E3", "O3", "2024-03-18 00:00:00", "P2", 2);
            Order("O4", "2024-03-11 00:00:00", "Other", "P1", 1);   // supplier not chosen
            // The deadline is one day after the end date, so this order is not due in the range.
            Order("O5", "2024-03-21 00:00:00", "Acme", "P1", 1);    // due after the range
            Order("O6", "2024-03-11 00:00:00", "Acme", "P1", 1, 1); // deleted order

            var vm = new SupplierOTDContrastTableActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" }, new SupplierInfo { SupplierName = "Beta" } }
            };
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IList<SupplierOtdInfo>>(vm.DataSourceFirst);
            // The supplier with O1 and O2 has 2 orders due, and only O1 is on time because O2 got
            // 1 of its 4 by the deadline, giving 1 / 2 = 50; the other supplier has 1 of 1, giving
            // 100. The format "0.##" drops any trailing zeros.
            Assert.Equal(new[] { "Acme|2|1|50", "Beta|1|1|100" }, list.Select(x => string.Join("|", x.SupplierName, x.OrderCount, x.OntimeCount, x.OtdValue.ToString("0.##"))));
        }
    }
}
