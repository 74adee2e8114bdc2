/*
 * Exercises SqliteHelper, ReportUpdateHelper and DbRepairHelper against SQLite files created
 * inside a per-test temp folder. Use points the static SqliteHelper.ConnectionString at one
 * database and runs the setup statements through Update. The constructor keeps the value found at
 * start in _saved, and Dispose restores it before deleting the folder. Column reads a result set
 * back as strings, so assertions compare plain arrays. Because ConnectionString is static, these
 * tests depend on running one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Xunit;

namespace Quabevo.Tests.Core.Common
{
    // One class: the tests share the static SqliteHelper.ConnectionString.
    public class SqliteHelperTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "qb-" + Guid.NewGuid().ToString("N"));
        private readonly string _saved = SqliteHelper.ConnectionString;

        public SqliteHelperTests() => Directory.CreateDirectory(_root);

        // The database QuabevoData/Quabevo.db3 under folder (an absolute path), inside the temp root.
        private string Db(string folder)
        {
            // folder is joined by plain concatenation, so it must begin and end with a separator:
            // "/a/" gives <root>/a/QuabevoData/Quabevo.db3. An absolute path such as DocumentPath
            // is nested under the root this way, where Path.Combine would discard the root.
            var file = _root + folder + Path.Combine("QuabevoData", "Quabevo.db3");
            // Only the folder is created here. The database file itself does not exist until a
            // connection opens it, which NullDbPassWordNeedsAReadableFile relies on.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            return file;
        }

        private static void Use(string file, params string[] sql)
        {
            // Pooling=False closes the file with each connection, so no pooled handle keeps the
            // database open when Dispose deletes the folder.
            SqliteHelper.ConnectionString = "Data Source=" + file + ";Pooling=False";
            SqliteHelper.Update(sql.ToList());
        }

        private static string[] Column(string sql, int col = 0) =>
            SqliteHelper.Query(sql).Tables[0].Rows.Cast<DataRow>().Select(r => r[col].ToString()).ToArray();

        public void Dispose()
        {
            SqliteHelper.ConnectionString = _saved;
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ReportBackupAndRecoverRoundTrip()
        {
            Use(Db("/a/"), "create table Report (ReportFile text, DisplayName text)",
                "insert into Report values ('1','a')", "insert into Report values ('2','b')");
            // The backup is taken with rows 1 and 2, and row 3 is added afterwards. Recovery is
            // expected to restore exactly the backed-up rows, so row 3 has to disappear rather
            // than stay alongside them.
            ReportUpdateHelper.BackupReportRecord();
            SqliteHelper.Update(new List<string> { "insert into Report values ('3','c')" });

            ReportUpdateHelper.RecoverReportRecord();

            Assert.Equal(new[] { "1", "2" }, Column("select ReportFile from Report order by ReportFile"));
        }

        [Fact]
        public void UpdateReportRecordKeepsEachEquivalentReportRowOnce()
        {
            Use(Db("/d/"), "create table Report (ReportFile text, DisplayName text)",
                "create table EquivalentReport (EquivalentReportFile text, LastReportFile text)",
                "insert into EquivalentReport values ('new.rdlx','old.rdlx')");

            // The same list is applied twice. The assertions expect one EquivalentReport row for
            // old.rdlx and one Report row, so a repeated update must not add duplicates.
            ReportUpdateHelper.UpdateReportRecord(new List<string> { "1" });
            ReportUpdateHelper.UpdateReportRecord(new List<string> { "1" });

            Assert.Equal(new[] { "new.rdlx" }, Column("select EquivalentReportFile from EquivalentReport where LastReportFile = 'old.rdlx'"));
            Assert.Equal(new[] { "1" }, Column("select ReportFile from Report"));
        }

        [Fact]
        public void UpdateRollsBackAllOnAFailingStatement()
        {
            Use(Db("/b/"), "create table T (v integer)");
            // The second statement names a table that does not exist. The first insert must vanish
            // with it, so Update has to run the whole list as one transaction.
            Assert.ThrowsAny<Exception>(() => SqliteHelper.Update(new List<string> { "insert into T values (1)", "insert into Nope values (2)" }));
            Assert.Empty(Column("select v from T"));
        }

        [Fact]
        public void NullDbPassWordNeedsAReadableFile()
        {
            var file = Db("/c/");
            // At this point only the folder exists, so the check is expected to fail. After Use
            // creates the database without a password, the same check succeeds.
            Assert.False(SqliteHelper.NullDbPassWord(file));
            Use(file, "create table T (v integer)");
            Assert.True(SqliteHelper.NullDbPassWord(file));
        }

        [Fact]
        public void RepairDbAddsMissingTableColumnIndexAndDropsExtraIndex()
        {
            // The reference database sits where DocumentPath is swapped for QuabevoInstallPath.
            Use(Db(UrlHelper.QuabevoInstallPath), "create table A (id integer primary key, name text, extra text default 'x')",
                "create index ix_a_name on A(name)", "create table B (id integer)");
            Use(Db(UrlHelper.DocumentPath), "create table A (id integer primary key, name text)",
                "create index ix_old on A(id)", "insert into A (id, name) values (1, 'n')");
            var msg = new List<string>();

            // If repair reports false, the collected messages become the assertion's failure text.
            Assert.True(DbRepairHelper.RepairDB(msg), string.Join("\n", msg));

            // After repair, A is expected to gain the column extra, whose default 'x' also fills
            // the existing row. B is created, ix_a_name is added, and ix_old, which the reference
            // database lacks, is dropped.
            Assert.Equal(new[] { "id", "name", "extra" }, Column("pragma table_info(A)", 1));
            Assert.Equal(new[] { "A", "B", "ix_a_name" }, Column("select name from sqlite_master order by name"));
            Assert.Equal(new[] { "x" }, Column("select extra from A"));
        }

        [Fact]
        public void RecalculateProductCostSetsTotalStockToTheSummedQuantity()
        {
            // RecalculateProductCost is found below by name as a non-public static method with no
            // parameters. If it is renamed or gains parameters, GetMethod returns null and the
            // Invoke line throws NullReferenceException.
            Use(Db("/e/"), "create table StockRecord (AuditTime text, LocalCode text, ChgQty numeric, CostAmount numeric)",
                "create table RetailProduct (LocalCode text, cost numeric, totalStock numeric, lastupdateTime text)",
                "insert into RetailProduct (LocalCode) values ('p1')",
                "insert into StockRecord values ('2024-01-01 00:00:00', 'p1', 10, 50)",
                "insert into StockRecord values ('2024-01-02 00:00:00', 'p1', 5, 40)");

            // RepairDB does not call it, so it is reached directly.
            typeof(DbRepairHelper).GetMethod("RecalculateProductCost", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);

            // Quantities 10 and 5 sum to 15. The expected cost 6 equals the summed CostAmount 90
            // divided by 15.
            Assert.Equal(new[] { "15" }, Column("select totalStock from RetailProduct"));
            Assert.Equal(new[] { "6" }, Column("select cost from RetailProduct"));
        }
    }
}
