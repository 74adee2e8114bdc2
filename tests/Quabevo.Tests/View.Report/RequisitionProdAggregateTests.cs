/*
 * Builds requisitions, orders, quotes, receivers and stock-ins that do or don't trace back to
 * requisitions in a date range, then checks the single per-item row of the requisition aggregate
 * report's InitTableData. Line, Order and Enter insert one row each through Execute, and Order and
 * Enter fix every bill to one date. Each comment on the data names the case that row covers, and
 * the final asserts hold the totals those cases add up to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.RequisitionProdAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>083's own report query (InitTableData): per item, requisitions in the range and the orders and stock-ins that trace back to them.</summary>
    public class RequisitionProdAggregateTests : ReportDatabase
    {
        /// <summary>
        /// The type is appended to "ProdInfoOf", so "PurchaseOrder" becomes PROD_TYPE
        /// "ProdInfoOfPurchaseOrder"; lines default to product P1.
        /// </summary>
        private static void Line(string billNo, string type, decimal quantity, decimal amount, string prodNo = "P1")
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount, PROD_TYPE) values (@p0, @p1, @p2, @p3, @p4)", billNo, prodNo, quantity, amount, "ProdInfoOf" + type);
        }

        /// <summary>
        /// An order reaches a requisition either directly through its requisition number or through
        /// a quote; either may be null.
        /// </summary>
        private static void Order(string billNo, string requisitionNo, string quoteNo)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, PurchaseOrderDate, FK_PURCHASE_REQUISITION_BILL_NO, FK_QUOTE_BILL_NO) values (@p0, '2024-03-05 00:00:00', @p1, @p2)", billNo, requisitionNo, quoteNo);
        }

        /// <summary>
        /// A stock-in reaches an order either directly or through a receiver bill; either may be
        /// null.
        /// </summary>
        private static void Enter(string billNo, string orderNo, string receiverNo)
        {
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, FK_PURCHASE_ORDER_BILL_NO, FK_RECEIVER_BILL_NO) values (@p0, '2024-03-07 00:00:00', @p1, @p2)", billNo, orderNo, receiverNo);
        }

        [Fact]
        public void TotalsRequisitionsAndTheOrdersAndStockInsTracedBackToThem()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '01'), ('P2', 'C2', 'Nut', 'M8', 'pcs', '01')");
            // R2 at 09:00 on the end date still counts, R3 falls before the start date, and R4 is
            // deleted, so only R1 and R2 count.
            Execute("insert into BILL_PURCHASE_REQUISITION (BillNo, PurchaseRequisitionDate, IsDeleted) values ('R1', '2024-03-02 00:00:00', 0), ('R2', '2024-03-20 09:00:00', 0), ('R3', '2024-02-20 00:00:00', 0), ('R4', '2024-03-03 00:00:00', 1)");
            Line("R1", "PurchaseRequisition", 10, 100);
            Line("R2", "PurchaseRequisition", 5, 50);
            Line("R3", "PurchaseRequisition", 7, 70);   // requisition before the range
            Line("R4", "PurchaseRequisition", 8, 80);   // deleted requisition
            Line("R1", "PurchaseRequisition", 6, 60, "P2");   // item not chosen
            Order("O1", "R1", null);                    // made from the requisition
            Line("O1", "PurchaseOrder", 8, 72);
            // The quote's FK_INQUIRE_BILL_NO holds R2, so O2, which names only the quote, traces
            // back to R2.
            Execute("insert into BILL_QUOTE (BillNo, FK_INQUIRE_BILL_NO) values ('Q1', 'R2')");
            Order("O2", null, "Q1");                    // made from a quote that refers to the requisition
            Line("O2", "PurchaseOrder", 4, 40);
            Order("O3", null, null);                    // not traced to a requisition
            Line("O3", "PurchaseOrder", 99, 990);
            Order("O4", "R3", null);                    // traced to a requisition outside the range
            Line("O4", "PurchaseOrder", 9, 90);
            Enter("E1", "O1", null);                    // stock-in straight from the order
            Line("E1", "EnterWarehouse", 6, 54);
            Execute("insert into BILL_RECEIVER (BillNo, FK_PURCHASE_ORDER_BILL_NO) values ('RC1', 'O2')");
            Enter("E2", null, "RC1");                   // stock-in through a receiver bill of the order
            Line("E2", "EnterWarehouse", 3, 30);
            Enter("E3", "O3", null);                    // order not traced to a requisition
            Line("E3", "EnterWarehouse", 50, 500);

            // With no categories and only P1 chosen, P2's requisition line has to drop out.
            var vm = new RequisitionProdAggregateActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } }
            };
            vm.InitTableData();

            // Assert.Single fails if P2, or any other row, appears.
            var row = Assert.Single((IEnumerable<RequisitionDetailInfo>)vm.DataSourceFirst);
            // BillCount 2 counts the requisitions R1 and R2.
            Assert.Equal("Tools|C1|Bolt|M6|pcs|2", string.Join("|", row.CategoryName, row.ProdCustomNo, row.ProdName, row.DescItem, row.Unit, row.BillCount));
            // Requisitions give 10 + 5 = 15 and 100 + 50 = 150; orders give O1 8 + O2 4 = 12 and
            // 72 + 40 = 112, without O3 or O4; stock-ins give E1 6 + E2 3 = 9 and 54 + 30 = 84,
            // without E3.
            Assert.Equal("15|150|12|112|9|84", string.Join("|", row.PurchaseRequisitionQuantity, row.PurchaseRequisitionAmount, row.OrderQuantity, row.OrderAmount, row.EnterQuantity, row.EnterAmount));
        }
    }
}
