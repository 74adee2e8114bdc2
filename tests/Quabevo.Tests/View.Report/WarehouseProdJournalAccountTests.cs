/*
 * Checks the stock journal report: each in-range stock-in and stock-out line of the selected
 * product, with the running balance after it and the header fields of its bill. Enter and Out
 * write a header plus one line through Line. The balance starts from the opening quantity plus the
 * movements before the start date. InitTableData is run again after BillTypeSelected changes,
 * replacing DataSourceFirst.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.WarehouseProdJournalAccount;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>093's own report query (InitTableData): stock-in and stock-out lines of the chosen items with the running balance.</summary>
    public class WarehouseProdJournalAccountTests : ReportDatabase
    {
        private static void Enter(string billNo, string date, decimal quantity, int isDeleted = 0)
        {
            // Stock-in headers carry supplier and project; stock-out headers carry project,
            // reason, department and person, so each row type leaves the other's columns empty.
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, SupplierName, ProjectName, IsDeleted) values (@p0, @p1, 'Acme', 'Alpha', @p2)", billNo, date, isDeleted);
            Line(billNo, "EnterWarehouse", quantity);
        }

        private static void Out(string billNo, string date, decimal quantity)
        {
            Execute("insert into BILL_OUTWAREHOUSE (BillNo, OutDate, ProjectName, OutReason, UseDepartment, UsePerson) values (@p0, @p1, 'Beta', 'use', 'Ops', 'Li')", billNo, date);
            Line(billNo, "OutWarehouse", quantity);
        }

        private static void Line(string billNo, string type, decimal quantity)
        {
            // Every line has unit price 2, deduction 0.5 and amount quantity × 2, so the 4-unit
            // stock-out shows amount 8, with the deduction not taken off.
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, ProdCustomNo, ProdName, DescItem, Unit, Quantity, UnitPrice, DeductAmount, Amount, Remarks, PROD_TYPE) values (@p0, 'P1', 'C1', 'Bolt', 'M6', 'pcs', @p1, 2, 0.5, @p2, 'r', @p3)",
                billNo, quantity, quantity * 2, "ProdInfoOf" + type);
        }

        [Fact]
        public void ListsStockInAndOutLinesWithTheRunningBalance()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            // PROD_INFO has no custom number, description or unit, so C1, M6 and pcs in the
            // results come from the bill line.
            Execute("insert into PROD_INFO (ProdNo, ProdName, FK_CAT_CODE) values ('P1', 'Bolt', '01')");
            Execute("insert into BILL_WAREHOUSE_INFO (FK_PROD_NO, OriginalQuantity) values ('P1', 100)");   // opening stock
            Enter("RK20240220000001", "2024-02-20 00:00:00", 5);     // before the range: only in the balance
            Enter("RK20240305000002", "2024-03-05 00:00:00", 10);
            Out("CK20240305000003", "2024-03-05 00:00:00", 4);       // same day, later sequence number
            Out("CK20240320000004", "2024-03-20 16:00:00", 1);       // last day of the range, any time
            Enter("RK20240321000005", "2024-03-21 00:00:00", 50);    // after the range
            Enter("RK20240306000006", "2024-03-06 00:00:00", 70, 1); // deleted bill

            // Both stock-ins and stock-outs, from either project, appear with these bill type and
            // project choices.
            var vm = new WarehouseProdJournalAccountActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                BillTypeSelected = "全部",
                ProjectSelected = "全部",
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } }
            };
            vm.InitTableData();

            Func<IEnumerable<string>> rows = () => ((IEnumerable<WarehouseFlowDetailInfo>)vm.DataSourceFirst).Select(x => string.Join("|",
                x.BillNo, x.BusinessType, x.BillDate, x.FlowTime, x.EnterQuantity, x.OutQuantity, x.StockSurplus, x.SupplierName, x.ProjectName, x.OutReason, x.UseDepartment, x.UsePerson));
            // Balance: 100 opening + 5 before the start = 105. The same-day stock-in of 10 gives
            // 115, the stock-out of 4 gives 111, and the last-day stock-out of 1 gives 110.
            // FlowTime is the bill date plus the last four digits of the bill number, which orders
            // the two same-day bills. In the listed order the stock-in comes last, although its
            // balance falls between the other two.
            Assert.Equal(new[]
                {
                    "CK20240305000003|出库|2024-03-05|2024-03-050003||4|111||Beta|use|Ops|Li",
                    "CK20240320000004|出库|2024-03-20|2024-03-200004||1|110||Beta|use|Ops|Li",
                    "RK20240305000002|入库|2024-03-05|2024-03-050002|10||115|Acme|Alpha|||"
                }, rows());
            var line = ((IEnumerable<WarehouseFlowDetailInfo>)vm.DataSourceFirst).First();
            // The first row is the 4-unit stock-out.
            Assert.Equal("Tools|P1|C1|Bolt|M6|pcs|2|0.5|8|r", string.Join("|", line.CategoryName, line.ProdNo, line.ProdCustomNo, line.ProdName, line.DescItem, line.Unit, line.UnitPrice, line.DeductAmount, line.Amount, line.Remarks));

            // Stock-outs only.
            vm.BillTypeSelected = "出库";
            vm.InitTableData();
            Assert.Equal(new[] { "CK20240305000003", "CK20240320000004" }, ((IEnumerable<WarehouseFlowDetailInfo>)vm.DataSourceFirst).Select(x => x.BillNo));
        }
    }
}
