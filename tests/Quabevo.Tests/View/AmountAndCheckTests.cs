using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Service;
using Quabevo.View.Base;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Bill amounts as the detail views compute them (each editable amount cell runs the action its XAML attaches, with
    /// the cell's row as $dataContext), and the checks the detail view models compute that stop a save. ClassFactory
    /// resolves nothing under Mono: the services are proxies that keep each call and answer defaults (or true).
    /// </summary>
    public class AmountAndCheckTests
    {
        private sealed class Calls : IInterceptor
        {
            public readonly List<IInvocation> Made = new List<IInvocation>();

            public void Intercept(IInvocation invocation)
            {
                Made.Add(invocation);
                var type = invocation.Method.ReturnType;
                if (type == typeof(bool)) invocation.ReturnValue = true;
                else if (type.IsValueType && type != typeof(void)) invocation.ReturnValue = Activator.CreateInstance(type);
            }
        }

        /// <summary>The screen built with a proxy for each service its widest constructor takes.</summary>
        private static object Screen(string name, Calls calls = null)
        {
            var type = typeof(ViewLoader).Assembly.GetType(name, true);
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return ctor.Invoke(ctor.GetParameters().Select(p => new ProxyGenerator().CreateInterfaceProxyWithoutTarget(p.ParameterType, calls ?? new Calls())).ToArray());
        }

        private static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value, null);
        }

        /// <summary>The editable cells of the view's grid: (bound path, action), as its XAML (source) states them.</summary>
        private static List<Tuple<string, string>> Cells(string view, string grid)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var xaml = XDocument.Load(Path.Combine(dir.FullName, "Quabevo.View", "src", view));
            var x = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml");
            return xaml.Descendants().Single(e => e.Name.LocalName == "DataGrid" && (string)e.Attribute(x + "Name") == grid)
                .Descendants().Where(e => e.Name.LocalName == "TextBox" && e.Attributes().Any(a => a.Name.LocalName == "Message.Attach"))
                .Select(e => Tuple.Create(Regex.Match((string)e.Attribute("Text"), @"\{Binding (\w+)").Groups[1].Value,
                    Regex.Match(e.Attributes().Single(a => a.Name.LocalName == "Message.Attach").Value, @"\[Event LostFocus\] = \[Action (\w+)(\(\$dataContext\))?\]").Value))
                .ToList();
        }

        /// <summary>Runs the cell's action as the Caliburn stand-in does: the most derived public method of the name that takes the arguments.</summary>
        private static void Run(object screen, string action, object row)
        {
            var match = Regex.Match(action, @"\[Action (\w+)(\(\$dataContext\))?\]");
            var args = match.Groups[2].Success ? new[] { row } : new object[0];
            var method = screen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == match.Groups[1].Value && m.GetParameters().Length == args.Length)
                .OrderByDescending(m => { var depth = 0; for (var t = m.DeclaringType; t != null; t = t.BaseType) depth++; return depth; })
                .First();
            method.Invoke(screen, args);
        }

        [Theory]
        [InlineData("PurchaseOrder/Views/PurchaseOrderBillDetailView.xaml", "dataGrid", "Quabevo.View.PurchaseOrder.ViewModels.PurchaseOrderBillDetailViewModel")]
        [InlineData("ReceiverBill/Views/ReceiverBillDetailView.xaml", "dataGrid", "Quabevo.View.ReceiverBill.ViewModels.ReceiverBillDetailViewModel")]
        [InlineData("ReturnedBill/Views/ReturnedBillDetailView.xaml", "dataGrid", "Quabevo.View.ReturnedBill.ViewModels.ReturnedBillDetailViewModel")]
        [InlineData("SaleOrderBill/Views/SaleOrderBillDetailView.xaml", "ProdDataGrid", "Quabevo.View.SaleOrderBill.ViewModels.SaleOrderBillDetailViewModel")]
        [InlineData("WarehouseBill/Views/EnterWarehouseBillDetailView.xaml", "ProdDataGrid", "Quabevo.View.WarehouseBill.ViewModels.EnterWarehouseBillDetailViewModel")]
        [InlineData("WarehouseBill/Views/OutWarehouseBillDetailView.xaml", "ProdDataGrid", "Quabevo.View.WarehouseBill.ViewModels.OutWarehouseBillDetailViewModel")]
        [InlineData("QuoteBill/Views/QuoteBillDetailView.xaml", "dataGrid", "Quabevo.View.QuoteBill.ViewModels.QuoteBillDetailViewModel")]
        [InlineData("PurchaseRequisitionBill/Views/PurchaseRequisitionBillDetailView.xaml", "dataGrid", "Quabevo.View.PurchaseRequisitionBill.ViewModels.PurchaseRequisitionBillDetailViewModel")]
        public void ALinesQuantityAndPriceTypedInTheGrid_GiveItsAmountAndTheBillsTotal(string view, string grid, string screenName)
        {
            var cells = Cells(view, grid);
            var screen = (DetailViewModelBase)Screen(screenName);
            var bill = (BillInfo)Activator.CreateInstance(screen.GetType().GetProperty("CurrentInfo").PropertyType);
            // The most derived UIProdInfos (the quote's hides its base's).
            var linesProperty = bill.GetType().GetProperties().Where(p => p.Name == "UIProdInfos").OrderBy(p => p.DeclaringType.IsAssignableFrom(bill.GetType().BaseType)).First();
            var lines = (IList)linesProperty.GetValue(bill, null);
            if (lines == null) linesProperty.SetValue(bill, lines = (IList)Activator.CreateInstance(linesProperty.PropertyType.IsInterface ? typeof(ObservableCollection<>).MakeGenericType(linesProperty.PropertyType.GetGenericArguments()) : linesProperty.PropertyType), null);
            var line = (ProdInfoOfBill)Activator.CreateInstance(lines.GetType().GetGenericArguments()[0]);
            line.ProdName = "Bolt";
            lines.Add(line);
            // Put in place as the screen's Load* methods leave it (the receipt's CurrentInfo setter subscribes through WPF's
            // weak events, which Mono lacks).
            screen.GetType().GetField("_currentInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, bill);
            screen.HasChanged = true;

            // The user types 4 (the quantity the line is paid for), 2.5 and, where the grid has it, a deduction of 1.
            var typed = new Dictionary<string, object> { { "Quantity", 4.0 }, { "ActualReceivedQuantity", 4.0 }, { "UnitPrice", 2.5m }, { "DeductAmount", 1m } };
            Assert.Contains(cells, c => c.Item1 == "UnitPrice");
            Assert.Contains(cells, c => c.Item1 == "Quantity" || c.Item1 == "ActualReceivedQuantity");
            foreach (var cell in cells)
            {
                var property = line.GetType().GetProperty(cell.Item1);
                property.SetValue(line, Convert.ChangeType(typed[cell.Item1], Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
                Run(screen, cell.Item2, line);
            }
            var expected = cells.Any(c => c.Item1 == "DeductAmount") ? 9m : 10m;
            Assert.Equal(expected, line.Amount);
            Assert.Equal(expected, (decimal)bill.GetType().GetProperty("AggregateAmount").GetValue(bill, null));
            // The quote's save stops while every line's amount is 0 ("物品报价不能全部为0！").
            var allZero = screen.GetType().GetMethod("IsAllAmountZero");
            if (allZero != null) Assert.False((bool)allZero.Invoke(screen, null));
        }

        [Theory]
        [InlineData("PurchaseOrder/Views/BatchEnterWarehouseListManagerView.xaml", typeof(Quabevo.Data.Entity.Warehouse.ProdInfoOfEnterWarehouse), "enterQuantity")]
        [InlineData("SaleOrderBill/Views/BatchOutWarehouseListManagerView.xaml", typeof(Quabevo.Data.Entity.Warehouse.ProdInfoOfOutWarehouse), "outQuantity")]
        public void TheBatchStockInAndOutGrids_EditTheQuantityTheyPost(string view, Type line, string posted)
        {
            // The one editable column is the quantity the batch request posts (and the "no quantity" rule reads); the
            // read-only one shows what is still to move, which CopyQuality copies into it.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var columns = XDocument.Load(Path.Combine(dir.FullName, "Quabevo.View", "src", view)).Descendants().Where(e => e.Name.LocalName == "DataGridTextColumn")
                .ToLookup(e => (string)e.Attribute("IsReadOnly") == "True", e => line.GetProperty(Regex.Match((string)e.Attribute("Binding"), @"\{Binding (\w+)").Groups[1].Value));
            var edited = columns[false].Single();
            Assert.Contains(edited.GetCustomAttributes(true), a => a.GetType().Name == "JsonPropertyAttribute" && ((dynamic)a).PropertyName == posted);
            Assert.Contains(columns[true], p => p.Name == "Need" + edited.Name.Replace("Quantity", "WarehouseQty"));
        }

        [Fact]
        public void APaymentAndAnInvoiceOverTwoOrders_TotalTheAmountsTypedForEachOrder()
        {
            // Payment: the orders' grid shows the paid-to-date total (CurrentAmount, which CopyOrderRecond fills) and takes
            // this payment's amount; the view model totals and saves PaymentAmount.
            var payment = Screen("Quabevo.View.Paymentrecord.ViewModels.PaymentrecordDetailViewModel");
            Set(payment, "CurrentInfo", new PaymentrecordInfo());
            var records = new ObservableCollection<RecordInfoOfPayment>
            {
                new RecordInfoOfPayment { BillNo = "PO-1", CurrentAmount = 30m },
                new RecordInfoOfPayment { BillNo = "PO-2", CurrentAmount = 30m }
            };
            Set(payment, "Records", records);
            ((DetailViewModelBase)payment).HasChanged = true;
            var cell = Cells("Paymentrecord/Views/PaymentrecordDetailView.xaml", "dataGrid").Single();
            Set(records[0], cell.Item1, 100m);
            Run(payment, cell.Item2, records[0]);
            Set(records[1], cell.Item1, 50m);
            Run(payment, cell.Item2, records[1]);
            var paid = (PaymentrecordInfo)payment.GetType().GetProperty("CurrentInfo").GetValue(payment, null);
            Assert.Equal(new decimal?[] { 100m, 50m }, records.Select(r => r.PaymentAmount));
            Assert.Equal(150d, paid.PreviewAmount);
            Assert.Equal(150m, paid.Amount);

            // Invoice: the same for the amounts invoiced against each order (BillRecordInfoOfInvoiceRepository totals PaymentAmount).
            var invoice = Screen("Quabevo.View.Invoice.ViewModels.InvoiceDetailViewModel");
            var rows = new ObservableCollection<BillRecordInfoOfInvoice>
            {
                new BillRecordInfoOfInvoice { BillNo = "PO-1", CurrentAmount = 30m },
                new BillRecordInfoOfInvoice { BillNo = "PO-2", CurrentAmount = 30m }
            };
            var invoiced = new InvoiceBillInfo { BillInfoOfInvoices = rows };
            Set(invoice, "CurrentInfo", invoiced);
            ((DetailViewModelBase)invoice).HasChanged = true;
            cell = Cells("Invoice/Views/InvoiceDetailView.xaml", "dataGrid").Single();
            Set(rows[0], cell.Item1, 100m);
            Run(invoice, cell.Item2, rows[0]);
            Set(rows[1], cell.Item1, 50m);
            Run(invoice, cell.Item2, rows[1]);
            Assert.Equal(new decimal?[] { 100m, 50m }, rows.Select(r => r.PaymentAmount));
            Assert.Equal(150m, invoiced.PaymentAggregateAmount);
            Assert.Equal(150m, invoiced.Amount);
        }

        [Fact]
        public void ADuplicateInvoiceNoAnOverQuantityReturnAndAnUnnamedChildAccount_StopTheSave()
        {
            // The invoice's number is in use (the service answers true): Save stops before anything is stored.
            var service = new Calls();
            var invoice = (DetailViewModel<InvoiceBillInfo>)Screen("Quabevo.View.Invoice.ViewModels.InvoiceDetailViewModel", service);
            invoice.CurrentInfo = new InvoiceBillInfo
            {
                InvoiceNo = "FP-7",
                BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice> { new BillRecordInfoOfInvoice { BillNo = "PO-1", PaymentAmount = 5m } }
            };
            invoice.Save();
            Assert.True((bool)invoice.GetType().GetProperty("IsSameNoInNormal").GetValue(invoice, null));
            Assert.DoesNotContain(service.Made, c => c.Method.Name == "Save");

            // A return line Validate flagged (over what is still returnable) stops the save button's click.
            var returned = (DetailViewModel<ReturnedBillInfo>)Screen("Quabevo.View.ReturnedBill.ViewModels.ReturnedBillDetailViewModel");
            returned.CurrentInfo = new ReturnedBillInfo { UIProdInfos = new ObservableCollection<ProdInfoOfReturnedBillInfo> { new ProdInfoOfReturnedBillInfo { ProdName = "Bolt", Quantity = 9, IsQuantityError = true } } };
            Assert.True(SaveClickStopped(returned));

            // A child account whose login name was never typed: the length message, not a NullReferenceException.
            var child = (DetailViewModelBase)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType("Quabevo.View.Infrastructure.ViewModels.ChildAccountDetailViewModel", true), true);
            Set(child, "CurrentInfo", new ChildAccountInfo { Gender = "1" });
            Assert.True(SaveClickStopped(child));
        }

        /// <summary>
        /// The screen's check at the end of its Validate (the save button's PreviewMouseLeftButtonDown; 005's field-error
        /// check before it reaches WPF controls, which do not load here). True when it fails and marks the press handled,
        /// so that no Click (Save) follows.
        /// </summary>
        private static bool SaveClickStopped(object screen)
        {
            var check = screen.GetType().GetMethod("OnAfterValidate", BindingFlags.Instance | BindingFlags.NonPublic);
            dynamic press = Activator.CreateInstance(check.GetParameters()[0].ParameterType);
            return !(bool)check.Invoke(screen, new object[] { press }) && press.Handled;
        }
    }
}
