/*
 * Exercises the supplier, supplier group, customer, product and category screens, and the two
 * recycle bins, by loading each screen type by name from the view assembly. Each is built with
 * either real data services from the DataTest base or Castle DynamicProxy interface proxies.
 * Answers records every proxied call and supplies its return value, so a test can both stub a
 * lookup and check which calls were made. Screens get their New or Modify mode before Init, and
 * their results are read through GetCurrentInfo or through public properties found by reflection.
 * The customer test replaces ViewManager's static shell field and puts it back to null in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Tests.Data;
using Quabevo.View.Base;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's supplier, group, customer, product and category screens on the template databases: the screens take the
    /// data services as their constructors give them (ClassFactory resolves nothing under Mono); where a screen's save
    /// reaches ClassFactory before it stores, the test stops at the part that runs.
    /// </summary>
    public class PartnerScreenTests : DataTest
    {
        /// <summary>
        /// Interceptor behind every proxy: it keeps each call and turns the supplied answer into a
        /// value the caller can use.
        /// </summary>
        private sealed class Answers : IInterceptor
        {
            /// <summary>
            /// Calls in the order they were made, including those made during Init; tests clear it
            /// or search it by method name.
            /// </summary>
            public readonly List<IInvocation> Made = new List<IInvocation>();
            private readonly Func<IInvocation, object> _answer;

            public Answers(Func<IInvocation, object> answer = null)
            {
                // With no answer given, every call gets null here and falls through to the
                // defaults in Intercept.
                _answer = answer ?? (x => null);
            }

            public void Intercept(IInvocation invocation)
            {
                Made.Add(invocation);
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation);
                // A non-null answer or a void method ends here; anything else gets a default
                // below.
                if (invocation.ReturnValue != null || type == typeof(void))
                    return;
                // Value types get their default (false for bool, 0 for int), and IList<T> or
                // IEnumerable<T> gets an empty List<T> so callers can enumerate it. Any other
                // reference type stays null.
                if (type.IsValueType)
                    invocation.ReturnValue = Activator.CreateInstance(type);
                else if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(IList<>) || type.GetGenericTypeDefinition() == typeof(IEnumerable<>)))
                    invocation.ReturnValue = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
            }
        }

        private static T Proxy<T>(Answers answers) where T : class
        {
            // The proxy has no target, so every member call on it goes through the Answers
            // instance.
            return new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(answers);
        }

        private static IDetailViewModel Screen(string name, params object[] args)
        {
            // Passing true makes GetType throw if the name is missing; the args must match one
            // constructor's parameters in order.
            return (IDetailViewModel)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType(name, true), args);
        }

        private static object Property(object screen, string name)
        {
            // Only public properties are found; a missing name fails with a
            // NullReferenceException.
            return screen.GetType().GetProperty(name).GetValue(screen, null);
        }

        private static IDetailViewModel NewSupplier(ISupplierInfoService service)
        {
            // Real serial-number service, proxied common parameters, and null for the second
            // constructor argument; the mode is set before Init, which is where the tests expect
            // the new number to appear.
            var detail = Screen("Quabevo.View.Supplier.ViewModels.SupplierDetailViewModel", service, null, Proxy<ICommonParamService>(new Answers()), Get<ISerialNumService>());
            detail.DetailViewModelMode = DetailViewModelMode.New;
            detail.Init(null, null);
            return detail;
        }

        [Fact]
        public void NewSupplierAndNewProductAreNumberedByTheSerialNumberService()
        {
            // Numbers take the form prefix-yyyyMMdd-sequence, so the expected values are built
            // from today's date.
            var today = DateTime.Today.ToString("yyyyMMdd");
            var supplier = (SupplierInfo)NewSupplier(Get<ISupplierInfoService>()).GetCurrentInfo();
            Assert.Equal("GYS-" + today + "-0001", supplier.SupplierNo);
            // Stored under that number, the next new supplier takes the following one.
            Seed(supplier);
            Assert.Equal("GYS-" + today + "-0002", ((SupplierInfo)NewSupplier(Get<ISupplierInfoService>()).GetCurrentInfo()).SupplierNo);

            // With a stored product already at sequence 0001 and a product service that answers
            // nothing, the 0002 can only come from the serial-number service reading the store.
            Seed(new ProdInfo { ProdNo = "WP-" + today + "-0001", ProdName = "Bolt" });
            var product = Screen("Quabevo.View.Product.ViewModels.ProductDetailViewModel", Proxy<IProdInfoService>(new Answers()), Proxy<ICommonParamService>(new Answers()), null, Get<ISerialNumService>());
            product.DetailViewModelMode = DetailViewModelMode.New;
            product.Init(null, null);
            Assert.Equal("WP-" + today + "-0002", ((ProdInfo)product.GetCurrentInfo()).ProdNo);
        }

        [Fact]
        public void DuplicateGroupAndEmptyCustomerNameStopTheSave()
        {
            // (The supplier detail's save reads HasError, whose WPF controls don't load under Mono.)
            // A group name another group has: nothing is added.
            var groups = new Answers(x => x.Method.Name == "GetSupplierGroupInfosByName" ? new SupplierGroupInfo { GroupCode = "000001", GroupName = "A" } : null);
            // Only the name lookup answers, with an existing group called "A"; every other call
            // gets a default.
            var group = Screen("Quabevo.View.Supplier.ViewModels.SupplierGroupDetailViewModel", Proxy<ISupplierInfoService>(groups));
            group.DetailViewModelMode = DetailViewModelMode.New;
            group.Init(null, null);
            ((SupplierGroupInfo)group.GetCurrentInfo()).GroupName = "A";
            group.Save();
            // The screen flags the clash, and no add call reaches the service.
            Assert.True((bool)Property(group, "IsSameName"));
            Assert.DoesNotContain(groups.Made, x => x.Method.Name == "AddSupplierGroupInfos");

            // A customer without a name: no save request, the name's tip shows.
            var shell = new Answers();
            // The customer screen reaches the shell through this static field, so the proxy lets
            // the test see every request it sends.
            var field = typeof(ViewManager).GetField("_shellViewModel", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, Proxy<IShellViewModel>(shell));
            try
            {
                var customer = Screen("Quabevo.View.Customer.ViewModels.CustomerDetailViewModel");
                customer.Init(new CustomerInfo { Id = 7, CustomerNo = "KH-7" }, null);
                // Init's calls are cleared so that an empty list afterwards means Save sent
                // nothing.
                shell.Made.Clear();
                customer.Save();
                Assert.True((bool)Property(customer, "IsDisplayWarnText"));
                Assert.Empty(shell.Made);
            }
            finally
            {
                // Reset so that later tests don't run against this proxy.
                field.SetValue(null, null);
            }
        }

        [Fact]
        public void RenamedSubCategoryIsStoredAtItsLevel()
        {
            var service = Get<IProdInfoService>();
            var metal = new ProdCategoryInfo { CategoryName = "Metal", Level = 1 };
            // A top-level code is generated with no parent; the child's code is generated from its
            // parent, metal.
            metal.CatCode = service.GenerateCatCode(metal, null);
            service.InsertProdCategory(metal);
            var bolts = new ProdCategoryInfo { CategoryName = "Bolts", Level = 2, ParentCatCode = metal.CatCode };
            bolts.CatCode = service.GenerateCatCode(bolts, metal);
            service.InsertProdCategory(bolts);

            // As the product list's 修改分类 opens it: the tree's category (GetProdCategorys) in Modify.
            var stored = service.GetProdCategorys().Single(x => x.CatCode == bolts.CatCode);
            var detail = Screen("Quabevo.View.Product.ViewModels.ProdCategoryDetailViewModel");
            detail.DetailViewModelMode = DetailViewModelMode.Modify;
            detail.Init(stored, null);
            var edited = (ProdCategoryInfo)detail.GetCurrentInfo();
            edited.CategoryName = "Screws";
            // What Save does before it stores through the service (which it reaches through ClassFactory).
            edited.Level = ((ProdCategoryInfo)Property(detail, "ParentCategoryInfo")).Level + 1;
            service.UpdateProdCategory(edited);

            var read = service.GetProdCategorys().Single(x => x.CatCode == bolts.CatCode);
            Assert.Equal("Screws", read.CategoryName);
            Assert.Equal(2, read.Level);
            // Updating must leave the stored AddedTime unchanged.
            Assert.Equal(stored.AddedTime, read.AddedTime);
        }

        [Fact]
        public void PickingAParentForANewCategoryLeavesTheTreesCategoryAsItWas()
        {
            // As the product list's 新增分类 opens it: the tree's marked category in New; then a parent is picked in the
            // child selection view (whose answer comes back through ResequeryReturnThenCloseChildView).
            var metal = new ProdCategoryInfo { CatCode = "020000", CategoryName = "Metal", Level = 1 };
            var detail = Screen("Quabevo.View.Product.ViewModels.ProdCategoryDetailViewModel");
            detail.DetailViewModelMode = DetailViewModelMode.New;
            detail.Init(metal, null);
            // The private child-view callback is called directly with the picked parent.
            detail.GetType().GetMethod("ResequeryReturnThenCloseChildView", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(detail, new object[] { new ProdCategoryInfo { CatCode = "030100", CategoryName = "Wood", Level = 2 } });

            Assert.Equal("030100", ((ProdCategoryInfo)Property(detail, "ParentCategoryInfo")).CatCode);
            // The picked parent is at level 2, so the new category becomes level 3.
            Assert.Equal(3, ((ProdCategoryInfo)detail.GetCurrentInfo()).Level);
            // The category handed to Init keeps its code, name and level, which shows the screen
            // didn't write into it.
            Assert.Equal(new object[] { "020000", "Metal", 1 }, new object[] { metal.CatCode, metal.CategoryName, metal.Level });
        }

        [Fact]
        public void TheRecycleBinsModifyWithNoRowChosen_DoesNothing()
        {
            // 修改 on the supplier and product recycle bins as they open (OnInitialize) on a store with nothing recycled.
            var bins = new Dictionary<string, object>
            {
                { "Quabevo.View.Supplier.ViewModels.RecycleSupplierListManagerViewModel", Get<ISupplierInfoService>() },
                { "Quabevo.View.Product.ViewModels.RecycleProductListManagerViewModel", Get<IProdInfoService>() },
            };
            foreach (var bin in bins)
            {
                // Each bin is constructed with the real service matching its list.
                var list = Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType(bin.Key, true), bin.Value);
                // OnInitialize is protected or private and runs the bin's first load.
                list.GetType().GetMethod("OnInitialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, null);
                // With nothing recycled, no row is current.
                Assert.Null(list.GetType().GetMethod("GetCurrentInfo", Type.EmptyTypes).Invoke(list, null));
                // Modify with no current row has to return without throwing.
                list.GetType().GetMethod("Modify", Type.EmptyTypes).Invoke(list, null);
            }
        }
    }
}
