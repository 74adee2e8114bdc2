using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Threads;
using Caliburn.Micro;
using Quabevo.Core.Container;
using Quabevo.GuyWire.Application;
using Quabevo.View.Base;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.View.Report.ViewModels;
using Quabevo.Shell.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Service;
using Quabevo.Shell.Views;
using Quabevo.Core.WPF.Infrastructure;
using Microsoft.Win32;
using Quabevo.Shell.ViewModels.GenericViews.MenuFunction;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.Specific;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.View.Infrastructure.ViewModels.SpecFunc;
using Quabevo.View.Report.ViewModels.ReportShop;
using System.IO;
using Quabevo.Core.Infrastructure.Extensions;
using System.Text.RegularExpressions;
using Quabevo.View.Specific;
using Quabevo.View.Interface.Report;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Infrastructure.CustomEx;
using System.Diagnostics;

namespace Quabevo.Shell
{
    internal class AppBootstrapper : BootstrapperBase
    {
        public AppBootstrapper() {
        }

        #region Fields

        /// <summary>
        /// Maps a namespace fragment to the module title used as the error log title. The static
        /// constructor fills it once, and AnalyseNamespace matches it by substring.
        /// </summary>
        private static Dictionary<string, string> moduledic;

        private IShellViewModel _shellViewModel;

        private IWindowManager _windowManager;

        /// <summary>
        /// Shown on the UI thread before the shell window, and closed once the shell's view has
        /// become the main window.
        /// </summary>
        private StartLoadingView _loadingView;

        #endregion

        /// <summary>
        /// Each step relies on the earlier ones. The data folder is seeded and the database updated
        /// before anything is registered, and assemblies are registered before the shell is
        /// resolved. The dispatcher handler is attached only after the container has its
        /// assemblies, so earlier failures reach only the catch below, which reports them under
        /// StartConfig and rethrows.
        /// </summary>
        protected override void Configure() {
            try {
                base.Configure();

                // Can end the process before any other setup step runs.
                this.ImageAttackCheck();

                RegistryHelper.CheckResistryExist();

                var ret = RegistryHelper.GetClientRegistryInfo();
                // When the registry info can't be read, Configure returns before anything is
                // registered, so no shell is ever shown.
                if (!ret) {
                    MessageBox.Show("系统文件丢失，建议去软件官网下载并重装软件，如仍无法使用请联系客服 400-0000-000 转1", "提示");
                    Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl("http://www.vendor.example/caigourj/?source=66");
                    return;
                }

                this.ChkUserPathQuabevoFile();
                // Runs after the data folder check, so the seeded files are already in place when
                // the version comparison and database update happen.
                this.ExecuteUpdate();

                Quabevo.View.Base.ViewLoader.RegisterAssemblies();

                RegisterReport();

                // The service and repository assemblies are loaded by name. A missing assembly
                // throws here and is reported as a StartConfig failure.
                ClassFactory.RegisterAssemblies(new Assembly[] {
                    Assembly.Load("Quabevo.Data.Service"),
                    Assembly.Load("Quabevo.Data.Repository"),
                    Assembly.GetExecutingAssembly()
                });

                // From this point on, UI-thread exceptions are marked handled and routed to
                // HandleException instead of ending the client.
                this.AttachUnhandledException();

                // Registered as single instances, so every view model that resolves the window
                // manager or the event aggregator shares the same object.
                ClassFactory.RegisterTypeSingleInstance<WindowManager, IWindowManager>();
                ClassFactory.RegisterTypeSingleInstance<EventAggregator, IEventAggregator>();

                RegisterHome();
                // The bool result is not used. A failure is reported and logged inside
                // LoadSdCache, and startup carries on.
                this.LoadSdCache();

                // The data caches (products, suppliers, customers, bills) that the services' SaveWithCache and
                // Cache<T> use: the maps first, then their contents off the UI thread.
                Cache.Init();
                Cache.BackGroundLoad();

                _loadingView = new Views.StartLoadingView();
                // The loading window is shown through UIThread.Invoke and stays up while the shell
                // view model is resolved and its window opened.
                UIThread.Invoke(_loadingView.Show);

                _windowManager = ClassFactory.GetInstance<IWindowManager>();
                _shellViewModel = ClassFactory.GetInstance<IShellViewModel>();

                _shellViewModel.Loading("正在加载数据，请稍候...");
                _windowManager.ShowWindow(_shellViewModel);

                // MainWindow is set to the shell's view. HandleException and the backup reminder
                // fall back to MainWindow when they need an owner window.
                Application.Current.MainWindow = _shellViewModel.GetBView() as Window;
                _loadingView.Close();

                var guyWire = new AppGuyWire();
                // Both Completed handlers are attached before Wire and Configure run, so a
                // Completed raised during those calls still reaches them. GuyWireCompleted runs as
                // a task started through WpfTask.
                guyWire.Completed += (sender, e) => WpfTask.FactoryStartNew(() => _shellViewModel.GuyWireCompleted());
                // The monthly backup reminder, once the shell is up.
                guyWire.Completed += (sender, e) => UIThread.Invoke(() => Views.GenericViews.BackupReminderView.RemindIfDue(Application.Current.MainWindow));
                guyWire.Wire();
                guyWire.Configure(ClassFactory.GetContainer());
            }
            catch (Exception ex) {
                // The failure is reported remotely and logged locally, then rethrown so it still
                // reaches whatever called Configure.
                QuabevoErrorLogInfo.New(0, 0, null, ex, QuabevoErrorLogType.StartConfig).Request();
                LogHelper.WriteError(ex, string.Format("{0} {1} {2}", Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType, QuabevoErrorLogType.StartConfig));

                throw;
            }
        }

        /// <summary>
        /// 加载SD缓存
        /// </summary>
        /// <returns>加载是否成功</returns>
        private bool LoadSdCache() {
            // All four loads share one try block, so a failure in one of them skips the loads
            // after it.
            try {
                ClassFactory.GetInstance<ISysAdminParamService>().LoadProvincesCities(false);
                ClassFactory.GetInstance<ISysAdminParamService>().LoadRegisteredCapitalCurrency();
                ClassFactory.GetInstance<ISysAdminParamService>().LoadParamNewBusinessMode();
                ClassFactory.GetInstance<ISysAdminParamService>().LoadRegisteredCapitalUnit();

                return true;
            }
            catch (Exception ex) {
                QuabevoErrorLogInfo.New(0, 0, null, ex, QuabevoErrorLogType.Sd).Request();
                LogHelper.WriteError(ex, string.Format("{0} {1} {2}", Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType,QuabevoErrorLogType.Sd));
                return false;
            }
        }

        /// <summary>
        /// 图片劫持检查
        /// </summary>
        private void ImageAttackCheck() {
            try {
                var attackKey = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Image File Execution Options\\csc.exe";
                // OpenSubKey returns null when the key is absent, and startup continues in that
                // case. An existing Image File Execution Options entry for csc.exe shows a message
                // and ends the client's processes. Any error while opening the key, such as a lack
                // of rights, is swallowed.
                var key = Registry.LocalMachine.OpenSubKey(attackKey);
                if (key != null) {
                    MessageBox.Show(
                        "\r\n         抱歉，操作系统组件出现异常导致程序无法使用！\r\n         您可以致电星河联系工程师帮您解决，客服热线 400-0000-000 转1！");
                    KillCurrentQuabevoProcess();
                }
            }
            catch (Exception) {
            }
        }

        protected virtual void ExecuteUpdate() {
            var previewVersion = AppVersionHelper.GetPreviewVersionInRegist();
            var version = AppVersionHelper.GetVersionInRegist();

            if (previewVersion != version) {
                this.UpdateRegistry(RegistryHelper.RegistryInfo.Version);
                DbUpdateHelper.DbUpdate(previewVersion);
            }
        }

        private void RegisterHome() {
            // Single-instance registrations are shared for the life of the client. Per-dependency
            // ones are built anew on each resolve, so those dialogs start with fresh state every
            // time.
            ClassFactory.RegisterTypeSingleInstance<ShellViewModel, IShellViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ErrorReportViewModel, IErrorReportViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ApplicationSettingViewModel, IApplicationSettingViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<CommonPopupWinViewModel, Quabevo.Shell.Interface.ViewModels.ICommonPopupWinViewModel>();

            ClassFactory.RegisterTypeInstancePerDependency<ContainerCommonManagerViewModel, IContainerCommonManagerViewModel>();

            ClassFactory.RegisterTypeInstancePerDependency<CustomSerialNumSettingViewModel, ICustomSerialNumSettingViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ProdPriceUpdateConfigViewModel, IProdPriceUpdateConfigViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<CheckWarehouseConfigViewModel, ICheckWarehouseConfigViewModel>();
        }

        private void RegisterReport() {
            // Uses the same lifetime split as RegisterHome: the builder and the managers are
            // shared, while the progress, send and shop-detail view models are created per
            // resolve.
            ClassFactory.RegisterTypeSingleInstance<ReportBuilder, Quabevo.View.Interface.Report.ViewModels.IReportBuilder>();
            ClassFactory.RegisterTypeSingleInstance<ContainerReportManagerViewModel, IContainerReportManagerViewModel>();
            ClassFactory.RegisterTypeSingleInstance<HomeReportManagerViewModel, IHomeReportManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<DownLoadingProgressViewModel, IDownLoadingProgressViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<SendCustomReportViewModel, ISendCustomReportViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ContainerReportShopManagerViewModel, Quabevo.View.Interface.Report.ViewModels.IContainerReportShopManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReportShopDetailViewModel, IReportShopDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ReportShopListManagerViewModel, IReportShopListManagerViewModel>();
        }

        /// <summary>
        /// 挂载全局错误处理事件
        /// </summary>
        private void AttachUnhandledException() {
            Application.Current.DispatcherUnhandledException += (sender, args) => {
                // Handled is set first, so the dispatcher keeps running whatever HandleException
                // does afterwards.
                args.Handled = true;

                // For Caliburn action failures the inner exception is reported under the module
                // name, once; other errors under "启动".
                if (args.Exception is CaliburnException) {
                    CaliburnException caliburnex = args.Exception as CaliburnException;
                    // LogModule returns an empty string when it can't name the module, so the log
                    // title may be blank.
                    string moduleName = this.LogModule(caliburnex);
                    this.HandleException(caliburnex.InnerException, moduleName);
                    return;
                }
                this.HandleException(args.Exception, "启动");

            };
        }

        /// <summary>
        /// 获取异常所在的模块名
        /// </summary>
        /// <param name="caliburnex">Caliburn异常</param>
        private string LogModule(CaliburnException caliburnex) {
            try {
                // The first source is the namespace of the action target. For example, a target in
                // Quabevo.View.Report.ViewModels gets the Report title.
                string moduleName = this.AnalyseNamespace(((object)caliburnex.obj).GetType().Namespace);
                if (moduleName.IsNotNullOrEmpty()) {
                    return moduleName;
                }
                // The next source is the action's arguments. When the first one is a routed
                // property-change event, the Content of its new value, read dynamically, becomes
                // the title.
                var parameters = (object[])caliburnex.parameters;
                if (parameters.Any()) {
                    if (parameters[0] is RoutedPropertyChangedEventArgs<object>) {
                        var changedArgs = (RoutedPropertyChangedEventArgs<object>)parameters[0];
                        dynamic newValue = changedArgs.NewValue;
                        // A Content that isn't a string, or a value with no Content member, throws
                        // here and ends in the empty title below.
                        return (string)newValue.Content;
                    }
                }
                else {
                    // With no arguments, a method name containing baseM gets the same title as the
                    // Infrastructure namespace, and any other method gets the startup title.
                    if (caliburnex.Method.Contains("baseM")) {
                        return "基础资料";
                    }
                    return "启动";
                }
            }
            catch (Exception) {
            }
            // Reached when arguments exist but the first one isn't a property-change event, or
            // when any step above throws.
            return "";
        }

        /// <summary>
        /// 解析模块名
        /// </summary>
        /// <param name="Namespace">命名空间</param>
        private string AnalyseNamespace(string Namespace) {
            if (moduledic == null) {
                moduledic = new Dictionary<string, string>();
            }
            foreach (var key in moduledic.Keys) {
                // Keys are tried in the dictionary's enumeration order, and the first substring
                // match wins. For example, Quabevo.View.Report.ViewModels.ReportShop matches
                // Report, and a namespace with no key gives string.Empty. A null namespace throws
                // here, and LogModule catches it.
                if (Namespace.Contains(key)) {
                    return moduledic[key];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, and a throwing static constructor makes the
        /// type unusable, so every key must stay unique.
        /// </summary>
        static AppBootstrapper() {
            if (moduledic == null) {
                moduledic = new Dictionary<string, string>();
            }
            moduledic.Add("Home", "首页");
            moduledic.Add("Supplier", "供应商");
            moduledic.Add("Product", "物品");
            moduledic.Add("Contract", "合约");
            moduledic.Add("PurchaseRequisitionBill", "请购");
            moduledic.Add("QuoteBill", "报价");
            moduledic.Add("InquireBill", "询价");
            moduledic.Add("PurchaseOrder", "订购");
            moduledic.Add("ReceiverBill", "收货");
            moduledic.Add("ReturnedBill", "退货");
            moduledic.Add("WarehouseBill", "出入库");
            moduledic.Add("Paymentrecord", "付款");
            moduledic.Add("Report", "报表");
            moduledic.Add("Infrastructure", "基础资料");
        }

        /// <summary>
        /// 处理界面域异常
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="title">触发该异常的模块</param>
        private void HandleException(Exception exception, string title = null) {
            // The database case is checked first and ends the process, so that case is never
            // logged or shown in a dialog. An error while checking it or showing the warning falls
            // through to the normal handling below.
            try {
                if (this.IsQueryColumnException(exception)) {
                    UpdateRegistry("0.0.0.0");
                    // The warning is owned by the active window, or else by MainWindow. When there
                    // is neither, the restart happens without any message.
                    var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
                    if (window != null) {
                        MessageDialogView.ShowWarning(window, "发现数据库异常，系统将尝试进行修复，需要立即重启软件。", MessageDialogButton.OK);
                    }
                    ReStart();
                    return;
                }
            }
            catch {
            }
            // Every exception that reaches this point is written to the local log. CollectError is
            // called only when LogHelper reports it is not on a worker thread and has no pending
            // message.
            LogHelper.WriteError(exception,string.Format("{0} {1} {2}",Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType,title));
            if (!LogHelper.IsThread && LogHelper.CurrentLogMessage.IsNullOrEmpty())
            {
                LogHelper.CollectError(exception, title);
            }
            try {
                // A SysException message, whether the exception itself or its direct inner
                // exception, goes to a plain error dialog. Anything else opens the error report
                // dialog, unless the shell's IsCloseForErrorReport is set.
                if (exception is SysException) {
                    MessageDialogView.ShowErrorDialog(null, exception.Message, MessageDialogButton.OK);
                }
                else if (exception.InnerException != null && exception.InnerException is SysException) {
                    MessageDialogView.ShowErrorDialog(null, exception.InnerException.Message, MessageDialogButton.OK);
                }
                else {
                    if (ClassFactory.GetInstance<IShellViewModel>().IsCloseForErrorReport == false)
                        ViewManager.ShowDialog<IErrorReportViewModel>();
                }
            }
            catch (Exception ex) {
                // A failure while showing a dialog is collected and logged under the same rules
                // instead of being rethrown, so it does not escape the dispatcher handler.
                if (!LogHelper.IsThread && LogHelper.CurrentLogMessage.IsNullOrEmpty())
                {
                    LogHelper.CollectError(ex, title);
                }
                LogHelper.WriteError(ex, string.Format("{0} {1} {2}", Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType, "星河进销存2021版遇到未知错误，我们对此引起的不便表示抱歉。"));
            }
        }

        /// <summary>
        /// 更新注册表
        /// </summary>
        /// <param name="previewVersion"></param>
        private void UpdateRegistry(string previewVersion) {
            // PreviewVersion is written in two places, each with its own try, so a failure in one
            // doesn't stop the other. The first is the QuabevoClientSimp subkey under the current
            // user's SOFTWARE key, and the second is RegistryInfo.ini under the local app-data
            // path. Neither the key nor the file is created when absent.
            try {
                var softwareKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                if (softwareKey != null) {
                    var quabevoKey = softwareKey.OpenSubKey("QuabevoClientSimp", true);
                    if (quabevoKey != null) {
                        quabevoKey.SetValue("PreviewVersion", previewVersion);
                    }
                }
            }
            catch (Exception) {
            }

            try {
                var fileName = Path.Combine(UrlHelper.AppDataLocalPath, "RegistryInfo.ini");
                if (File.Exists(fileName)) {
                    var registryInfo = File.ReadAllText(fileName);
                    registryInfo = Regex.Replace(registryInfo, @"PreviewVersion=(.*?)\r", string.Format("PreviewVersion={0}\r", previewVersion));
                    File.WriteAllText(fileName, registryInfo);
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 结束当前客户端打开的相关进程
        /// </summary>
        private void KillCurrentQuabevoProcess() {
            // Every other process whose name contains Quabevo is killed first, and this process
            // last, because killing itself earlier would stop the loop.
            var currentProcess = Process.GetCurrentProcess();
            var processes = Process.GetProcesses();
            foreach (var p in processes) {
                if (p.ProcessName.Contains("Quabevo") && p.Id != currentProcess.Id) {
                    p.Kill();
                }
            }
            currentProcess.Kill();
        }


        /// <summary>
        /// 更新CoreCategoryCn.json的文件
        /// </summary>
        private void UpdateCoreCategoryCn()
        {
            CoreCategoryCnDownLoader.GetCoreCategoryCnDownLoader().BeginUpdateCoreCategory();
        }

        /// <summary>
        /// 客户端退出之后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnExit(object sender, EventArgs e) {
            base.OnExit(sender, e);
            // The behaviour trail is sent on a background task after the base exit handling.
            SoaInvokeHelper.TaskStart(() => {
                BehaviourLocusSender.CreateInstance().SendBehaviourLocus();
            });
        }
        /// <summary>
        /// 客户端即将退出时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnSessionEnding(object sender, EventArgs e) {
            base.OnSessionEnding(sender, e);
            // The same send runs when the Windows session ends, since OnExit may not get the
            // chance then.
            SoaInvokeHelper.TaskStart(() => {
                BehaviourLocusSender.CreateInstance().SendBehaviourLocus();
            });
        }

        /// <summary>
        /// Walks the InnerException chain and returns true as soon as any single message contains
        /// both phrases, so a wrapper around the database error still matches.
        /// </summary>
        private bool IsQueryColumnException(Exception ex) {
            if (ex.Message.Contains("missing database") && ex.Message.Contains("no such")) return true;

            if (ex.InnerException != null) {
                return IsQueryColumnException(ex.InnerException);
            }
            return false;
        }

        private bool CheckQueryColumnExceptionHandled() {
            string path = Path.Combine(UrlHelper.AppDataLocalPath, "QCE");
            if (File.Exists(path)) {
                File.Delete(path);
                return false;
            }
            FileStream fs = File.Create(path);
            fs.Close();
            fs.Dispose();
            return true;
        }

        private void ReStart() {
            // Starts the guide executable from the install folder with the argument 1, ignoring
            // any launch failure. The kill sits in finally so this process ends even if the launch
            // throws.
            try {
                #region 打开护航
                try {
                    Process.Start(Path.Combine(UrlHelper.QuabevoInstallPath, "QuabevoCaigouGuide.exe"), "1");
                }
                catch {
                }
                #endregion
            }
            finally {
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// 检查Sqlite数据文件是否存在或为空
        /// </summary>
        private void ChkUserPathQuabevoFile() {
            // Makes sure the user's data folder under DocumentPath holds the data files. An empty
            // Quabevo_SD.db3 is overwritten from the install's Backup copy. A missing one makes
            // the whole Backup tree be copied over, without replacing files that already exist.
            // Any copy failure reports 60103, shows a message and ends the client's processes.
            bool isExceptionMsg = false;
            string fileName = "Quabevo_SD.db3";
            var filePath = Path.Combine(UrlHelper.DocumentPath, string.Format("QuabevoData\\{0}", fileName));
            string repoPath = RegistryHelper.RegistryInfo.QuabevoPath + @"\Backup\";//相应的版本目录

            if (File.Exists(filePath)) {
                var fileInfo = new FileInfo(filePath);
                // A zero-length file counts as damaged, and 60101 is reported before it is
                // restored.
                if (fileInfo.Length == 0) {
                    QuabevoLogInfo.New("60101").Request();
                    try {
                        if (fileInfo.Length == 0) {
                            var repoFilePath = repoPath + @"QuabevoData\" + fileName;
                            // The target path is made by swapping the Backup prefix for
                            // DocumentPath, so the QuabevoData subfolder layout is kept.
                            File.Copy(repoFilePath, repoFilePath.Replace(repoPath, UrlHelper.DocumentPath), true);
                        }
                    }
                    catch (Exception) {
                        QuabevoLogInfo.New("60103").Request();
                        isExceptionMsg = true;
                    }
                }
            }
            else {
                // Without registry info there is no Backup path, so nothing is copied and startup
                // continues.
                if (RegistryHelper.RegistryInfo == null)
                    return;
                // DocumentPath is created, reporting 60102, so the copies below have a target.
                if (!Directory.Exists(UrlHelper.DocumentPath)) {
                    QuabevoLogInfo.New("60102").Request();
                    Directory.CreateDirectory(UrlHelper.DocumentPath);
                }
                try {
                    // Source and prefix are both the Backup folder, so each backup path keeps its
                    // relative part. For example, Backup\QuabevoData\Quabevo_SD.db3 lands under
                    // DocumentPath as QuabevoData\Quabevo_SD.db3.
                    ChkCopyFiles(repoPath, repoPath);
                }
                catch (Exception) {
                    QuabevoLogInfo.New("60103").Request();
                    isExceptionMsg = true;
                }
            }

            // The message is shown once, whichever branch failed, and then the processes are
            // killed so startup goes no further.
            if (isExceptionMsg) {
                MessageBox.Show(@"系统文件丢失，软件无法正常使用，请联系客服 400-0000-000 转1", "提示");
                KillCurrentQuabevoProcess();
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="directoryPath">被复制文件路径</param>
        /// <param name="installDbPath">文件路径</param>
        private void ChkCopyFiles(string directoryPath, string installDbPath) {
            // Copies only files that are missing at the target and never overwrites. A missing
            // subfolder is copied whole, while an existing one is walked recursively with the same
            // installDbPath, so every level maps against the original root.
            var dicInfo = new DirectoryInfo(directoryPath);
            foreach (var f in dicInfo.GetFiles()) {
                var fileName = f.FullName.Replace(installDbPath, UrlHelper.DocumentPath);
                if (!File.Exists(fileName))
                    f.CopyTo(fileName);
            }

            foreach (var d in dicInfo.GetDirectories()) {
                var dirPath = d.FullName.Replace(installDbPath, UrlHelper.DocumentPath);
                if (!Directory.Exists(dirPath)) {
                    FileHelper.CopyDirectory(d.FullName, dirPath);
                }
                else {
                    ChkCopyFiles(d.FullName, installDbPath);
                }

            }
        }

        /// <summary>
        /// 用备份替换SD数据文件
        /// </summary>
        /// <returns></returns>
        private bool ReplaceQuabevoSDFile() {
            try {
                var sdFileName = "Quabevo_SD.db3";
                var destSDFileName = Path.Combine(UrlHelper.DocumentPath, "QuabevoData", sdFileName);
                var backupFilePath = Path.Combine(RegistryHelper.RegistryInfo.QuabevoPath, @"Backup");
                var filePath = Path.Combine(backupFilePath, "QuabevoData", sdFileName);
                File.Copy(filePath, destSDFileName, true);
                return true;
            }
            catch (Exception ex) {
                QuabevoErrorLogInfo.New(0, 0, null, ex, QuabevoErrorLogType.Sd).Request();
                LogHelper.WriteError(ex, string.Format("{0} {1} {2}", Core.Common.Helpers.SysHelper.VersionNumber, Core.Common.Helpers.SysHelper.VersionType,QuabevoErrorLogType.Sd));
                return false;
            }
        }
    }
}
