using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Caliburn.Micro;
using Castle.DynamicProxy;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.View.Base;
using Quabevo.View.WarehouseBill.ViewModels;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// J34 设置期初库存 (045 WarehouseInfoDetailViewModel, built as the stock inquiry opens it) and J45 相关单据 (045's read
    /// bill views, their XAML sources, against the 008 base's LevelBillChildViewLoaded/OpenRelevantBill). Without a WPF
    /// application a message dialog shows nothing and answers Cancel.
    /// </summary>
    public class StockAndReportTests
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void OpeningStockThatLeavesNegativeStock_IsNotSavedWhenTheWarningIsDeclined()
        {
            var calls = new List<IInvocation>();
            var service = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IWarehouseInfoService>(new Recorder(calls));
            var detail = new WarehouseInfoDetailViewModel(service);
            var stock = new WarehouseInfo { Id = 3, ProdNo = "P1", NowQuantity = 5, OriginalQuantity = 0 };
            detail.Init(stock, x => { });                       // as the stock inquiry's 设置期初库存 opens it
            ((IActivate)detail).Activate();
            detail.ModifyInfo.OriginalQuantity = -20m;                // 5 - 0 - 20 < 0: the warning asks first

            detail.Save();

            Assert.Empty(calls);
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
            foreach (var file in Directory.GetFiles(Path.Combine(dir.FullName, "045_QuabevoView", "src"), "*.xaml", SearchOption.AllDirectories))
            {
                var xaml = XDocument.Load(file);
                var view = (string)xaml.Root.Attribute(X + "Class");
                var name = view == null ? "" : view.Substring(view.LastIndexOf('.') + 1);
                if (!name.StartsWith("Read") && !name.StartsWith("OnlyRead")) continue;
                var model = typeof(ViewLoader).Assembly.GetType(view.Replace(".Views.", ".ViewModels.") + "Model");
                if (model == null || model.GetMethod("LevelBillChildViewLoaded") == null) continue;
                checkedViews++;
                var button = xaml.Descendants().Any(e => e.Name.LocalName == "Button" && (string)e.Attribute(X + "Name") == "OpenRelevantBill");
                var window = xaml.Descendants().Where(e => e.Name.LocalName == "ChildWindow").Any(e =>
                    e.Attributes().Any(a => a.Name.LocalName == "Message.Attach" && a.Value == "[Event Loaded] = [Action LevelBillChildViewLoaded($source)]")
                    && e.Elements().Any(c => c.Name.LocalName == "LevelBillReadOnlyListManagerView"));
                if (!button || !window) missing.Add(name);
            }
            Assert.True(checkedViews > 20, checkedViews.ToString());
            Assert.Empty(missing);
        }

        private sealed class Recorder : IInterceptor
        {
            private readonly List<IInvocation> _calls;

            public Recorder(List<IInvocation> calls)
            {
                _calls = calls;
            }

            public void Intercept(IInvocation invocation)
            {
                _calls.Add(invocation);
            }
        }
    }
}
