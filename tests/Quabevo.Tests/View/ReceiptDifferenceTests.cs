/*
 * Checks that typing a received quantity updates the line's difference. The test finds the
 * received-quantity cell in the receipt detail XAML and collects the actions its LostFocus runs
 * with the row. It then builds the view model by reflection, gives it an empty current bill, and
 * runs those actions on a line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Quabevo.Data.Entity;
using Quabevo.View.Base;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>A receipt line's 差异 column follows the received quantity typed in its cell.</summary>
    public class ReceiptDifferenceTests
    {
        [Fact]
        public void AReceivedQuantityTyped_GivesTheLinesDifferenceToTheOrderedQuantity()
        {
            // Walks up to the folder holding Quabevo.sln to reach the XAML source.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var xaml = XDocument.Load(Path.Combine(dir.FullName, "Quabevo.View", "src", "ReceiverBill", "Views", "ReceiverBillDetailView.xaml"));
            // The cell is identified by its Text binding; Single requires exactly one such
            // TextBox.
            var cell = xaml.Descendants().Single(e => e.Name.LocalName == "TextBox" && ((string)e.Attribute("Text") ?? "").StartsWith("{Binding ActualReceivedQuantity"));
            // Collects every action wired to LostFocus with the row ($dataContext) as its only
            // argument.
            var actions = Regex.Matches(cell.Attributes().Single(a => a.Name.LocalName == "Message.Attach").Value, @"\[Event LostFocus\] = \[Action (\w+)\(\$dataContext\)\]")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();

            var type = typeof(ViewLoader).Assembly.GetType("Quabevo.View.ReceiverBill.ViewModels.ReceiverBillDetailViewModel", true);
            // Uses the constructor with the most parameters.
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            // Each constructor parameter gets a Castle interface proxy with no target, which only
            // works when the parameter type is an interface.
            var screen = ctor.Invoke(ctor.GetParameters().Select(p => new ProxyGenerator().CreateInterfaceProxyWithoutTarget(p.ParameterType, new StandardInterceptor())).ToArray());
            var bill = new ReceiverBillInfo();
            // Sets the private current bill so the screen has a bill while the actions run.
            type.GetField("_currentInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, bill);

            // Ordered 10, the user counts 8: the cell's lost focus runs its actions with the row.
            var line = new ProdInfoOfReceiverBillInfo { Quantity = 10, ActualReceivedQuantity = 8 };
            foreach (var action in actions)
                type.GetMethods(BindingFlags.Instance | BindingFlags.Public).First(m => m.Name == action && m.GetParameters().Length == 1).Invoke(screen, new object[] { line });
            // Ordered 10 minus received 8 gives a difference of 2.
            Assert.Equal(2m, line.DifferentQuantity);
        }
    }
}
