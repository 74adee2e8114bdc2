using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Quabevo.Core.Common.SOACaller;
using Quabevo.View.Home.ViewModels;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 扫码登录 (home's OpenQrCodeWin): the QR session asks the client service (the shipped SiteSetting.xml's AcltUri,
    /// 127.0.0.1:1107, where a listener answers) for a code and waits for its scan on QrCodeHelper's worker task.
    /// No WPF application runs under Mono, so a thread of the test stands for the UI thread.
    /// </summary>
    [Collection("Local servers")]
    public class AppLoginQrCodeTests
    {
        [Fact]
        public void ScanConfirmedOnTheWorker_ClosesTheScreenOnTheUIThread()
        {
            // AfterSannedSuccessful calls TryClose(true) on the worker; the close (which sets the dialog's result on its
            // window) has to run on the UI thread, or WPF throws and the window stays.
            var ui = new BlockingCollection<System.Action>();
            var uiThread = new Thread(() => { foreach (var work in ui.GetConsumingEnumerable()) work(); }) { IsBackground = true };
            uiThread.Start();
            Execute.SetUIThreadMarshaller(action =>
            {
                if (Thread.CurrentThread == uiThread) { action(); return; }
                var done = new ManualResetEventSlim();
                ui.Add(() => { try { action(); } finally { done.Set(); } });
                done.Wait();
            });
            var closedOn = new TaskCompletionSource<Thread>();
            var listener = RemoteSaveTests.Listen(QuabevoWebApiUrl.AcltUri, request => request.Url.AbsolutePath.EndsWith("getcode")
                ? "{\"retCode\":\"1\",\"qrCode\":\"QR-1\"}"
                : "{\"retCode\":\"1\",\"qrCode\":\"QR-1\",\"userInfo\":{}}");
            try
            {
                var screen = new AppLoginQrCodeViewModel();
                screen.Deactivated += (s, e) => { if (e.WasClosed) closedOn.TrySetResult(Thread.CurrentThread); };
                // Shown by the window manager on the UI thread; its activation starts the session.
                ui.Add(() => ((IActivate)screen).Activate());
                Assert.True(closedOn.Task.Wait(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                Execute.SetUIThreadMarshaller(null);
                listener.Close();
                ui.CompleteAdding();
            }
            Assert.Same(uiThread, closedOn.Task.Result);
        }
    }
}
