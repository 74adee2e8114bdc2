/*
 * Runs the data-repair tool's ShellViewModel on a per-test copy of the template SQLite database,
 * seeding orders and goods receipts with plain SQL and reading results back the same way. Each
 * instance points the shared SqliteHelper.ConnectionString at its copy, and Dispose restores it
 * before deleting the file. Shell() injects two services from a class-wide container and loads the
 * bills. The tests then drive matching, checking, binding and unbinding, and one checks the
 * window's XAML against the view model.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;
using Autofac;
using Quabevo.Core.AOP;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Quabevo.Tool.DataRepair.Model;
using Quabevo.Tool.DataRepair.Specific;
using Quabevo.Tool.DataRepair.ViewModels;
using Xunit;

namespace Quabevo.Tests.Tool.DataRepair
{
    /// <summary>
    /// 092's ShellViewModel on a copy of the template database. ClassFactory resolves nothing under Mono, so the two services
    /// its constructor asks for are set from a container built as 044 registers them (002's scan of 064 and 086), and the
    /// bills are loaded by its own Init, as OnViewLoaded does. Without an Application the message dialogs show nothing.
    /// </summary>
    public class ShellViewModelTests : IDisposable
    {
        /// <summary>
        /// Shared by every test in the class; only services are taken from it, while each test's
        /// data lives in its own database copy.
        /// </summary>
        private static readonly IContainer Container = Build();

        /// <summary>
        /// A fresh Guid per test instance; xUnit makes a new instance for each test, so no two
        /// tests share a database file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "Quabevo-" + Guid.NewGuid() + ".db3");

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the connection
        /// string before it is redirected to the copy.
        /// </summary>
        private readonly string _connectionString = SqliteHelper.ConnectionString;

        /// <summary>
        /// Counts order lines across Order calls; starting from 0, the first order's lines get Ids
        /// 1 and 2, which Received(1) and Received(2) rely on.
        /// </summary>
        private int _lineId;

        public ShellViewModelTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Quabevo.db3"), _file);
            // Pooling is off so connections are really closed after each Execute, and none still
            // holds the file when Dispose deletes it.
            SqliteHelper.ConnectionString = "Data Source=" + _file + ";Pooling=False";
        }

        public void Dispose()
        {
            SqliteHelper.ConnectionString = _connectionString;
            File.Delete(_file);
        }

        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            // Scans the assemblies of ProdInfoService and PrimaryNumChecker, giving the container
            // the services Shell() resolves.
            builder.RegisterAssemblies(true, typeof(ProdInfoService).Assembly, typeof(PrimaryNumChecker).Assembly);
            var container = builder.Build();
            // Started only after the container is built, the same order as registering before Init
            // in the shell.
            Cache.Init();
            return container;
        }

        /// <summary>
        /// Opens a fresh connection for each statement on whatever SqliteHelper.ConnectionString
        /// holds now, and returns the first column of the first row, which Link and Received read;
        /// for inserts the result is not used.
        /// </summary>
        private static object Execute(string sql, params object[] values)
        {
            using (var conn = new SQLiteConnection(SqliteHelper.ConnectionString))
            using (var command = new SQLiteCommand(sql, conn))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    // Parameters are positional: values[0] binds to @p0, values[1] to @p1, so the
                    // SQL and the arguments must list them in the same order.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>An order with its lines in BILL_PROD_INFO_OF_PURCHASE_ORDER (read by 064) and, under the same Id, in
        /// BILL_PROD_INFO (read by the recalculation SQL).</summary>
        private void Order(string billNo, string supplier, string date, params string[] prods)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, FK_SUPPLIER_NO, PurchaseOrderDate) values (@p0, @p1, @p2)", billNo, supplier, date);
            foreach (var prod in prods)
            {
                _lineId++;
                Execute("insert into BILL_PROD_INFO (Id, ProdNo, FK_BILL_NO, Quantity, PROD_TYPE) values (@p0, @p1, @p2, 10, 'ProdInfoOfPurchaseOrder')", _lineId, prod, billNo);
                // ReceiverQuantity starts at a wrong 99, so the values the binding test reads (8
                // and 1) show that the recalculation overwrote it.
                Execute("insert into BILL_PROD_INFO_OF_PURCHASE_ORDER (Id, FK_PROD_NO, FK_BILL_NO, Quantity, ReceiverQuantity) values (@p0, @p1, @p2, 10, 99)", _lineId, prod, billNo);
            }
        }

        /// <summary>A goods receipt; lines are "prod:quantity", in BILL_PROD_INFO_OF_ENTERWAREHOUSE (read by 064) and in
        /// BILL_PROD_INFO (read by the recalculation SQL).</summary>
        private void Receipt(string billNo, string supplier, string date, string orderNo, params string[] lines)
        {
            // RepairAudit starts with '[seed];' so the binding test can see that the tool appends
            // its entry after the existing text.
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, FK_SUPPLIER_NO, EnterDate, FK_PURCHASE_ORDER_BILL_NO, RepairAudit) values (@p0, @p1, @p2, @p3, '[seed];')",
                billNo, supplier, date, orderNo);
            foreach (var line in lines.Select(l => l.Split(':')))
            {
                Execute("insert into BILL_PROD_INFO_OF_ENTERWAREHOUSE (FK_PROD_NO, FK_BILL_NO, Quantity) values (@p0, @p1, @p2)", line[0], billNo, line[1]);
                Execute("insert into BILL_PROD_INFO (ProdNo, FK_BILL_NO, Quantity, PROD_TYPE) values (@p0, @p1, @p2, 'ProdInfoOfEnterWarehouse')", line[0], billNo, line[1]);
            }
        }

        private static ShellViewModel Shell()
        {
            // Created without its services; the two private fields are filled by reflection before
            // Init, which loads the order and receipt lists.
            var vm = new ShellViewModel();
            Set(vm, "_purchaseOrderService", Container.Resolve<IPurchaseOrderService>());
            Set(vm, "_enterwareService", Container.Resolve<IEnterWarehouseBillInfoService>());
            typeof(ShellViewModel).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);
            return vm;
        }

        private static void Set(ShellViewModel vm, string field, object value)
        {
            // A renamed field makes GetField return null and SetValue then throws, so the test
            // fails at setup rather than later.
            typeof(ShellViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vm, value);
        }

        /// <summary>
        /// After its update the tool reloads the order with 064's GetRelativeEntity, which asks ClassFactory (nothing under
        /// Mono) for the receipt service once the order has receipts.
        /// </summary>
        private static void UpToTheReload(Action action)
        {
            var e = Record.Exception(action);
            // && binds tighter than ||: this passes on no exception, or on a
            // NullReferenceException thrown inside GetRelativeEntity; any other failure fails with
            // its full text as the message.
            Assert.True(e == null || e is NullReferenceException && e.StackTrace.Contains("PurchaseOrderService.GetRelativeEntity"), e?.ToString());
        }

        private static string Link(string billNo)
        {
            // Returns "order|audit"; ifnull turns an unlinked receipt into "|[seed];" rather than
            // null, since concatenating a null gives null.
            return (string)Execute("select ifnull(FK_PURCHASE_ORDER_BILL_NO, '') || '|' || RepairAudit from BILL_ENTERWAREHOUSE where BillNo = @p0", billNo);
        }

        private static decimal Received(int lineId)
        {
            // ExecuteScalar yields the numeric type SQLite stored, so it is converted to decimal
            // for comparison with 8m, 1m and so on.
            return Convert.ToDecimal(Execute("select ReceiverQuantity from BILL_PROD_INFO_OF_PURCHASE_ORDER where Id = @p0", lineId));
        }

        [Fact]
        public void ChoosingAnOrderMarksTheUnlinkedReceiptsOfItsSupplierFromItsDateWithTheSameProducts()
        {
            Order("PO1", "S1", "2024-03-01 00:00:00", "P1", "P2");
            Receipt("E1", "S1", "2024-03-01 00:00:00", null, "P2:1", "P1:1");   // same day, other line order
            Receipt("E2", "S1", "2024-03-10 00:00:00", null, "P1:1", "P2:1");
            Receipt("E3", "S1", "2024-02-28 00:00:00", null, "P1:1", "P2:1");   // before the order
            Receipt("E4", "S2", "2024-03-05 00:00:00", null, "P1:1", "P2:1");   // other supplier
            Receipt("E5", "S1", "2024-03-05 00:00:00", null, "P1:1", "P3:1");   // other product set
            Receipt("E6", "S1", "2024-03-05 00:00:00", null, "P1:1");           // fewer products
            Receipt("E7", "S1", "2024-03-05 00:00:00", "PO9", "P1:1", "P2:1");  // linked to another order
            var vm = Shell();
            // All receipts are listed, so E7 is left out by the matching rules and not by the
            // filter.
            vm.OnlyShowNoRelatedEnterware = false;
            vm.SelectedPurchaseOrder = vm.PurchaseOrderBills.Single(o => o.RealBill.BillNo == "PO1");

            // Matching counts E1 despite its reversed line order, and E2 nine days later; E3 to E7
            // each break the one rule noted on its line.
            vm.ClickRadioButton();

            Assert.Equal(new[] { "E1", "E2" }, vm.EnterWareBills.Where(e => e.IsMatched).Select(e => e.RealBill.BillNo).OrderBy(n => n));
            Assert.Equal(2, vm.RelatedOrMatchedCount);
        }

        [Fact]
        public void CheckGivesErrorsForDateAndSupplierAndWarningsForProducts()
        {
            Func<string, string, string, string[], EnterWarehouseBillInfo> receipt = (no, supplier, date, prods) => new EnterWarehouseBillInfo
            {
                BillNo = no, FK_SUPPLIER_NO = supplier, EnterDate = DateTime.Parse(date),
                ProdInfos = prods.Select(p => new ProdInfoOfEnterWarehouse { FK_PROD_NO = p }).ToList()
            };
            var order = new PurchaseOrderBillInfo
            {
                BillNo = "PO1", FK_SUPPLIER_NO = "S1", PurchaseOrderDate = new DateTime(2024, 3, 1),
                ProdInfos = new[] { "A", "B" }.Select(p => new ProdInfoOfPurchaseOrder { ProdNo = p, ProdName = "Name" + p, ProdCustomNo = "C" + p }).ToList()
            };
            var check = typeof(ShellViewModel).GetMethod("Check", BindingFlags.Instance | BindingFlags.NonPublic);
            var vm = new ShellViewModel();
            // Check is private and returns a List<CheckContent>; each entry becomes
            // "Level:Content" so whole messages can be compared.
            Func<EnterWarehouseBillInfo[], string[]> run = ews => ((List<CheckContent>)check.Invoke(vm, new object[] { order, ews.ToList() }))
                .Select(c => c.Level + ":" + c.Content).ToArray();

            // E1 is dated before the order and comes from S2, giving two errors, the date one
            // first.
            var errors = run(new[] { receipt("E1", "S2", "2024-02-28", new[] { "A", "B" }) });
            Assert.Equal(2, errors.Length);
            Assert.StartsWith(CheckLevel.Error + ":时间不匹配：入库单 E1 ", errors[0]);
            Assert.StartsWith(CheckLevel.Error + ":供应商不匹配： 订购单 E1 ", errors[1]);
            // Each side lacks a product of the other: the order's missing product is named.
            Assert.Equal(new[] { CheckLevel.Warning + ":物品不匹配：未在入库单中找到物品 NameB(CB)。" },
                run(new[] { receipt("E2", "S1", "2024-03-01", new[] { "A", "C" }) }));
            // E3 has only A: the counts differ (2 against 1) and only that warning is given,
            // without naming the missing B.
            Assert.Equal(new[] { CheckLevel.Warning + ":物品数量不匹配：采购订单物品数量 2，入库单物品数量1。" },
                run(new[] { receipt("E3", "S1", "2024-03-02", new[] { "A" }) }));
            // The products of all selected receipts together cover the order.
            Assert.Empty(run(new[] { receipt("E4", "S1", "2024-03-02", new[] { "A" }), receipt("E5", "S1", "2024-03-03", new[] { "B", "A" }) }));
        }

        [Fact]
        public void BindLinksTheReceiptsAppendsToTheAuditAndRecalculatesReceivedQuantities()
        {
            Order("PO1", "S1", "2024-03-01 00:00:00", "P1", "P2");   // line ids 1 and 2, ReceiverQuantity 99
            Receipt("E1", "S1", "2024-03-05 00:00:00", null, "P1:3", "P2:1");
            Receipt("E2", "S1", "2024-03-06 00:00:00", null, "P1:5");
            Execute("insert into BILL_PROD_INFO (ProdNo, FK_BILL_NO, Quantity, IsDeleted) values ('P1', 'E2', 7, 1)");   // deleted line
            var vm = Shell();
            vm.PurchaseOrderBills.Single(o => o.RealBill.BillNo == "PO1").RealBill.IsSelected = true;
            foreach (var e in vm.EnterWareBills)
            {
                e.RealBill.IsSelected = true;
            }

            UpToTheReload(vm.BoundRelation);

            Assert.Matches(@"^PO1\|\[seed\];\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\]\[bound\]\[PO1\];$", Link("E1"));
            Assert.StartsWith("PO1|[seed];[", Link("E2"));
            // P1: 3 from E1 plus 5 from E2 = 8, the deleted 7 not counted; P2: 1 from E1. Both
            // replace the seeded 99.
            Assert.Equal(new[] { 8m, 1m }, new[] { Received(1), Received(2) });

            // Unbinding asks first; without a screen the answer is Cancel (= No), which leaves the links.
            vm.OnlyShowNoRelatedPurchaseOrder = false;
            // With both filters off, PO1 and E1, now linked, can be chosen again for unbinding.
            vm.OnlyShowNoRelatedEnterware = false;
            vm.PurchaseOrderBills.Single(o => o.RealBill.BillNo == "PO1").RealBill.IsSelected = true;
            vm.EnterWareBills.Single(e => e.RealBill.BillNo == "E1").RealBill.IsSelected = true;
            UpToTheReload(vm.UnboundRelation);
            Assert.StartsWith("PO1|", Link("E1"));

            // The recalculation unbinding runs, once E1 is unlinked: P2 came only from E1, so it goes back to 0.
            Execute("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = null where BillNo = 'E1'");
            // The private method returns the update statements for PO1, which SqliteHelper.Update
            // runs on the test copy.
            SqliteHelper.Update((List<string>)typeof(ShellViewModel).GetMethod("GetUpdateRecevierQuanitiySql", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(vm, new object[] { "PO1" }));
            // P1 keeps only E2's 5; P2 drops to 0 because no linked receipt has it.
            Assert.Equal(new[] { 5m, 0m }, new[] { Received(1), Received(2) });
        }

        [Fact]
        public void TheWindowsButtonsAndListsReachTheViewModel()
        {
            // The window's XAML (its source; WPF does not run here): every action it calls and every list it binds is the view model's.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var xaml = XDocument.Load(Path.Combine(dir.FullName, "Quabevo.Tool.DataRepair", "src", "Views", "ShellView.xaml"));
            // Actions come from each Button's x:Name and from Message.Attach: "[Action
            // ClickRadioButton]" splits on "[Action " into an empty part and "ClickRadioButton]",
            // and the second part is taken with the bracket trimmed.
            var actions = xaml.Descendants().Where(e => e.Name.LocalName == "Button").Select(e => (string)e.Attribute(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml") + "Name"))
                .Concat(xaml.Descendants().Attributes().Where(a => a.Name.LocalName == "Message.Attach").Select(a => a.Value.Split(new[] { "[Action " }, StringSplitOptions.None)[1].TrimEnd(']')))
                .ToList();
            Assert.Contains("BoundRelation", actions);
            Assert.Contains("UnboundRelation", actions);
            Assert.Contains("ClickRadioButton", actions);
            // GetMethod with Type.EmptyTypes finds only public methods without parameters, so each
            // name must be a callable action of that shape.
            Assert.All(actions, a => Assert.NotNull(typeof(ShellViewModel).GetMethod(a, Type.EmptyTypes)));
            var lists = xaml.Descendants().Attributes("ItemsSource").Select(a => a.Value).ToList();
            Assert.Equal(new[] { "{Binding PurchaseOrderBills}", "{Binding EnterWareBills}" }, lists);
        }
    }
}
