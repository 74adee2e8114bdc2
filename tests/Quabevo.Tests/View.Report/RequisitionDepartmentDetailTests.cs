/*
 * Fills the test's copy of the database with categories, products, requisitions, orders and
 * stock-ins and their lines, then checks the rows that the department detail report's
 * InitTableData leaves in DataSourceFirst. Line and Requisition each insert one row through
 * Execute with their values as parameters. The test queries twice, first with an empty department
 * and then with one department, and compares each row as one joined string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.RequisitionDepartmentDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>094's own report query (InitTableData): requisitions, orders and receipts per product and department.</summary>
    public class RequisitionDepartmentDetailTests : ReportDatabase
    {
        /// <summary>
        /// PROD_TYPE marks which kind of bill a line belongs to; an isDeleted of 1 inserts a line
        /// the report has to leave out.
        /// </summary>
        private static void Line(string billNo, string prodNo, string prodType, decimal quantity, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, PROD_TYPE, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                billNo, prodNo, prodType, quantity, amount, isDeleted);
        }

        private static void Requisition(string billNo, string date, string department, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_REQUISITION (BillNo, PurchaseRequisitionDate, OurName, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, date, department, isDeleted);
        }

        /// <summary>
        /// Joins the nine columns with "|" in a fixed order, so a whole row compares as one string
        /// and a mismatch shows which column differs.
        /// </summary>
        private static string Row(RequisitionDetailInfo x)
        {
            return string.Join("|", x.Department, x.ProdName, x.CategoryName, x.PurchaseRequisitionQuantity, x.PurchaseRequisitionAmount,
                x.OrderQuantity, x.OrderAmount, x.EnterQuantity, x.EnterAmount);
        }

        [Fact]
        public void SumsRequisitionsOrdersAndReceiptsPerProductAndDepartment()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level) values ('T', 'Tools', 1)");
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('H', 'Hand', 2, 'T')");
            // P2's category 'other' matches no PROD_CATEGORY_INFO row, and the expected IT row
            // shows "其他" for it; P1's category H with parent T is expected as "Tools>Hand".
            Execute("insert into PROD_INFO (ProdNo, ProdName, FK_CAT_CODE) values ('P1', 'Bolt', 'H'), ('P2', 'Nut', 'other')");
            const string req = "ProdInfoOfPurchaseRequisition", ord = "ProdInfoOfPurchaseOrder", ent = "ProdInfoOfEnterWarehouse";
            Requisition("R1", "2024-03-05 00:00:00", "Sales");
            Line("R1", "P1", req, 2, 20);
            Line("R1", "P1", req, 9, 90, 1);                  // deleted line
            // Dated 10:00 on the end date and still expected in the result, so the end date covers
            // its whole day.
            Requisition("R2", "2024-03-20 10:00:00", "IT");   // last day of the range
            Line("R2", "P2", req, 1, 5);
            Requisition("R3", "2024-02-01 00:00:00", "Sales"); // before the range
            Line("R3", "P1", req, 7, 70);
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, PurchaseOrderDate, FK_PURCHASE_REQUISITION_BILL_NO) values ('O1', '2024-03-06', 'R1'), ('O2', '2024-03-06', 'R3')");
            Line("O1", "P1", ord, 2, 18);
            // O2 comes from R3, which falls before the range, so O2's 5 and E3's 5 are missing
            // from the Sales row.
            Line("O2", "P1", ord, 5, 50);                     // its requisition is out of range
            // One receipt straight from the order, one through a receiver bill of it.
            Execute("insert into BILL_RECEIVER (BillNo, FK_PURCHASE_ORDER_BILL_NO) values ('RC1', 'O1')");
            // E2 has no order number of its own and reaches O1 only through receiver RC1.
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, FK_PURCHASE_ORDER_BILL_NO, FK_RECEIVER_BILL_NO) values ('E1', '2024-03-07', 'O1', null), ('E2', '2024-03-08', null, 'RC1'), ('E3', '2024-03-09', 'O2', null)");
            Line("E1", "P1", ent, 1, 9);
            Line("E2", "P1", ent, 0.5m, 4.5m);
            Line("E3", "P1", ent, 5, 50);

            // An empty Dempartment is expected to give every department; the null constructor
            // argument is enough because no screen opens.
            var vm = new RequisitionDepartmentDetailActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20), Dempartment = string.Empty };
            vm.InitTableData();
            // Sales/Bolt works out as follows: requisitions give 2 and 20, because the deleted
            // 9/90 line and R3 are left out; orders give O1's 2 and 18; stock-ins give E1 1 + E2
            // 0.5 = 1.5 and 9 + 4.5 = 13.5.
            Assert.Equal(new[] { "IT|Nut|其他|1|5|0|0|0|0", "Sales|Bolt|Tools>Hand|2|20|2|18|1.5|13.5" },
                Assert.IsAssignableFrom<IEnumerable<RequisitionDetailInfo>>(vm.DataSourceFirst).Select(Row));

            // Rerunning InitTableData replaces DataSourceFirst, so the second check sees only the
            // rows of the "IT" department.
            vm.Dempartment = "IT";
            vm.InitTableData();
            Assert.Equal(new[] { "IT|Nut|其他|1|5|0|0|0|0" }, ((IEnumerable<RequisitionDetailInfo>)vm.DataSourceFirst).Select(Row));
        }
    }
}
