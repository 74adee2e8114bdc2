using System;
using System.Collections.Generic;
using Castle.DynamicProxy;
using Quabevo.Data.Entity;
using Quabevo.View.Base;
using Quabevo.View.Interface;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// The ABC tool's 下载查看 (ABCCategoryCalc.ProdExport) hands its products to the product list, calls Export and
    /// clears them at once; the shell's Loading runs the export request later, on its worker. A listener on the app
    /// server address (as in RemoteSaveTests) keeps the request and answers with a failure, so no save dialog opens.
    /// </summary>
    [Collection("Local servers")]
    public class AbcExportTests
    {
        private sealed class LaterLoading : IInterceptor
        {
            public Func<bool> Request;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "Loading" && invocation.Arguments.Length >= 4) Request = (Func<bool>)invocation.Arguments[1];
            }
        }

        [Fact]
        public void ProductList_ExportPostsTheProductsTheAbcToolHandedIn()
        {
            var shell = new LaterLoading();
            var seen = RemoteSaveTests.Serve(request => "{\"retCode\":\"1\"}", () =>
            {
                var list = (INormalProductListManagerViewModel)Activator.CreateInstance(
                    typeof(ViewLoader).Assembly.GetType("Quabevo.View.Product.ViewModels.NormalProductListManagerViewModel", true), true);
                list.ExportProds = new List<ProdInfo> { new ProdInfo { ProdNo = "A1" }, new ProdInfo { ProdNo = "B2" } };
                list.TypeName = "abc";
                list.Export();
                list.ExportProds = null;
                Assert.False(shell.Request());
            }, shell);
            Assert.Equal(1, seen.Count);
            Assert.StartsWith("POST /prods/excel/export ", seen[0]);
            Assert.Matches("name=\"prodCode\"\\s+A1,B2\\s", seen[0]);
        }
    }
}
