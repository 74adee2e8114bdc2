using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Autofac;
using Castle.DynamicProxy;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;
using Quabevo.View.Base;
using Quabevo.View.Interface.WarehouseBill;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Bill screens' joins: the product picker's service, the child window, a receipt's stock-in, a new transfer's stores.
    /// Remote requests go to RemoteSaveTests' listener.
    /// </summary>
    [Collection("Local servers")]
    public class BillFlowTests
    {
        private static Type ScreenType(string name)
        {
            return typeof(ViewLoader).Assembly.GetType("Quabevo.View." + name, true);
        }

        [Fact]
        public void BillScreensBuiltByTheContainer_GiveTheProductPickerItsServiceAndTheChildWindowTo005()
        {
            // ClassFactory (Autofac) builds the screens ViewLoader registers; InitProductSelectionChildView opens nothing
            // while CurBillService is null, and 005's OpenChildView shows the child window its ChildViewLoaded kept.
            var screens = new[]
            {
                Tuple.Create("SaleOrderBill.ViewModels.SaleOrderBillDetailViewModel", typeof(ISaleOrderService)),
                Tuple.Create("WarehouseBill.ViewModels.EnterWarehouseBillDetailViewModel", typeof(IEnterWarehouseBillInfoService)),
                Tuple.Create("WarehouseBill.ViewModels.OutWarehouseBillDetailViewModel", typeof(IOutWarehouseBillInfoService)),
                Tuple.Create("InquiryAndQuotation.ViewModels.InquiryDetailViewModel", typeof(IInquiryInfoService)),
            };
            foreach (var screen in screens)
            {
                var service = new ProxyGenerator().CreateInterfaceProxyWithoutTarget(screen.Item2, new StandardInterceptor());
                var builder = new ContainerBuilder();
                builder.RegisterInstance(service).As(screen.Item2);
                builder.RegisterType(ScreenType(screen.Item1));
                var detail = builder.Build().Resolve(ScreenType(screen.Item1));
                Assert.Same(service, detail.GetType().GetProperty("CurBillService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(detail, null));

                // As the view's ChildWindow Loaded attach calls it: the most derived ChildViewLoaded.
                var childWindow = FormatterServices.GetUninitializedObject(typeof(ChildWindow));
                detail.GetType().GetMethod("ChildViewLoaded", new[] { typeof(ChildWindow) }).Invoke(detail, new[] { childWindow });
                Assert.True(((ScreenViewModel)detail).IsChildWindowExists());
            }
        }

        [Fact]
        public void AReceiptsStockIn_IsSentAsTheStockInDetailSendsANewBill_InTheDraftsMainStore()
        {
            // ReceiverBillDetailViewModel.Save with "generate stock-in" hands its saved receipt to SaveFromAnotherBill.
            var receipt = new ReceiverBillInfo { BillNo = "SH-1", UIProdInfos = new ObservableCollection<ProdInfoOfReceiverBillInfo>
            {
                new ProdInfoOfReceiverBillInfo { ProdNo = "P1", ProdName = "Bolt", Quantity = 10, ActualReceivedQuantity = 4, UnitPrice = 2 },
            } };
            var detail = (DetailViewModel<EnterWarehouseBillInfo>)Activator.CreateInstance(ScreenType("WarehouseBill.ViewModels.EnterWarehouseBillDetailViewModel"), new object[] { null });
            var seen = RemoteSaveTests.Serve(request => request.StartsWith("GET")
                ? "{\"retCode\":\"0\",\"warehouses\":[{\"name\":\"Side\"},{\"name\":\"Main\",\"isCommon\":true}]}"
                : "{\"retCode\":\"0\",\"data\":\"RK-7\"}", () =>
            {
                // The stock-in list's refresh after it needs the warehouse container, which ClassFactory gives on Windows only.
                Record.Exception(() => ((IEnterWarehouseBillDetailViewModel)detail).SaveFromAnotherBill(receipt));
            });
            Assert.Equal("GET /enterwares/pre/create", seen[0]);
            Assert.StartsWith("POST /enterwares json=", seen[1]);
            Assert.EndsWith("generateOutFlag=0", seen[1]);
            Assert.Equal(2, seen.Count);
            Assert.Equal("RK-7", detail.CurrentInfo.BillNo);
            Assert.Equal("Main", detail.CurrentInfo.StoreRoom);
            Assert.Equal(4, detail.CurrentInfo.UIProdInfos[0].Quantity);
        }

        [Fact]
        public void ASaleOrdersQuickStockOut_IsSentInTheDraftsMainStore()
        {
            // The sale list's 快捷出库 hands the order to SaveFromAnotherBill; each line goes out with what is still to deliver.
            var order = new SaleOrderBillInfo { BillNo = "SO-1", UIProdInfos = new ObservableCollection<ProdInfoOfSaleOrder>
            {
                new ProdInfoOfSaleOrder { ProdNo = "P1", ProdName = "Bolt", Quantity = 10, ReceiverQuantity = 4 },
            } };
            var detail = (DetailViewModel<OutWarehouseBillInfo>)Activator.CreateInstance(ScreenType("WarehouseBill.ViewModels.OutWarehouseBillDetailViewModel"), new object[] { null });
            var seen = RemoteSaveTests.Serve(request => request.StartsWith("GET")
                ? "{\"retCode\":\"0\",\"warehouses\":[{\"name\":\"Side\"},{\"name\":\"Main\",\"isCommon\":true}]}"
                : "{\"retCode\":\"0\",\"data\":\"CK-7\"}", () =>
            {
                // The stock-out list's refresh after it needs the warehouse container, which ClassFactory gives on Windows only.
                Record.Exception(() => ((IOutWarehouseBillDetailViewModel)detail).SaveFromAnotherBill(order));
            });
            Assert.Equal("GET /outwares/pre/create", seen[0]);
            Assert.StartsWith("POST /outwares json=", seen[1]);
            Assert.Contains("\"warehouseName\":\"Main\"", seen[1]);
            Assert.Equal(2, seen.Count);
            Assert.Equal("CK-7", detail.CurrentInfo.BillNo);
            Assert.Equal(6, detail.CurrentInfo.UIProdInfos[0].Quantity);
        }

        [Fact]
        public void AStockOutsNegativeCheck_KeepsTheFractionalQuantitiesTheServerGives()
        {
            var bill = new OutWarehouseBillInfo { BillNo = "CK-1", UIProdInfos = new ObservableCollection<ProdInfoOfOutWarehouse>
            {
                new ProdInfoOfOutWarehouse { UsingProdNo = "P1", Quantity = 2.5m },
            } };
            QuabevoOutCheckNegativeResponse response = null;
            RemoteSaveTests.Serve(request => "{\"retCode\":\"0\",\"data\":[{\"prodNo\":\"P1\",\"currentQuantity\":1.5,\"quantity\":2.5}]}",
                () => response = Quabevo.Data.Entity.QuabevoRequestInfo.QuabevoOutRequestInfo.CheckNegative(bill));
            Assert.Equal(1.5m, response.Data[0].CurrentQuantity);
            Assert.Equal(2.5m, response.Data[0].Quantity);
        }

        /// <summary>A shell whose workers answer in the reverse order of the requests (the first lands last).</summary>
        private sealed class FirstAnswerLast : IInterceptor
        {
            public readonly Stack<Action> Answers = new Stack<Action>();

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "Loading" && invocation.Arguments.Length == 4 && ((Func<bool>)invocation.Arguments[1])())
                    Answers.Push((Action)invocation.Arguments[2]);
            }
        }

        [Fact]
        public void ModifyOfASaleOrderOrStockBill_FetchesTheDetailOnce_AndWatchesTheOneItKeeps()
        {
            // 修改 opens the detail in Modify: 005's LoadModifyInfo loads the list's row through LoadRelativeEntity, then the
            // screen's LoadModifyInfo loads it with its AddSubscribeNotify, which an edited line's SumAmount needs (HasChanged).
            // Neither runs whole under Mono (008's bill container comes from ClassFactory, the subscriptions need WPF's weak
            // events), so the two loads are called as LoadModifyInfo calls them.
            foreach (var screen in new[] { "SaleOrderBill.ViewModels.SaleOrderBillDetailViewModel/saleorders", "WarehouseBill.ViewModels.EnterWarehouseBillDetailViewModel/enterwares", "WarehouseBill.ViewModels.OutWarehouseBillDetailViewModel/outwares", "WarehouseBill.ViewModels.AllocateBillDetailViewModel/allocwares", "WarehouseBill.ViewModels.CheckWarehouseBillDetailViewModel/checks" })
            {
                var type = ScreenType(screen.Split('/')[0]);
                var detail = (IDetailViewModel)Activator.CreateInstance(type, type.GetConstructor(Type.EmptyTypes) != null ? null : new object[] { null });
                var row = (BillInfo)Activator.CreateInstance(detail.GetType().BaseType.GetGenericArguments()[0]);
                row.BillNo = "B-1";
                object watched = null;
                var shell = new FirstAnswerLast();
                var seen = RemoteSaveTests.Serve(request => "{\"retCode\":\"0\",\"data\":{\"billNo\":\"B-1\"}}", () =>
                {
                    detail.DetailViewModelMode = DetailViewModelMode.Modify;
                    detail.GetType().GetMethod("LoadRelativeEntity").Invoke(detail, new object[] { row, null });
                    detail.GetType().GetMethod("LoadRelativeEntity").Invoke(detail, new object[] { row, (Action)(() => watched = detail.GetCurrentInfo()) });
                    while (shell.Answers.Count > 0) shell.Answers.Pop()();
                }, shell);
                Assert.Equal(new[] { "GET /" + screen.Split('/')[1] + "/B-1" }, seen);
                Assert.Same(watched, detail.GetCurrentInfo());
            }
        }

        [Fact]
        public void AScannedProductAlreadyOnARowWithoutThatBarcode_IsAddedAsANewRowOfOne_AndTheEarlierRowKeepsItsQuantity()
        {
            // 008's BarCodeKeyDown: no row holds the scanned barcode, so the product the server gives is added as a row
            // of quantity 1; the earlier row of the same product, typed without a barcode, keeps the quantity entered.
            var detail = (DetailViewModel<AllocateBillInfo>)Activator.CreateInstance(ScreenType("WarehouseBill.ViewModels.AllocateBillDetailViewModel"));
            detail.CurrentInfo = new AllocateBillInfo { UIProdInfos = new ObservableCollection<ProdInfoOfAllocate>
            {
                new ProdInfoOfAllocate { UsingProdNo = "P1", ProdNo = "P1", ProdName = "Bolt", Quantity = 5 },
            } };
            var seen = RemoteSaveTests.Serve(request => "{\"retCode\":\"0\",\"data\":{\"code\":\"P1\",\"name\":\"Bolt\",\"proBarCode\":\"6901\"}}", () =>
            {
                detail.GetType().GetProperty("MatchProBarCode").SetValue(detail, "6901", null);
                // The Return key, as the scan box's KeyDown gives it (PresentationCore's stand-in keeps just the key).
                var keyDown = detail.GetType().GetMethod("BarCodeKeyDown");
                var e = FormatterServices.GetUninitializedObject(keyDown.GetParameters()[0].ParameterType);
                e.GetType().GetProperty("Key").SetValue(e, Enum.Parse(Type.GetType("System.Windows.Input.Key, WindowsBase", true), "Return"), null);
                keyDown.Invoke(detail, new[] { e });
            });
            Assert.Single(seen);
            var rows = detail.CurrentInfo.UIProdInfos;
            Assert.Equal(2, rows.Count);
            Assert.Equal(5, rows[0].Quantity);
            Assert.Equal("P1", rows[1].UsingProdNo);
            Assert.Equal(1, rows[1].Quantity);
        }

        [Fact]
        public void ANewTransfer_KeepsTheDefaultReceivingStore()
        {
            var detail = (DetailViewModel<AllocateBillInfo>)Activator.CreateInstance(ScreenType("WarehouseBill.ViewModels.AllocateBillDetailViewModel"));
            RemoteSaveTests.Serve(request => "{\"retCode\":\"0\",\"warehouses\":[{\"name\":\"Side\"},{\"name\":\"Main\",\"isCommon\":true}]}", () =>
            {
                // As the transfer list's New opens it; the change subscriptions at the end need 081's weak-event manager (WPF).
                detail.DetailViewModelMode = DetailViewModelMode.New;
                Record.Exception(() => detail.Init(null, null));
            });
            Assert.Equal("Main", detail.CurrentInfo.EnterStoreRoom);
            Assert.Equal(3, detail.CurrentInfo.UIProdInfos.Count);
        }
    }
}
