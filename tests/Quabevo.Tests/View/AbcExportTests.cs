using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Castle.DynamicProxy;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Base;
using Quabevo.View.Interface;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// J41: the ABC tool's 下载查看 (ABCCategoryCalc.ProdExport) hands its products to the product list, calls Export and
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
            var seen = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(QuabevoWebApiUrl.AppServerOnly + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    var ctx = listener.GetContext();
                    var body = WebUtility.UrlDecode(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                    lock (seen) seen.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath.Substring(ctx.Request.Url.AbsolutePath.IndexOf("/pc/v1/") + 6).Replace("//", "/") + " " + body);
                    var bytes = System.Text.Encoding.UTF8.GetBytes("{\"retCode\":\"1\"}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            var shell = new LaterLoading();
            var field = typeof(ViewManager).GetField("_shellViewModel", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IShellViewModel>(shell));
            try
            {
                var list = (INormalProductListManagerViewModel)Activator.CreateInstance(
                    typeof(ViewLoader).Assembly.GetType("Quabevo.View.Product.ViewModels.NormalProductListManagerViewModel", true), true);
                list.ExportProds = new List<ProdInfo> { new ProdInfo { ProdNo = "A1" }, new ProdInfo { ProdNo = "B2" } };
                list.TypeName = "abc";
                list.Export();
                list.ExportProds = null;
                Assert.False(shell.Request());
            }
            finally
            {
                field.SetValue(null, null);
                listener.Close();
            }
            Assert.Equal(1, seen.Count);
            Assert.StartsWith("POST /prods/excel/export ", seen[0]);
            Assert.Matches("name=\"prodCode\"\\s+A1,B2\\s", seen[0]);
        }
    }
}
