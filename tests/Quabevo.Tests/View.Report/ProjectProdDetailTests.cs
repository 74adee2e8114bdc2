/*
 * Seeds categories, items, project bills and payments into the report database and checks the
 * project-item report's totals, then its project and item filters. Two small subclasses reach
 * protected members: they call GetProdCondition and read _isNotSelectedProd. This checks that
 * choosing items without categories still counts as a choice, both in this report's base and in a
 * second view-model base under Quabevo.Module.Report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ProjectProdDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>072's own report query (InitTableData): order, stock-in, stock-out and payment totals per project and item.</summary>
    public class ProjectProdDetailTests : ReportDatabase
    {
        private static void Line(string billNo, string prodNo, decimal quantity, decimal amount, int isDeleted = 0)
        {
            // One bill line; isDeleted 1 marks a line the report must skip.
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)", billNo, prodNo, quantity, amount, isDeleted);
        }

        private static void Bill(string table, string dateColumn, string billNo, string date, string project, int isDeleted = 0)
        {
            // The table and date column are passed in, so one helper seeds orders, receipts and
            // issues, each with a project and a deletion flag.
            Execute("insert into " + table + " (BillNo, " + dateColumn + ", ProjectName, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, date, project, isDeleted);
        }

        [Fact]
        public void TotalsOrdersStockMovementsAndPaymentsPerProjectAndItem()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null), ('0101', 'Hand', 2, '01')");
            // P1 sits in category 0101 under 01, so its category prints as Tools>Hand; P2 and P3
            // sit directly in Tools.
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '0101'), ('P2', 'C2', 'Nut', 'M8', 'box', '01'), ('P3', 'C3', 'Pin', '', 'pcs', '01')");
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O1", "2024-03-05 00:00:00", "Alpha");
            Line("O1", "P1", 2, 20);
            Line("O1", "P1", 9, 90, 1);     // deleted line
            Line("O1", "P3", 1, 5);         // not selected
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E1", "2024-03-06 00:00:00", "Alpha");
            Line("E1", "P1", 1, 10);
            Bill("BILL_OUTWAREHOUSE", "OutDate", "X1", "2024-03-20 10:00:00", "Alpha");   // last day of the range, any time
            Line("X1", "P1", 1, 12);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O2", "2024-03-07 00:00:00", "Beta");
            Line("O2", "P2", 3, 30);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O3", "2024-03-07 00:00:00", null);   // no project
            Line("O3", "P1", 4, 40);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O4", "2024-03-21 00:00:00", "Alpha"); // after the range
            Line("O4", "P1", 5, 50);
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E2", "2024-03-06 00:00:00", "Alpha", 1);   // deleted bill
            Line("E2", "P1", 6, 60);
            // Payments against Alpha's order inside the range; one payment record is deleted.
            Execute("insert into BILL_PAYMENTRECORD (BillNo, PaymentDate, IsDeleted) values ('PR1', '2024-03-10 00:00:00', 0), ('PR2', '2024-03-11 00:00:00', 1)");
            // Payment lines point at the order with BillNo and at their payment record with
            // FK_BILL_NO; PR2's 100 falls away with its deleted record.
            Execute("insert into BILL_RECORD_INFO_OF_PAYMENTRECORD (BillNo, FK_BILL_NO, PaymentAmount) values ('O1', 'PR1', 15), ('O1', 'PR1', 5), ('O1', 'PR2', 100)");

            // "全部" selects every project; bills without a project, like O3, appear in no row.
            var vm = new ProjectProdDetailActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                ProjectSelected = "全部",
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } })
            };
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IList<ProjectProdDetailInfo>>(vm.DataSourceFirst);
            // Alpha P1: ordered 20 for 2 (the deleted 90 and the later O4 left out), received 10
            // for 1 (E2 deleted), issued 12 for 1 on the last day, paid 15 + 5 = 20. Beta P2 has
            // only its order, 30 for 3.
            Assert.Equal(new[] { "Alpha|P1|C1|Bolt|M6|pcs|Tools>Hand|20|2|10|1|12|1|20", "Beta|P2|C2|Nut|M8|box|Tools|30|3|0|0|0|0|0" },
                list.Select(x => string.Join("|", x.ProjectName, x.ProdNo, x.ProdCustomNo, x.ProdName, x.ProdDescItem, x.ProdUnit, x.ProdCat,
                    x.OrderBillAmount, x.OrderQuantity, x.EnterBillAmount, x.EnterQuantity, x.OutBillAmount, x.OutQuantity, x.PayAmount)));

            // One project chosen: only its rows.
            vm.ProjectSelected = "Beta";
            vm.InitTableData();
            Assert.Equal(new[] { "Beta|P2" }, ((IList<ProjectProdDetailInfo>)vm.DataSourceFirst).Select(x => x.ProjectName + "|" + x.ProdNo));

            // No item chosen: every item is reported.
            vm.ProjectSelected = "Alpha";
            vm.SelectedProds.Clear();
            vm.InitTableData();
            // With no items chosen, P3 from Alpha's O1 appears beside P1; rows are sorted here
            // because their order is not asserted.
            Assert.Equal(new[] { "Alpha|P1", "Alpha|P3" }, ((IList<ProjectProdDetailInfo>)vm.DataSourceFirst).Select(x => x.ProjectName + "|" + x.ProdNo).OrderBy(x => x));
        }

        /// <summary>
        /// Exposes the protected item condition of the report view model, built with the same null
        /// as in the report test.
        /// </summary>
        private class Probe : ProjectProdDetailActiveReportViewModel
        {
            public Probe() : base(null) { }

            /// <summary>
            /// GetProdCondition sets _isNotSelectedProd, which is read only after the call.
            /// </summary>
            public bool NotSelectedProd() { GetProdCondition(); return _isNotSelectedProd; }
        }

        private class ModuleProbe : Quabevo.Module.Report.ViewModels.ProjectActiveReportViewModel
        {
            /// <summary>
            /// Stubs for the base class's overridable members, so the probe can be built without a
            /// report file or data.
            /// </summary>
            public override System.IO.Stream ReportStream { get { return null; } }

            public override void InitTableData() { }

            public bool NotSelectedProd(string prodNo)
            {
                // OnInitialize is called first, as the screen would be initialized, and then one
                // product is chosen.
                OnInitialize();
                SelectedProds.Add(new Quabevo.Domain.Modules.Products.ProdInfo { ProdNo = prodNo });
                GetProdCondition();
                return _isNotSelectedProd;
            }
        }

        [Fact]
        public void ProductsChosenWithoutACategoryAreNotReadAsNoChoice()
        {
            var vm = new Probe { SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(), SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } } };
            Assert.False(vm.NotSelectedProd());
            vm.SelectedProds.Clear();
            // With the item removed and no category chosen, the report counts it as no choice.
            Assert.True(vm.NotSelectedProd());

            // 018's copy of the base class asks IocApp for the product repository first.
            var saved = Quabevo.Core.Container.IocApp.GetInstance;
            // Every IocApp lookup now returns null, so the base class finds no product repository;
            // the original delegate comes back in finally even if the assertion fails.
            Quabevo.Core.Container.IocApp.GetInstance = (name, type, key) => null;
            try
            {
                Assert.False(new ModuleProbe().NotSelectedProd("P1"));
            }
            finally
            {
                Quabevo.Core.Container.IocApp.GetInstance = saved;
            }
        }
    }
}
