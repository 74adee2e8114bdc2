/*
 * Tests stock screens and shipped texts with no WPF application running. A detail view model saves
 * opening stock against a proxied service that only records calls. Read-bill XAML files are
 * scanned for a button and child window wired to their view model. The stock list's status filter
 * runs over rows whose status text is looked up in the shell's string dictionary, and the built
 * source is scanned for every LanguageReader key. RepoRoot and ShippedTexts find the solution
 * folder and load that dictionary, and Recorder lets a test check that no service method ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Caliburn.Micro;
using Castle.DynamicProxy;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.View.Base;
using Quabevo.View.WarehouseBill.ViewModels;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 设置期初库存 (045 WarehouseInfoDetailViewModel, built as the stock inquiry opens it), the stock inquiry's status
    /// choice (045 WarehouseInfoListManagerViewModel.FilterItem on 006 WarehouseInfo.Status) with the shell's string
    /// dictionary, and 相关单据 (045's read bill views, their XAML sources, against the 008 base's
    /// LevelBillChildViewLoaded/OpenRelevantBill). Without a WPF application a message dialog shows nothing and answers
    /// Cancel, and LanguageReader (081) gives the key it is passed.
    /// </summary>
    public class StockAndReportTests
    {
        /// <summary>
        /// The XAML language namespace, used to read the x:Class, x:Name and x:Key attributes.
        /// </summary>
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void OpeningStockThatLeavesNegativeStock_IsNotSavedWhenTheWarningIsDeclined()
        {
            var calls = new List<IInvocation>();
            // The proxy has no target, so every service call is only added to calls by Recorder;
            // an empty list proves nothing reached the service.
            var service = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IWarehouseInfoService>(new Recorder(calls));
            var detail = new WarehouseInfoDetailViewModel(service);
            var stock = new WarehouseInfo { Id = 3, ProdNo = "P1", NowQuantity = 5, OriginalQuantity = 0 };
            detail.Init(stock, x => { });                       // as the stock inquiry's 设置期初库存 opens it
            ((IActivate)detail).Activate();
            detail.ModifyInfo.OriginalQuantity = -20m;                // 5 - 0 - 20 < 0: the warning asks first

            // Without an application the warning dialog answers Cancel, so Save has to stop before
            // any service call.
            detail.Save();

            Assert.Empty(calls);
            // The entity passed to Init keeps its quantities, so the declined edit must stay on
            // ModifyInfo and never be copied back.
            Assert.Equal(0m, stock.OriginalQuantity);
            Assert.Equal(5m, stock.NowQuantity);
        }

        [Fact]
        public void EveryReadBillView_OpensItsRelatedBillsInTheChildWindowItsViewModelKeeps()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            var missing = new List<string>();
            var checkedViews = 0;
            foreach (var file in Directory.GetFiles(Path.Combine(dir.FullName, "Quabevo.View", "src"), "*.xaml", SearchOption.AllDirectories))
            {
                var xaml = XDocument.Load(file);
                var view = (string)xaml.Root.Attribute(X + "Class");
                // Files without x:Class give an empty name, which the prefix check skips, so view
                // is never null by the time Replace runs.
                var name = view == null ? "" : view.Substring(view.LastIndexOf('.') + 1);
                if (!name.StartsWith("Read") && !name.StartsWith("OnlyRead")) continue;
                // Maps a view to its view model by convention, e.g. A.Views.ReadFooView becomes
                // A.ViewModels.ReadFooViewModel; GetType returns null when there is no such class.
                var model = typeof(ViewLoader).Assembly.GetType(view.Replace(".Views.", ".ViewModels.") + "Model");
                if (model == null || model.GetMethod("LevelBillChildViewLoaded") == null) continue;
                checkedViews++;
                // Caliburn.Micro binds a button by name to the view model method of the same name,
                // so the name alone wires OpenRelevantBill.
                var button = xaml.Descendants().Any(e => e.Name.LocalName == "Button" && (string)e.Attribute(X + "Name") == "OpenRelevantBill");
                // The attach string is compared exactly, spacing included, and the list view must
                // be a direct child of the ChildWindow.
                var window = xaml.Descendants().Where(e => e.Name.LocalName == "ChildWindow").Any(e =>
                    e.Attributes().Any(a => a.Name.LocalName == "Message.Attach" && a.Value == "[Event Loaded] = [Action LevelBillChildViewLoaded($source)]")
                    && e.Elements().Any(c => c.Name.LocalName == "LevelBillReadOnlyListManagerView"));
                if (!button || !window) missing.Add(name);
            }
            // A lower bound on the count makes a scan of the wrong folder, which checks nothing,
            // fail instead of passing.
            Assert.True(checkedViews > 20, checkedViews.ToString());
            Assert.Empty(missing);
        }

        [Fact]
        public void EachStockStatusChoice_KeepsTheRowsOfThatStatus()
        {
            // In the program LanguageReader reads WarehouseInfo.Status's key from the dictionary App.xaml merges; here
            // (no WPF application) it gives the key, which the row turns into the shipped text as the resources would.
            var texts = ShippedTexts();
            // Passing true makes GetType throw if the class is renamed, rather than return null.
            var type = typeof(ViewLoader).Assembly.GetType("Quabevo.View.WarehouseBill.ViewModels.WarehouseInfoListManagerViewModel", true);
            var list = (ListManagerViewModel<WarehouseInfo>)Activator.CreateInstance(type,
                new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IWarehouseInfoService>(new Recorder(new List<IInvocation>())));
            // negativeUnder (-2 against a lower bound of 1) is both negative and under the bound,
            // so it is expected under two choices.
            var rows = new[]
            {
                new ShownWarehouseInfo(texts) { ProdNo = "normal", NowQuantity = 5, LowerQuantity = 1, UpperQuantity = 10 },
                new ShownWarehouseInfo(texts) { ProdNo = "over", NowQuantity = 20, LowerQuantity = 1, UpperQuantity = 10 },
                new ShownWarehouseInfo(texts) { ProdNo = "under", NowQuantity = 0, LowerQuantity = 1 },
                new ShownWarehouseInfo(texts) { ProdNo = "negative", NowQuantity = -3 },
                new ShownWarehouseInfo(texts) { ProdNo = "negativeUnder", NowQuantity = -2, LowerQuantity = 1 },
            };
            Func<string, string> kept = choice =>
            {
                list.UsingSearchList = new Dictionary<string, string> { { "WarehouseStatus", choice } };   // as 搜索 takes it
                // Invokes FilterItem by reflection for each row and joins the kept ProdNos with
                // commas in row order.
                return string.Join(",", rows.Where(r => (bool)type.GetMethod("FilterItem").Invoke(list, new object[] { r })).Select(r => r.ProdNo));
            };

            Assert.Equal("negative,negativeUnder", kept("负库存"));
            Assert.Equal("under,negativeUnder", kept("低于库存下限"));
            Assert.Equal("over", kept("超出库存上限"));
            Assert.Equal("normal", kept("正常"));
        }

        [Fact]
        public void EveryKeyTheBuiltCodePassesToLanguageReader_HasAText()
        {
            var texts = ShippedTexts();
            var root = RepoRoot();
            // Takes each Compile Remove pattern, strips "**" and resolves it against its project
            // folder, e.g. src\Old\** becomes <project>\src\Old\, so files left out of the build
            // are not scanned.
            var removed = Directory.GetFiles(root, "*.csproj", SearchOption.AllDirectories)
                .SelectMany(p => XDocument.Load(p).Descendants("Compile").Select(c => (string)c.Attribute("Remove")).Where(r => r != null)
                    .Select(r => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(p), r.Replace("**", "")))))
                .ToList();
            // Direct calls, and the dialogs and pop-ups that hand their message to LanguageReader.
            var call = new Regex(@"(?:LanguageReader\.GetValue(?:Ex)?|GetLanguageValue|PopUpPanel\.Show|Popup\.Show|ShowMessageInPopUpPanel)\(\s*""([A-Za-z]\w*[?!]?)"""
                + @"|MessageDialog(?:View|Ex)\.Show\w*\(\s*[\w.()]+\s*,\s*""([A-Za-z]\w*[?!]?)""");
            // Only files under a src folder are read, leaving out stubs, tests and removed files;
            // Distinct keeps one entry per key.
            var keys = Directory.GetFiles(root, "*.cs", SearchOption.AllDirectories)
                .Where(f => f.Contains(Path.DirectorySeparatorChar + "src" + Path.DirectorySeparatorChar) && !f.Contains(Path.Combine(root, "stubs"))
                    && !f.Contains(Path.Combine(root, "tests")) && !removed.Any(f.StartsWith))
                .SelectMany(f => call.Matches(File.ReadAllText(f)).Cast<Match>()).Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Distinct().ToList();

            // Guards against the regex or the file filter matching almost nothing.
            Assert.True(keys.Count > 400, keys.Count.ToString());
            Assert.Empty(keys.Where(k => !texts.ContainsKey(k)));
        }

        /// <summary>
        /// Walks up from the test output folder to the first directory that holds Quabevo.sln.
        /// </summary>
        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Quabevo.sln"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>The strings of the dictionary that the shell's App.xaml merges, by key.</summary>
        private static Dictionary<string, string> ShippedTexts()
        {
            var src = Path.Combine(RepoRoot(), "Quabevo.Shell", "src");
            // Single requires exactly one ResourceDictionary with a Source in App.xaml; that
            // Source is resolved against the shell's src folder.
            var source = XDocument.Load(Path.Combine(src, "App.xaml")).Descendants().Where(e => e.Name.LocalName == "ResourceDictionary")
                .Select(e => (string)e.Attribute("Source")).Single(s => s != null);
            // ToDictionary throws on a repeated x:Key, so a duplicate key fails every test that
            // loads the texts.
            return XDocument.Load(Path.Combine(src, source)).Root.Elements().Where(e => e.Name.LocalName == "String")
                .ToDictionary(e => (string)e.Attribute(X + "Key"), e => e.Value);
        }

        /// <summary>
        /// Stands in for a row as the resources would show it: base.Status gives a key, and the
        /// override returns its text.
        /// </summary>
        private sealed class ShownWarehouseInfo : WarehouseInfo
        {
            private readonly Dictionary<string, string> _texts;

            public ShownWarehouseInfo(Dictionary<string, string> texts)
            {
                _texts = texts;
            }

            public override string Status
            {
                // A key that is missing from the dictionary throws KeyNotFoundException instead of
                // showing the key.
                get { return _texts[base.Status]; }
            }
        }

        private sealed class Recorder : IInterceptor
        {
            private readonly List<IInvocation> _calls;

            public Recorder(List<IInvocation> calls)
            {
                _calls = calls;
            }

            /// <summary>
            /// Only records the invocation; it never proceeds and sets no return value.
            /// </summary>
            public void Intercept(IInvocation invocation)
            {
                _calls.Add(invocation);
            }
        }
    }
}
