/*
 * Seeds categories, products and purchase orders with their lines, sets the view model's range,
 * supplier, project and item filters, and compares the rows of InitTableData as pipe-joined
 * strings. The first test checks the filters and the displayed column values. The second runs
 * another view model of this report over similar data and checks the summary text built from its
 * query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ProductOrderJournalAccount;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>077's own report query (InitTableData): the order lines of the chosen items, suppliers and project.</summary>
    public class ProductOrderJournalAccountTests : ReportDatabase
    {
        /// <summary>
        /// Every order gets the custom part PO-. The expected custom number is PO- followed by the
        /// bill number without its first two characters.
        /// </summary>
        private static void Order(string billNo, string date, string supplier, string project, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, BillNoCustomPart, PurchaseOrderDate, SupplierName, ProjectName, IsDeleted) values (@p0, 'PO-', @p1, @p2, @p3, @p4)",
                billNo, date, supplier, project, isDeleted);
        }

        /// <summary>
        /// Fixes the descriptive columns and a deduction of 0.5, so the second assertion can check
        /// them on every row.
        /// </summary>
        private static void Line(string billNo, string prodNo, decimal quantity, decimal unitPrice, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, ProdName, ProdCustomNo, DescItem, Unit, Quantity, UnitPrice, DeductAmount, Amount, Remarks, IsDeleted) values (@p0, @p1, 'Bolt', 'C1', 'M6', 'pcs', @p2, @p3, 0.5, @p4, 'r', @p5)",
                billNo, prodNo, quantity, unitPrice, amount, isDeleted);
        }

        [Fact]
        public void ListsTheOrderLinesOfTheChosenItemsSuppliersAndProject()
        {
            // Three category levels above P1, whose expected category name joins them as
            // Tools>Hand>Small.
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null), ('0101', 'Hand', 2, '01'), ('010101', 'Small', 3, '0101')");
            Execute("insert into PROD_INFO (ProdNo, ProdName, FK_CAT_CODE) values ('P1', 'Bolt', '010101'), ('P2', 'Nut', '010101')");
            Order("CG20240305000001", "2024-03-05 00:00:00", "Acme", "Alpha");
            Line("CG20240305000001", "P1", 2, 1.5m, 2.5m);
            Line("CG20240305000001", "P1", 9, 9m, 9m, 1);   // deleted line
            Line("CG20240305000001", "P2", 9, 9m, 9m);      // item not chosen
            Order("CG20240320000002", "2024-03-20 13:00:00", "Acme", "Beta");   // last day of the range, any time
            Line("CG20240320000002", "P1", 1.2346m, 3m, 3.7m);
            Order("CG20240306000003", "2024-03-06 00:00:00", "Other", "Alpha"); // supplier not chosen
            Line("CG20240306000003", "P1", 1, 1m, 1m);
            Order("CG20240321000004", "2024-03-21 00:00:00", "Acme", "Alpha");  // after the range
            Line("CG20240321000004", "P1", 1, 1m, 1m);
            Order("CG20240307000005", "2024-03-07 00:00:00", "Acme", "Alpha", 1); // deleted order
            Line("CG20240307000005", "P1", 1, 1m, 1m);

            // 全部 admits every project, and with an empty category list the one chosen product
            // limits the lines to P1.
            var vm = new ProductOrderJournalAccountActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                ProjectSelected = "全部",
                SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" } },
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } }
            };
            vm.InitTableData();

            var list = ((IEnumerable<ProductOrderJournalAccountDetailInfo>)vm.DataSourceFirst).ToList();
            // Rows come in date order here. The date shows without its time, and quantity 1.2346
            // comes out as 1.235, rounded to three places.
            Assert.Equal(new[]
                {
                    "2024-03-05|CG20240305000001|PO-20240305000001|Alpha|1.5|2|0.5|2.5",
                    "2024-03-20|CG20240320000002|PO-20240320000002|Beta|3|1.235|0.5|3.7"
                },
                list.Select(x => string.Join("|", x.BillDate, x.BillNo, x.BillCustomNo, x.ProjectName, x.UnitPrice, x.Quantity, x.DeductAmount, x.Amount)));
            // These columns are the same on both rows, taken from the category chain, the order's
            // supplier and the line.
            Assert.All(list, x => Assert.Equal("Tools>Hand>Small|Acme|P1|C1|Bolt|M6|pcs|r",
                string.Join("|", x.CategoryName, x.SupplierName, x.ProdNo, x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit, x.Remarks)));

            // One project chosen: only its orders.
            vm.ProjectSelected = "Beta";
            // Rerunning after a filter change replaces DataSourceFirst.
            vm.InitTableData();
            Assert.Equal(new[] { "CG20240320000002" }, ((IEnumerable<ProductOrderJournalAccountDetailInfo>)vm.DataSourceFirst).Select(x => x.BillNo));
        }

        [Fact]
        public void TheModuleReportSummarisesTheOrderedAmountOfItsQuery()
        {
            // 020's copy of the report (loaded by 018's ReportBuilder): after its query the summary text names the item with
            // the highest ordered amount.
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            Execute("insert into PROD_INFO (ProdNo, ProdName, FK_CAT_CODE) values ('P1', 'Bolt', '01')");
            Order("CG20240305000001", "2024-03-05 00:00:00", "Acme", "Alpha");
            Line("CG20240305000001", "P1", 2, 1.5m, 2.5m);
            Order("CG20240320000002", "2024-03-20 13:00:00", "Acme", "Beta");
            Line("CG20240320000002", "P1", 1, 3.7m, 3.7m);

            // Saved so the container lookup is restored for other tests whatever the outcome.
            var saved = Quabevo.Core.Container.IocApp.GetInstance;
            Quabevo.Core.Container.IocApp.GetInstance = (name, type, key) => null;   // the product repository the item filter asks for
            try
            {
                // This view model takes the domain product types, and supplier and project are
                // left unset.
                var vm = new Quabevo.Module.Report.ProductOrderJournalAccount.ProductOrderJournalAccountActiveReportViewModel(null)
                {
                    StartDate = new DateTime(2024, 3, 1),
                    EndDate = new DateTime(2024, 3, 20),
                    SelectedProdCategories = new ObservableCollection<Quabevo.Domain.Modules.Products.ProdCategoryInfo>(),
                    SelectedProds = new ObservableCollection<Quabevo.Domain.Modules.Products.ProdInfo> { new Quabevo.Domain.Modules.Products.ProdInfo { ProdNo = "P1" } }
                };
                vm.InitTableData();
                // Runs after the query, since the text is built from its rows.
                vm.InitParseText();

                // 2.5 + 3.7 = 6.2 for the one chosen item, which is therefore also the highest;
                // the text opens with four spaces.
                Assert.StartsWith("    自2024年03月01日-2024年03月20日，您选择的1个物品，累计订购金额6.2元。其中“Bolt”订购金额最多，达到6.2元", vm.ChartText);
            }
            finally
            {
                Quabevo.Core.Container.IocApp.GetInstance = saved;
            }
        }
    }
}
