/*
 * Sets up the application object for the client. The constructor first hooks a last-chance handler
 * for exceptions on any thread. It then checks the client registry data, and when that read fails
 * it shows a message box and opens a web page. OnStartup only defers to the base class.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using Quabevo.Core.Container;
using Quabevo.View.Base;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Shell
{
    public partial class App : Application
    {
        public App() {
            // This is attached before the registry checks so that a failure inside them also
            // reaches the handler below.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Core.Common.Helpers.RegistryHelper.CheckResistryExist();

            var ret = Core.Common.Helpers.RegistryHelper.GetClientRegistryInfo();
            if (!ret) {
                MessageBox.Show("系统文件丢失，建议去软件官网下载并重装软件，如仍无法使用请联系客服 400-0000-000 转1", "提示");
                Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl("http://www.vendor.example/caigourj/?source=66");
                return;
            }
        }

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
        }

        private void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e) {
            try {
                // ExceptionObject is typed as object and need not be an Exception, so its ToString
                // text is wrapped in a new Exception for the log and the report. The original
                // stack trace survives only as part of that text.
                Exception ex = new Exception(e.ExceptionObject.ToString());
                LogHelper.WriteError(ex, string.Format("{0} {1} {2}", Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType, QuabevoErrorLogType.CanNotLoadAssembly));
                QuabevoErrorLogInfo.New(0, 0, "", ex, QuabevoErrorLogType.CanNotLoadAssembly).Request();
            } catch (Exception) {
                throw;
            }

            // The message box comes after both the local log and the remote report, so both are
            // made even if the user never closes it.
            MessageBox.Show("星河进销存2021版遇到未知错误，我们对此引起的不便表示抱歉。\r\n如需帮助，请联系我们。服务热线400-0000-000 转1（免长途）");
        }
    }
}
