using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using Castle.DynamicProxy;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Base;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 005's detail base as 045's screens open it: Init with the record and the callback. ClassFactory resolves nothing
    /// under Mono, so the service a screen's constructor takes is a proxy that keeps each call, and so is the shell that
    /// runs the screens' remote requests (ViewManager.ShellViewModel, set for the test and cleared after it).
    /// </summary>
    public class DetailViewModelTests
    {
        private sealed class Calls : IInterceptor
        {
            public readonly List<IInvocation> Made = new List<IInvocation>();

            public void Intercept(IInvocation invocation)
            {
                Made.Add(invocation);
                var type = invocation.Method.ReturnType;
                if (type.IsValueType && type != typeof(void))
                    invocation.ReturnValue = Activator.CreateInstance(type);
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                    invocation.ReturnValue = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
            }
        }

        private static T Proxy<T>(Calls calls) where T : class
        {
            return new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(calls);
        }

        private static IDetailViewModel Screen(string name, params object[] args)
        {
            return (IDetailViewModel)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType(name, true), args);
        }

        [Fact]
        public void ProductDialogOpenedWithANewRecord_SavesThatRecordAndHandsItBackOnClose()
        {
            // As ProductSelectionViewListManagerViewModel.New opens it: Init(_willNewInfo, callback), no mode.
            var service = new Calls();
            var detail = Screen("Quabevo.View.Product.ViewModels.ProductDetailViewModel", Proxy<IProdInfoService>(service), Proxy<ICommonParamService>(new Calls()), null, Proxy<ISerialNumService>(new Calls()));
            var product = new ProdInfo { ProdName = "Bolt" };
            object closedWith = null;
            detail.Init(product, x => closedWith = x);
            ((IActivate)detail).Activate();

            Assert.Equal(DetailViewModelMode.New, detail.DetailViewModelMode);
            Assert.Same(product, detail.GetCurrentInfo());
            detail.Save();
            var save = service.Made.Single(x => x.Method.Name == "SaveWithCache");
            Assert.Same(product, save.Arguments[0]);
            // Closed as its conductor closes it (TryClose ends in DeactivateItem(item, true)).
            ((IDeactivate)detail).Deactivate(true);
            Assert.Same(product, closedWith);
        }

        [Fact]
        public void ProductOpenedNewWithAStoredProduct_SavesACopyAndLeavesTheSource()
        {
            // As ReadProductDetailViewModel.Copy opens it: mode New, Init(the stored product, null).
            var service = new Calls();
            var detail = Screen("Quabevo.View.Product.ViewModels.ProductDetailViewModel", Proxy<IProdInfoService>(service), Proxy<ICommonParamService>(new Calls()), null, Proxy<ISerialNumService>(new Calls()));
            detail.DetailViewModelMode = DetailViewModelMode.New;
            var stored = new ProdInfo { Id = 5, ProdNo = "SP-5", ProdName = "Bolt" };
            detail.Init(stored, null);
            detail.Save();
            var saved = (ProdInfo)service.Made.Single(x => x.Method.Name == "SaveWithCache").Arguments[0];
            Assert.NotSame(stored, saved);
            Assert.Equal(0, saved.Id);
            Assert.Equal("Bolt", saved.ProdName);
            Assert.Equal("SP-5", stored.ProdNo);
        }

        [Fact]
        public void CustomerOpenedWithAStoredRecord_IsModifiedAndFetchesItsLines()
        {
            var shell = new Calls();
            var field = typeof(ViewManager).GetField("_shellViewModel", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, Proxy<IShellViewModel>(shell));
            try
            {
                var customer = new CustomerInfo { Id = 7, CustomerNo = "KH-7" };
                var detail = Screen("Quabevo.View.Customer.ViewModels.CustomerDetailViewModel");
                detail.Init(customer, null);

                Assert.Equal(DetailViewModelMode.Modify, detail.DetailViewModelMode);
                Assert.Same(customer, detail.GetCurrentInfo());
                // LoadRelativeEntity ran: the request for the customer's detail (addresses, custom properties) is under way.
                Assert.Equal("Loading", shell.Made.Single().Method.Name);
            }
            finally
            {
                field.SetValue(null, null);
            }
        }
    }
}
