/*
 * Base for the purchase report tests; it seeds rows through the inherited Execute. Products lays
 * down a two-level category tree and three products, Bill writes a bill header into a named table
 * and date column, and Line copies a product's columns from PROD_INFO into a BILL_PROD_INFO line
 * and returns its Id. Start and End give the shared range, while Suppliers and Prods build
 * selection collections holding only a name or number. Products must run before Line, since Line
 * reads PROD_INFO.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// Rows shared by the supplier/product report tests (102-110): categories, products, bills and their product lines.
    /// </summary>
    public abstract class PurchaseReportDatabase : ReportDatabase
    {
        /// <summary>
        /// The tests built on this range expect bills at 10:30 on End to count and bills on the
        /// 21st to drop out.
        /// </summary>
        protected static readonly DateTime Start = new DateTime(2024, 3, 1), End = new DateTime(2024, 3, 20);

        /// <summary>Category "Tools" (level 1) with "Hand" (level 2) under it; products P1 (Bolt, Hand), P2 (Nut, Tools),
        /// P3 (Gear) in a deleted category, which the reports' category join drops.</summary>
        protected static void Products()
        {
            Category("K1", "Tools", 1, null, 0);
            Category("K2", "Hand", 2, "K1", 0);
            Category("K9", "Old", 1, null, 1);
            Prod("P1", "Bolt", "K2");
            Prod("P2", "Nut", "K1");
            Prod("P3", "Gear", "K9");
        }

        private static void Category(string code, string name, int level, string parent, int isDeleted)
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)",
                code, name, level, parent, isDeleted);
        }

        private static void Prod(string no, string name, string category)
        {
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                no, "C-" + no, name, "M6", "pcs", category);
        }

        /// <summary>A bill row in <paramref name="table"/> whose date column is <paramref name="dateColumn"/>.</summary>
        protected static void Bill(string table, string dateColumn, string billNo, string date, string supplier, int isDeleted = 0, string project = "Site A")
        {
            // The date parameter is reused as AddedTime, so a bill's added time matches its bill
            // date.
            Execute(string.Format("insert into {0} (BillNo, {1}, SupplierName, ProjectName, IsDeleted, AddedTime) values (@p0, @p1, @p2, @p3, @p4, @p1)", table, dateColumn),
                billNo, date, supplier, project, isDeleted);
        }

        /// <summary>A BILL_PROD_INFO line; returns its Id.</summary>
        protected static long Line(string billNo, string prodNo, decimal quantity, decimal amount, int isDeleted = 0, string prodType = null)
        {
            // The insert-select copies the product's number, custom number, name, DescItem and
            // unit, and with no matching PROD_INFO row nothing is inserted. Unit price is amount
            // over quantity, for example 6 / 4 = 1.5, and is set to 0 for zero quantity to avoid
            // dividing by zero.
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, ProdCustomNo, ProdName, DescItem, Unit, Quantity, UnitPrice, Amount, Remarks, PROD_TYPE, IsDeleted)"
                    + " select @p0, ProdNo, ProdCustomNo, ProdName, DescItem, Unit, @p2, @p3, @p4, 'r-' || @p0, @p5, @p6 from PROD_INFO where ProdNo = @p1",
                billNo, prodNo, quantity, quantity == 0 ? 0 : amount / quantity, amount, prodType, isDeleted);
            // The largest Id is taken to be the line just inserted.
            return Convert.ToInt64(Scalar("select max(Id) from BILL_PROD_INFO"));
        }

        protected static object Scalar(string sql)
        {
            // Opens a fresh connection on SqliteHelper's connection string for each call and
            // disposes it after the single scalar read.
            using (var conn = new System.Data.SQLite.SQLiteConnection(Quabevo.Core.Common.Helpers.SqliteHelper.ConnectionString))
            using (var command = new System.Data.SQLite.SQLiteCommand(sql, conn))
            {
                conn.Open();
                return command.ExecuteScalar();
            }
        }

        protected static ObservableCollection<SupplierInfo> Suppliers(params string[] names)
        {
            return new ObservableCollection<SupplierInfo>(names.Select(n => new SupplierInfo { SupplierName = n }));
        }

        protected static ObservableCollection<ProdInfo> Prods(params string[] nos)
        {
            return new ObservableCollection<ProdInfo>(nos.Select(n => new ProdInfo { ProdNo = n }));
        }
    }
}
