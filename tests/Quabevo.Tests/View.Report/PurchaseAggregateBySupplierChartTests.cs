/*
 * Seeds four suppliers and purchase orders that carry their totals in AggregateAmount, and selects
 * suppliers by name only. It runs the by-supplier chart report's InitTableData by month for 15
 * January to 20 March and checks the summed rows together with the supplier number and name on
 * each. As in the by-product chart test, _currentInfo is created by reflection in place of
 * OnInitialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.Report.PurchaseAggregateBySupplierChart;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>048's own report query (InitTableData): purchase-order totals per supplier and month.</summary>
    public class PurchaseAggregateBySupplierChartTests : ReportDatabase
    {
        private static void Order(string billNo, string supplierNo, string date, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, FK_SUPPLIER_NO, PurchaseOrderDate, AggregateAmount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)",
                billNo, supplierNo, date, amount, isDeleted);
        }

        [Fact]
        public void SumsTheSelectedSuppliersOrdersPerMonthAndFillsTheLeadingSuppliersEmptyMonths()
        {
            // Delta is chosen by name below, yet S4 is marked deleted here, so its February 500
            // must not appear.
            Execute("insert into SUPPLIER_INFO (SupplierNo, SupplierName, IsDeleted) values ('S1', 'Acme', 0), ('S2', 'Beta', 0), ('S3', 'Gamma', 0), ('S4', 'Delta', 1)");
            Order("O1", "S1", "2024-01-20 00:00:00", 100);
            // O1 and O2 add up to Acme's January total of 100 + 50 = 150.
            Order("O2", "S1", "2024-01-25 00:00:00", 50);
            Order("O3", "S1", "2024-03-20 10:00:00", 30);    // during the last day: counted
            Order("O4", "S2", "2024-03-05 00:00:00", 200);
            Order("O5", "S3", "2024-02-01 00:00:00", 500);   // supplier not selected
            Order("O6", "S4", "2024-02-01 00:00:00", 500);   // deleted supplier
            Order("O7", "S1", "2024-02-01 00:00:00", 500, 1); // deleted order
            Order("O8", "S1", "2024-03-21 00:00:00", 500);   // after the range
            Order("O9", "S1", "2024-01-14 00:00:00", 500);   // before the range

            var vm = new PurchaseAggregateBySupplierChartActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 1, 15),
                EndDate = new DateTime(2024, 3, 20),
                SelectedDateType = "月"
            };
            // SelectedSuppliers is not set in the initializer, so the view model must already hold
            // a collection to add to; only SupplierName is filled, and the expected rows still
            // carry S1 and S2.
            foreach (var name in new[] { "Acme", "Beta", "Delta" })
            {
                vm.SelectedSuppliers.Add(new SupplierInfo { SupplierName = name });
            }
            // The export context OnInitialize would create.
            var field = vm.GetType().GetField("_currentInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            // Needs the field's type to have a public parameterless constructor.
            field.SetValue(vm, Activator.CreateInstance(field.FieldType));
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IEnumerable<PurchaseAggregateBySupplierChartInfo>>(vm.DataSourceFirst);
            // Beta has the largest month, so it alone gets zero rows for its empty months.
            Assert.Equal(new[] { "S1|Acme|2024-01|150", "S2|Beta|2024-01|0", "S2|Beta|2024-02|0", "S2|Beta|2024-03|200", "S1|Acme|2024-03|30" },
                list.Select(x => string.Join("|", x.SupplierNo, x.SupplierName, x.PurchaseMonth, x.Amount.ToString("0.##"))));
        }
    }
}
