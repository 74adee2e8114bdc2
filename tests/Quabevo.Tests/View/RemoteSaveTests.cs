using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Caliburn.Micro;
using Castle.DynamicProxy;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Base;
using Quabevo.View.Infrastructure.ViewModels;
using Quabevo.View.Login.ViewModels;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Screens whose records live on the application server (the shipped SiteSetting.xml's AppServerUri, 127.0.0.1:9999,
    /// where a listener answers and keeps each request). The shell that runs their requests is a proxy whose Loading
    /// runs the request and then its completion at once, as 044's ShellViewModel.Loading does on its worker.
    /// </summary>
    [Collection("Local servers")]
    public class RemoteSaveTests
    {
        private sealed class RunsLoading : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != "Loading" || invocation.Arguments.Length < 4) return;
                if (((Func<bool>)invocation.Arguments[1])()) ((Action)invocation.Arguments[2])();
            }
        }

        /// <summary>Listens on the prefix and answers each request with the JSON the function gives for it.</summary>
        internal static HttpListener Listen(string prefix, Func<HttpListenerRequest, string> answer)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        var bytes = System.Text.Encoding.UTF8.GetBytes(answer(ctx.Request));
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>Runs the screens with the shell proxy (by default one that runs each request at once) against the
        /// listener; gives back "METHOD path form" per request.</summary>
        internal static List<string> Serve(Func<string, string> answer, Action run, IInterceptor shell = null)
        {
            var seen = new List<string>();
            var listener = Listen(QuabevoWebApiUrl.AppServerOnly + "/", request =>
            {
                var body = WebUtility.UrlDecode(new StreamReader(request.InputStream).ReadToEnd());
                var path = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.IndexOf("/pc/v1/") + 6).Replace("//", "/");
                var method = request.QueryString["_method"] ?? request.HttpMethod;
                lock (seen) seen.Add((method + " " + path + " " + body).Trim());
                return answer(method + " " + path);
            });
            var field = typeof(ViewManager).GetField("_shellViewModel", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IShellViewModel>(shell ?? new RunsLoading()));
            try { run(); }
            finally
            {
                field.SetValue(null, null);
                listener.Close();
            }
            return seen;
        }

        /// <summary>Keeps each address asked of the fixed "norvalor" server (QuabevoNorvalorRequestInfo), which tests can't reach.</summary>
        private sealed class NorvalorAddresses : IWebRequestCreate
        {
            internal readonly List<Uri> Asked = new List<Uri>();

            public WebRequest Create(Uri uri)
            {
                lock (Asked) Asked.Add(uri);
                throw new WebException("not reachable in tests");
            }
        }

        private static IDetailViewModel Screen(string name)
        {
            return (IDetailViewModel)Activator.CreateInstance(typeof(ViewLoader).Assembly.GetType(name, true));
        }

        [Fact]
        public void ProjectDialog_NewPostsTheTypedProjectAndAStoredOneIsPutUnderItsId()
        {
            // As BillDetailViewModelOfT.cs opens it: Init(null, cb) for a new project, Init(project, cb) to edit one.
            Project created = null;
            var seen = Serve(request => request.StartsWith("GET")
                ? "{\"retCode\":\"0\",\"data\":{\"id\":7,\"projectName\":\"Site A\"}}"
                : "{\"retCode\":\"0\",\"data\":\"8\"}", () =>
            {
                var dialog = new ProjectDetailViewModel();
                dialog.Init(null, x => created = (Project)x);
                ((IActivate)dialog).Activate();
                Assert.Equal(DetailViewModelMode.New, dialog.DetailViewModelMode);
                dialog.SetName("Site B");
                dialog.Save();

                var stored = new ProjectDetailViewModel();
                stored.Init(new Project { Id = 7 }, null);
                Assert.Equal(DetailViewModelMode.Modify, stored.DetailViewModelMode);
                stored.SetName("Site C");
                stored.Save();
            });
            Assert.Equal(new[] { "POST /projects projectName=Site B", "GET /projects/7", "PUT /projects/7 projectName=Site C" }, seen);
            Assert.Equal(8, created.Id);
        }

        [Fact]
        public void CustomerAccount_ARejectedOneCorrectedToAUsableOne_IsNoLongerMarkedInvalid()
        {
            // CustomerDetailViewModel.ValidateQuabevoAccount runs when the account box loses focus and asks /account/check.
            var answers = new Queue<string>(new[] { "{\"retCode\":\"2001\",\"retMsg\":\"taken\"}", "{\"retCode\":\"0\",\"data\":\"bind?\"}" });
            var customer = (DetailViewModel<CustomerInfo>)Screen("Quabevo.View.Customer.ViewModels.CustomerDetailViewModel");
            customer.CurrentInfo = new CustomerInfo { QuabevoAccount = "taken" };
            Func<bool> marked = () => (bool)customer.GetType().GetProperty("IsQuabevoAccountValidate").GetValue(customer, null);
            var seen = Serve(request => answers.Dequeue(), () =>
            {
                customer.GetType().GetMethod("ValidateQuabevoAccount").Invoke(customer, null);
                Assert.True(marked());
                customer.CurrentInfo.QuabevoAccount = "free";
                customer.GetType().GetMethod("ValidateQuabevoAccount").Invoke(customer, null);
            });
            Assert.Equal(2, seen.Count(x => x.StartsWith("POST /account/check")));
            Assert.False(marked());
        }

        [Fact]
        public void Register_OnceTheServerAcceptedItSendsThisMachinesIdAndCloses()
        {
            // RegisterViewModel.Save's success callback reads the id through the native Library/UID-DLL.dll (here the
            // stand-in stubs/UID-DLL, mapped for Mono), sends it with AfterRegistered and closes the window.
            var norvalor = new NorvalorAddresses();
            Assert.True(WebRequest.RegisterPrefix("https://appserver.service.example/", norvalor));
            var register = new RegisterViewModel();
            typeof(RegisterViewModel).GetField("_passWord", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(register, "abc123");
            ((IActivate)register).Activate();
            var closed = false;
            register.Deactivated += (s, e) => closed = e.WasClosed;
            // The client's settings, which the shell reads from the registry at start.
            var settings = RegistryHelper.RegistryInfo;
            RegistryHelper.RegistryInfo = new ClientRegistryInfo { ClientId = "c1", SourceMark = "m1" };
            List<string> seen;
            try { seen = Serve(request => "{\"retCode\":\"0\"}", () => register.Save()); }
            finally { RegistryHelper.RegistryInfo = settings; }
            Assert.StartsWith("POST /register ", seen.Single());
            Assert.True(closed);
            var uid = WebUtility.UrlDecode(norvalor.Asked.Single().Query.Split('?', '&').Single(x => x.StartsWith("uid=")).Substring(4));
            Assert.Equal(File.ReadAllText("/etc/machine-id").Trim(), uid.TrimEnd('\0'));
        }

        [Fact]
        public void TransferEdit_ReloadsTheStoredBillAndItsSaveKeepsTheNumber()
        {
            // AllocateBillDetailViewModel.LoadModifyInfo reloads the list's row through LoadRelativeEntity and its Save sends
            // SaveEdit(CurrentInfo); neither runs whole under Mono (the warehouse container at BillDetailViewModelOfTAndTProd.cs:84 and
            // the base Save's IOurInfoService come from ClassFactory).
            AllocateBillInfo edited = null;
            var seen = Serve(request => request.StartsWith("GET")
                ? "{\"retCode\":\"0\",\"data\":{\"id\":5,\"billNo\":\"DB-1\",\"enterStoreRoom\":\"Main\"}}"
                : "{\"retCode\":\"0\"}", () =>
            {
                var detail = (DetailViewModel<AllocateBillInfo>)Screen("Quabevo.View.WarehouseBill.ViewModels.AllocateBillDetailViewModel");
                detail.LoadRelativeEntity(new AllocateBillInfo { BillNo = "DB-1" });
                edited = detail.CurrentInfo;
                QuabevoAllocateRequestInfo.SaveEdit(edited);
            });
            Assert.Equal("GET /allocwares/DB-1", seen[0]);
            Assert.StartsWith("PUT /allocwares/DB-1 json=", seen[1]);
            Assert.Equal(5, edited.Id);
        }
    }
}
