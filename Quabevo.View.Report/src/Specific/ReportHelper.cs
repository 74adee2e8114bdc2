/*
 * Holds the report module's shared state and actions: a cached list of built-in and stored local
 * reports, lazily read template paths, and per-report detail view models, all kept in static
 * fields for the life of the process. Opening a report goes through OpenReport, which checks
 * module and function authority before ReportBuilder loads it. Failures while loading, or while
 * cleaning up after an uninstall, are reported through SendReportError. Marking a report common,
 * uncommon or uninstalled changes up to three copies of the record: the caller's, the cached local
 * entry and the one UpdateReportRecord resolves and saves. The grouping methods turn flat report
 * lists into sorted category collections, and JudgeUpdateInfo compares cloud and local versions to
 * decide whether an upgrade applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using System.IO;
using System.Diagnostics;
namespace Quabevo.View.Report.Specific {
    /// <summary>
    /// The two instance methods in the IReportHelper region serve the interface; every other member
    /// is static and is called without an instance.
    /// </summary>
    public class ReportHelper : IReportHelper {
        
        /// <summary>
        /// Release and debug template paths each keep their own cached path, filled on first read.
        /// </summary>
        private static string _templatePath;
        
        private static string _debugTemplatePath;
        
        /// <summary>
        /// One detail view model per report key, created on the first request in ShowReportDetail
        /// and reused afterwards, so reopening the same key shows the same instance with whatever
        /// state it kept. Null until that first call.
        /// </summary>
        private static Dictionary<string, IReportShopDetailViewModel> _dicDetailViewModel;
        
        /// <summary>
        /// Backing list for InitLocalReports; once set it is returned as it is, so REPORT_RECORD
        /// rows added after the first call are never picked up.
        /// </summary>
        private static List<ReportRecord> _localReports;
        
        /// <summary>
        /// Built once and cached for the process lifetime. Later calls return the same list, so
        /// IsCommon flags set on its items persist between calls. Display names are read from the
        /// language resources only at that first call; the REPORT_RECORD rows are read then too.
        /// </summary>
        public static System.Collections.Generic.IList<ReportRecord> InitLocalReports() {
            if ((_localReports != null)) {
                return _localReports;
            }
            // 25 built-in records in three groups with type codes 3, 5 and 7; only the 8 records
            // of group 7 get the extra sale argument.
            _localReports = new System.Collections.Generic.List<ReportRecord>() {
                    new ReportRecord("3", "采购报表", "ProductOrderJournal", LanguageReader.GetValue("ReportOfProductOrderJournal"), 70, "4"),
                    new ReportRecord("3", "采购报表", "ProductPurchaseAggregate", LanguageReader.GetValue("ReportOfProductPurchaseAggregate"), 90, "1"),
                    new ReportRecord("3", "采购报表", "ProdPriceTrendAnalysis", LanguageReader.GetValue("ReportOfProdPriceTrendAnalysis"), 60, "3"),
                    new ReportRecord("3", "采购报表", "PurchaseOrderTraceBasic", LanguageReader.GetValue("ReportOfPurchaseOrderTraceBasic"), 30, "4"),
                    new ReportRecord("3", "采购报表", "PurchasePayInvoiceAggregateBasic", LanguageReader.GetValue("ReportOfPurchasePayInvoiceAggregateBasic"), 20, "1"),
                    new ReportRecord("3", "采购报表", "PurchasePayInvoiceDetailBasic", LanguageReader.GetValue("ReportOfPurchasePayInvoiceDetailBasic"), 10, "4"),
                    new ReportRecord("3", "采购报表", "PurchaseOrderAggregateBySupplierBasic", LanguageReader.GetValue("ReportOfPurchaseOrderAggregateBySupplierBasic"), 80, "1"),
                    new ReportRecord("3", "采购报表", "PurchaseEnterwarehouseAggregateBasic", LanguageReader.GetValue("ReportOfPurchaseEnterwarehouseAggregateBasic"), 50, "1"),
                    new ReportRecord("5", "出入库报表", "FetchOutwareDetail", LanguageReader.GetValue("ReportOfFetchOutwareDetail"), 20, "4"),
                    new ReportRecord("5", "出入库报表", "WarehouseProdJournal", LanguageReader.GetValue("ReportOfWarehouseProdJournal"), 60, "4"),
                    new ReportRecord("5", "出入库报表", "WarehouseAggregate", LanguageReader.GetValue("ReportOfWarehouseAggregate"), 70, "1"),
                    new ReportRecord("5", "出入库报表", "FetchOutwareAggregate", LanguageReader.GetValue("ReportOfFetchOutwareAggregate"), 30, "1"),
                    new ReportRecord("5", "出入库报表", "EnterOutWarehouseDetail", LanguageReader.GetValue("ReportOfEnterOutWarehouseDetail"), 50, "4"),
                    new ReportRecord("5", "出入库报表", "SaleOutwareDetailBasic", LanguageReader.GetValue("ReportOfSaleOutwareDetailBasic"), 10, "4"),
                    new ReportRecord("5", "出入库报表", "WarehouseAmountAggregateBasic", LanguageReader.GetValue("ReportOfWarehouseAmountAggregateBasic"), 80, "1"),
                    new ReportRecord("5", "出入库报表", "SaleProfitBasic", LanguageReader.GetValue("ReportOfSaleProfitBasic"), 5, "4"),
                    new ReportRecord("5", "出入库报表", "WarehouseInventoryDetail", LanguageReader.GetValue("ReportOfWarehouseInventoryDetail"), 90, "4"),
                    new ReportRecord("7", "销售报表", "SaleAggregateByProductBasic", LanguageReader.GetValue("ReportOfSaleAggregateByProductBasic"), 90, "1", "sale"),
                    new ReportRecord("7", "销售报表", "SaleAggregateByCustomerBasic", LanguageReader.GetValue("ReportOfSaleAggregateByCustomerBasic"), 80, "1", "sale"),
                    new ReportRecord("7", "销售报表", "ProductSaleOrderJournal", LanguageReader.GetValue("ReportOfProductSaleOrderJournal"), 70, "4", "sale"),
                    new ReportRecord("7", "销售报表", "SaleProdPriceTrendAnalysis", LanguageReader.GetValue("ReportOfSaleProdPriceTrendAnalysis"), 60, "3", "sale"),
                    new ReportRecord("7", "销售报表", "SaleOrderTraceBasic", LanguageReader.GetValue("ReportOfSaleOrderTraceBasic"), 50, "4", "sale"),
                    new ReportRecord("7", "销售报表", "SaleOutwareAggregate", LanguageReader.GetValue("ReportOfSaleOutwareAggregate"), 40, "1", "sale"),
                    new ReportRecord("7", "销售报表", "SalePayInvoiceAggregateBasic", LanguageReader.GetValue("ReportOfSalePayInvoiceAggregateBasic"), 30, "1", "sale"),
                    new ReportRecord("7", "销售报表", "SalePayInvoiceDetailBasic", LanguageReader.GetValue("ReportOfSalePayInvoiceDetailBasic"), 20, "4", "sale")};
            // The shipped report parts that query the local store are listed by their REPORT_RECORD rows.
            foreach (ReportRecord stored in ClassFactory.GetInstance<IReportRecordService>().GetViewList()) {
                // The check runs against the growing list, so a stored row is skipped when its
                // Entitle matches a built-in entry or a stored row already added; built-in entries
                // always win over stored ones with the same Entitle.
                if (_localReports.All(x => (x.Entitle != stored.Entitle))) {
                    _localReports.Add(stored);
                }
            }
            // Runs over built-in and stored entries alike, fixing which language build each of
            // them loads.
            foreach (ReportRecord report in _localReports) {
                report.EntitleLanguageName = ShippedLanguageName(report);
            }
            return _localReports;
        }
        
        /// <summary>
        /// The language build of a report that ReportBuilder loads: the environment's (Entitle, or Entitle_jpn in the
        /// Japanese environment), or the other one when only that is in the report's folder.
        /// </summary>
        private static string ShippedLanguageName(ReportRecord report) {
            // An EntitleLanguageName already set on the record is kept as the preferred name;
            // otherwise the environment picks it. Example: Entitle SaleProfitBasic in the JaJP
            // environment with no name set gives SaleProfitBasic_jpn.
            string name = report.EntitleLanguageName ?? ((LanguageReader.Enviroment == LanguageEnvironment.JaJP) ? (report.Entitle + "_jpn") : report.Entitle);
            // The fallback is the plain Entitle unless the preferred name already is the plain
            // Entitle, in which case it is the _jpn build; a custom stored name therefore falls
            // back to the plain Entitle.
            string other = (name == report.Entitle) ? (report.Entitle + "_jpn") : report.Entitle;
            // Switches only when the preferred build's file is missing and the fallback's file
            // exists; with both missing, or both present, the preferred name is returned.
            // Continuing the example, a folder holding only the plain SaleProfitBasic build
            // returns SaleProfitBasic.
            if (!File.Exists(UrlHelper.GetReleaseReportAssemblyPath(report.Entitle, name)) 
                        && File.Exists(UrlHelper.GetReleaseReportAssemblyPath(report.Entitle, other))) {
                return other;
            }
            return name;
        }
        
        /// <summary>
        /// Resolved on first read and not refreshed later; DeleteReport appends an entitle straight
        /// onto this value to find a report folder.
        /// </summary>
        public static string ReleaseTemplatePath {
            get {
                return (_templatePath ?? (_templatePath = UrlHelper.GetReleaseReportPath()));
            }
        }
        
        /// <summary>
        /// Read once, like ReleaseTemplatePath, and kept for the rest of the process.
        /// </summary>
        public static string DebugTemplatePath {
            get {
                return (_debugTemplatePath ?? (_debugTemplatePath = UrlHelper.GetDebugReportPath()));
            }
        }
        
        /// <summary>
        /// 不能被删除的报表
        /// </summary>
        public static readonly System.Collections.Generic.List<string> ReportCannotDeleted = new System.Collections.Generic.List<string>() {
                "SupplyProdDetail", 
                "PurchaseProdDetail", 
                "WarehouseProdAggregate", 
                "PaymentrecordAggregate", 
                "ProjectAggregate", 
                "ProjectProdDetail", 
                "PurchaseProdJournalAccount", 
                "ProductOrderJournalAccount", 
                "WarehouseProdJournalAccount", 
                "SupplierPurchaseOrderAggregate", 
                "PurchaseProdPriceTrendAnalysis", 
                "SupplierPaymentRecordJournalAccount", 
                "SupplyWarehouseAggregate"};
        
        /// <summary>
        /// The client type becomes "VM" when any running process name contains QuabevoVM. The
        /// report version line is added only when a version is given. The message also carries the
        /// current log buffer.
        /// </summary>
        public static void SendReportError(System.Exception ex, string ReportVersion = null) {
            // Starts as Normal; the process scan below can only change it to VM.
            string ClientType = "Normal";
            // A snapshot of every process on the machine, taken again for each error report.
            Process[] ps = Process.GetProcesses();
            // A process that ends while the list is read has no name any more: it is not the VM client.
            if (ps.Any(x => { try { return x.ProcessName.Contains("QuabevoVM"); } catch (InvalidOperationException) { return false; } })) {
                ClientType = "VM";
            }
            // Both branches build the same message from the exception text, the client type and
            // the current log. The version line sits between client type and log only when a
            // version is passed; DeleteReport and OpenReport both pass null.
            if ((ReportVersion == null)) {
                QuabevoErrorLogInfo.New(LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, string.Format("CustomQuestionText:{0}\r\n{1}\r\n{2}", ex, ClientType, LogHelper.CurrentLogMessage), QuabevoErrorLogType.MainProgram, "", "").Request();
            }
            else {
                QuabevoErrorLogInfo.New(LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, string.Format("CustomQuestionText:{0}\r\n{1}\r\nReportVersion:{2}\r\n{3}", ex, ClientType, ReportVersion, LogHelper.CurrentLogMessage), QuabevoErrorLogType.MainProgram, "", "").Request();
            }
        }
        
        #region IReportHelper Members
        
        /// <summary>
        /// The flag is reset and the view cache emptied before ShowScreen runs, so the home report
        /// manager is shown only after both changes are in place.
        /// </summary>
        public void BackLocalReports() {
            ClassFactory.GetInstance<IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = false;
            ViewManager.ClearCacheContainer();
            ViewManager.ShowScreen<IHomeReportManagerViewModel>();
        }
        
        public void SendCustomReport() {
            Quabevo.Shell.Interface.ViewModels.ViewManager.ShowDialog<ISendCustomReportViewModel>();
        }
        
        #endregion
        
        /// <summary>
        /// Resolves which record object to save and change. Nothing is saved or changed when
        /// oprAction is null or when no record can be found by either lookup.
        /// </summary>
        public static void UpdateReportRecord(string reportKey, ReportRecord report, Action<ReportRecord> oprAction) {
            if ((ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections != null)) {
                // When the home manager holds cloud collections, the record found there by
                // reportKey replaces the caller's report. If none matches, report becomes null
                // here and the repository lookup below decides.
                report = ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections.FirstOrDefault(x => (x.Entitle == reportKey));
            }
            if ((report == null)) {
                report = ClassFactory.GetInstance<IReportRecordRepository>().GetCommonReport(reportKey);
            }
            if (((oprAction != null) 
                        && (report != null))) {
                // Save runs before oprAction, so the action's flag changes are made to the record
                // object after the repository call has returned.
                ClassFactory.GetInstance<IReportRecordRepository>().Save(report);
                oprAction(report);
            }
        }
        
        /// <summary>
        /// The limit counts the repository's common reports before anything else. At 12, a warning
        /// is shown and no copy changes, even when the given record is already common; at 11, the
        /// set goes ahead.
        /// </summary>
        public static void SetCommonUse(Window selfView, ReportRecord reportRecord, System.Action afterSet = null) {
            IReportRecordRepository repository = ClassFactory.GetInstance<IReportRecordRepository>();
            System.Collections.Generic.IList<ReportRecord> commonReports = repository.GetCommonReports();
            if ((commonReports.Count >= 12)) {
                MessageDialogView.ShowWarning(selfView, "设置失败\n\r已设置常用报表达到上限12个，您可以取消部分设置释放数量空间！", MessageDialogButton.OK);
                return;
            }
            // A null record after the limit check changes nothing and skips afterSet.
            if ((reportRecord != null)) {
                reportRecord.IsCommon = true;
                System.Collections.Generic.IList<ReportRecord> localReports = InitLocalReports();
                // Updating the cached list lets later InitLocalReports callers see the new flag
                // without a reload.
                ReportRecord local = localReports.FirstOrDefault(x => (x.Entitle == reportRecord.Entitle));
                if ((local != null)) {
                    local.IsCommon = true;
                }
                UpdateReportRecord(reportRecord.Entitle, reportRecord, currentReportRecord => {
                    currentReportRecord.IsCommon = true;
                });
                // afterSet runs only when a record was given, and only after UpdateReportRecord.
                if ((afterSet != null)) {
                    afterSet();
                }
            }
        }
        
        /// <summary>
        /// Mirrors SetCommonUse, but has no limit check, and the same three copies have their flag
        /// cleared.
        /// </summary>
        public static void UnsetCommonUse(Window selfView, ReportRecord reportRecord, System.Action afterSet = null) {
            if ((reportRecord != null)) {
                reportRecord.IsCommon = false;
                System.Collections.Generic.IList<ReportRecord> localReports = InitLocalReports();
                ReportRecord local = localReports.FirstOrDefault(x => (x.Entitle == reportRecord.Entitle));
                if ((local != null)) {
                    local.IsCommon = false;
                }
                UpdateReportRecord(reportRecord.Entitle, reportRecord, currentReportRecord => {
                    currentReportRecord.IsCommon = false;
                });
                if ((afterSet != null)) {
                    afterSet();
                }
            }
        }
        
        /// <summary>
        /// Cancelling the prompt leaves everything untouched. Otherwise a common report leaves the
        /// common list, marked deleted, not downloaded and no longer common, before the cached
        /// builder entry, the loaded assembly and the report's folder are removed.
        /// </summary>
        public static void DeleteReport(Window selfView, ReportRecord reportRecord, Assembly reportAssembly, System.Action afterSet = null) {
            // Only Cancel stops the uninstall; any other dialog result goes on.
            if ((MessageDialogView.ShowWarning(selfView, "确认卸载吗？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)) {
                return;
            }
            BehaviorLogAttribute.WriteReportBehavior(("Delete_" 
                            + reportRecord.Entitle));
            if ((reportRecord != null)) {
                // The uninstalled state: not downloaded, not common and deleted, all three set
                // together on one record object.
                Action<ReportRecord> uninstall = currentReportRecord => {
                    currentReportRecord.IsDownloaded = false;
                    currentReportRecord.IsCommon = false;
                    currentReportRecord.IsDeleted = true;
                };
                // Save toggles the common list, so only a report on it is saved, which takes it off.
                if ((ClassFactory.GetInstance<IReportRecordRepository>().GetCommonReport(reportRecord.Entitle) != null)) {
                    UpdateReportRecord(reportRecord.Entitle, reportRecord, uninstall);
                }
                else {
                    // Without a common entry, the flags are set on the caller's record only and
                    // nothing is saved through UpdateReportRecord.
                    uninstall(reportRecord);
                }
                // Cleans up the in-memory builder cache, the loaded assembly and the files, each
                // step skipped when its target is absent.
                try {
                    // Dropping the ReportBuilder.dic entry keyed by Entitle keeps a later load
                    // from reusing the uninstalled report's cached entry.
                    if (ReportBuilder.dic.ContainsKey(reportRecord.Entitle)) {
                        ReportBuilder.dic.Remove(reportRecord.Entitle);
                    }
                    // AssemblySource.Instance is the assembly list Caliburn.Micro searches when
                    // locating views and view models; removing the report assembly takes its types
                    // out of that search.
                    if (AssemblySource.Instance.Contains(reportAssembly)) {
                        AssemblySource.Instance.Remove(reportAssembly);
                    }
                    // The report's folder is the release template folder joined directly with
                    // the entitle, so the folder path must end with a separator.
                    string reportTemplateName = (ReleaseTemplatePath + reportRecord.Entitle);
                    if (Directory.Exists(reportTemplateName)) {
                        // A recursive delete: the folder and everything under it are removed.
                        Directory.Delete(reportTemplateName, true);
                    }
                }
                catch (IOException ex) {
                    // Cleanup failures are sent through SendReportError and not rethrown, so the
                    // record flags stay changed and afterSet still runs.
                    SendReportError(ex, null);
                }
                catch (Exception ex) {
                    SendReportError(ex, null);
                }
                if ((afterSet != null)) {
                    afterSet();
                }
            }
        }
        
        /// <summary>
        /// obj must be a ReportRecord and reportKey must be non-null; otherwise nothing is shown
        /// and no network check runs.
        /// </summary>
        public static void ShowReportDetail(Window selfView, string reportKey, DetailViewModelMode mode, object obj = null) {
            ReportRecord report = (obj as ReportRecord);
            if (((report == null) 
                        || (reportKey == null))) {
                return;
            }
            // NetworkInterface.GetIsNetworkAvailable only tells whether some network interface is
            // up, not whether a server can be reached.
            if ((NetworkInterface.GetIsNetworkAvailable() == false)) {
                MessageDialogView.ShowWarning(selfView, "请检查网络连接是否通畅哦！", MessageDialogButton.OK);
                return;
            }
            if ((_dicDetailViewModel == null)) {
                _dicDetailViewModel = new Dictionary<string, IReportShopDetailViewModel>();
            }
            // ClassFactory is asked only on a key's first request; every later request with that
            // key shows the stored instance.
            if ((_dicDetailViewModel.ContainsKey(reportKey) == false)) {
                _dicDetailViewModel.Add(reportKey, ClassFactory.GetInstance<IReportShopDetailViewModel>());
            }
            IReportShopDetailViewModel vm = _dicDetailViewModel[reportKey];
            ViewManager.ShowDetail(vm, mode, obj, null);
            // NotifyCanMove is called only after ShowDetail has shown the view model with the
            // given mode and object.
            vm.NotifyCanMove();
        }
        
        /// <summary>
        /// Takes a plain object; any value that is not a ReportRecord does nothing.
        /// </summary>
        public static void ShowReportDetail(object obj = null) {
            ReportRecord report = (obj as ReportRecord);
            if ((report == null)) {
                return;
            }
            // Runs on the UI thread. The report shop list opens filtered by the record's
            // ReportType, and its completion callback opens the read-only detail keyed by Entitle
            // over the home manager's window.
            UIThread.Invoke(() => {
                ClassFactory.GetInstance<IReportShopListManagerViewModel>().OpenReportShop(((report == null) 
                                ? "" 
                                : report.ReportType), "", () => {
                            ShowReportDetail(ClassFactory.GetInstance<IHomeReportManagerViewModel>().SelfView, report.Entitle, DetailViewModelMode.ReadOnly, report);
                        });
            });
        }
        
        /// <summary>
        /// Looks the key up in the cached local list inside the NetworkAvailable callback and opens
        /// the record on the UI thread with fromModule true. A key that is not in the local list
        /// opens nothing and shows no message.
        /// </summary>
        public static void OpenReportFromModule(Window selfView, string reportKey, object currentObj = null) {
            ClassFactory.GetInstance<IHomeReportManagerViewModel>().NetworkAvailable(networkAvailable => {
                System.Collections.Generic.IList<ReportRecord> localReports = InitLocalReports();
                ReportRecord reportRecord = localReports.FirstOrDefault(x => (x.Entitle == reportKey));
                if ((reportRecord != null)) {
                    UIThread.Invoke(() => {
                        OpenReport(reportRecord, selfView, currentObj, true);
                    });
                }
            });
        }
        
        /// <summary>
        /// Checks authority in two stages, first by report type and then by entitle, and stops at
        /// the first denied check. Example: WarehouseAmountAggregateBasic needs WarehouseReport and
        /// ContactReport in the first stage, then ReportOfPurchase and ReportOfSale in the second.
        /// A report that passes both stages is loaded only when it is downloaded and a window is
        /// found.
        /// </summary>
        public static void OpenReport(object obj, Window selfView = null, object currentObj = null, bool fromModule = false) {
            ReportRecord report = (obj as ReportRecord);
            if ((report == null)) {
                return;
            }
            // Each check builds an AuthorityAttribute for one module with IsNoMsg false and
            // returns the result of its Execute.
            Func<ModuleAuthority, bool> checkAuthorityAction = (moduleAuthority => {
                AuthorityAttribute authority = new AuthorityAttribute();
                authority.Module = moduleAuthority;
                authority.IsNoMsg = false;
                if ((authority.Execute() == false)) {
                    return false;
                }
                return true;
            });
            // The second module is checked only when the first passes, because && short-circuits.
            Func<ModuleAuthority, ModuleAuthority, bool> checkAuthority2Action = ((moduleAuthority1, moduleAuthority2) => (checkAuthorityAction(moduleAuthority1) 
                        && checkAuthorityAction(moduleAuthority2)));
            // 模块级报表权限控制
            switch (report.ReportType) {
                // Type codes other than 3, 5 and 7 skip this stage entirely.
                case "3":// 采购报表
                    if ((checkAuthorityAction(ModuleAuthority.PurchaseOrderReport) == false)) {
                        return;
                    }
                    break;
                case "5":// 出入库报表
                    // Every built-in type 5 entitle is listed in one of the two groups below; a
                    // stored type 5 report with any other entitle passes this stage unchecked.
                    switch (report.Entitle) {
                        case "WarehouseInventoryDetail":// 库存明细表
                        case "WarehouseAmountAggregateBasic":// 库存汇总表
                        case "WarehouseAggregate":// 入出存汇总表
                        case "WarehouseProdJournal":// 库存账
                        case "EnterOutWarehouseDetail":// 出入库明细表
                        case "SaleProfitBasic":// 商品销售利润表
                            if ((checkAuthority2Action(ModuleAuthority.WarehouseReport, 
                                ModuleAuthority.ContactReport) == false)) {
                                return;
                            }
                            break;
                        case "FetchOutwareAggregate":
                        case "FetchOutwareDetail":// 领料详细表
                        case "SaleOutwareDetailBasic":
                            if ((checkAuthorityAction(ModuleAuthority.ContactReport) == false)) {
                                return;
                            }
                            break;
                    }
                    break;
                case "7":// 销售报表
                    if ((checkAuthorityAction(ModuleAuthority.SaleReport) == false)) {
                        return;
                    }
                    break;
            }
            // 功能级报表权限控制
            switch (report.Entitle) {
                    // Entitles not named here need no function-level check, and the checks of both
                    // stages must pass. SaleProfitBasic, for instance, needs WarehouseReport and
                    // ContactReport in the first stage and ReportOfSale here.
                    case "ProdPriceTrendAnalysis": //商品价格趋势表
                        case "PurchaseOrderTraceBasic"://采购订单执行表
                        case "PurchasePayInvoiceAggregateBasic": //采购付款发票跟踪
                        case "PurchasePayInvoiceDetailBasic"://采购付款发票明细查询
                        if ((checkAuthorityAction(ModuleAuthority.ReportOfPurchase) == false)) {
                            return;
                        }
                        break;
                    case "WarehouseAmountAggregateBasic": // 库存汇总表
                        if ((checkAuthority2Action(ModuleAuthority.ReportOfPurchase, ModuleAuthority.ReportOfSale) == false)) {
                            return;
                        }
                        break;
                    case "SaleProfitBasic"://商品销售利润表
                    case "SaleProdPriceTrendAnalysis": //销售价格趋势表
                        case "SaleOrderTraceBasic"://销售订单执行表
                        case "SalePayInvoiceAggregateBasic": //销售收款发票跟踪
                        case "SalePayInvoiceDetailBasic"://销售收款发票明细查询
                        if ((checkAuthorityAction(ModuleAuthority.ReportOfSale) == false)) {
                            return;
                        }
                        break;
                }
            IHomeReportManagerViewModel homeModel = ClassFactory.GetInstance<IHomeReportManagerViewModel>();
            // Holds the load step that both call paths below share.
            System.Action<bool> action = (network => {
                try {
                    if ((report == null)) {
                        return;
                    }
                    // A caller without a window falls back to the home manager's SelfView. If that
                    // is null too, or the report is not downloaded, the method returns without
                    // loading and without any message.
                    if ((selfView == null)) {
                        selfView = homeModel.SelfView;
                    }
                    if (((report.IsDownloaded == false) 
                                || (selfView == null))) {
                        return;
                    }
                    LoadReportReturnType returnStatus;
                    ReportBuilder.LoadReport(report, out returnStatus, currentObj);
                    // Any status other than Success becomes an exception, so it takes the same
                    // report-and-rethrow path as a load that throws.
                    if ((returnStatus != LoadReportReturnType.Success)) {
                        throw new System.Exception(("cannot open report: " 
                                        + returnStatus));
                    }
                }
                catch (System.Exception ex) {
                    SendReportError(ex, null);
                    // After reporting, the exception is rethrown to whoever invoked the action:
                    // the NetworkAvailable callback, or the direct call below.
                    throw;
                }
            });
            // From the report screens, the load waits on NetworkAvailable; from a module, it runs
            // at once and is passed whether the home manager holds any cloud records.
            if ((fromModule == false)) {
                homeModel.NetworkAvailable(action);
            }
            else {
                action(((homeModel.CloudCollections != null) 
                                && homeModel.CloudCollections.Any()));
            }
        }
        
        /// <summary>
        /// Returns a tri-state result. It is null when any version string is empty or the cloud
        /// version is not newer, false when the cloud version is newer but needs a newer client,
        /// and true when it is newer and the client qualifies. Example: cloud 1.10 against local
        /// 1.9 is newer, because Version compares each part as a number; a required client of 3.0
        /// against a client of 2.9 then gives false.
        /// </summary>
        public static bool? JudgeUpdateInfo(ReportRecord currentReport, QuabevoReportInfoResult reportCloudInfo) {
            if (((reportCloudInfo.ReportVersion.IsNullOrEmpty() 
                        || currentReport.Version.IsNullOrEmpty()) 
                        || reportCloudInfo.ClientVersion.IsNullOrEmpty())) {
                // Returning here keeps empty strings away from new Version, which throws on them;
                // a malformed non-empty string still throws from the comparisons below. A missing
                // part counts as lower, so 1.2 is below 1.2.0.
                return null;
            }
            // 服务器识别为可升级
            if ((new Version(reportCloudInfo.ReportVersion) > new Version(currentReport.Version))) {
                // 如果服务器获取出来的报表最低客户端版本比当前客户端版本大，
                if ((new Version(reportCloudInfo.ClientVersion) > new Version(Computer.ClientVersionNumber))) {
                    // The report is newer, but the client is below the minimum version the cloud
                    // states for it.
                    return false;
                }
                return true;
            }
            return null;
        }
        
        /// <summary>
        /// Groups records by each distinct pair of ReportType and ReportTypeName, so one type
        /// carrying two names yields two groups. Within a group, records are ordered by SortNum,
        /// highest first, and the groups are ordered by ReportType with
        /// ReportRecordCollectionComparer. Null or empty input gives an empty list.
        /// </summary>
        public static System.Collections.Generic.List<ReportRecordCollection> CategoryRepords(System.Collections.Generic.IList<ReportRecord> reports) {
            System.Collections.Generic.List<ReportRecordCollection> collections = new System.Collections.Generic.List<ReportRecordCollection>();
            if (((reports == null) 
                        || (reports.Any() == false))) {
                return collections;
            }
            // Anonymous types compare by value, so Distinct merges records that share both fields.
            var reportInfoList = reports.Select(report => new {report.ReportType, report.ReportTypeName}).Distinct();
            foreach (var reportInfo in reportInfoList) {
                var tReports = reports.Where(report => ((report.ReportType == reportInfo.ReportType) 
                                && (report.ReportTypeName == reportInfo.ReportTypeName))).ToList();
                if (tReports.Any()) {
                    collections.Add(new ReportRecordCollection {
                            ReportType = reportInfo.ReportType, 
                            ReportTypeName = reportInfo.ReportTypeName, 
                            ReportRecords = new System.Collections.Generic.List<ReportRecord>(tReports.OrderByDescending(report => report.SortNum))});
                }
            }
            collections = collections.OrderBy(report => report.ReportType, new ReportRecordCollectionComparer()).ToList();
            return collections;
        }
        
        /// <summary>
        /// Builds groups from each record's parallel CollectionNameTypeList and CollectionNameList,
        /// and one record can sit in several groups. Example: A with types [a, b] and names [X, Y]
        /// and B with [b] and [Z] give a→X and b→Y, then groups a [A] and b [A, B]; Z is never used
        /// because b was named first.
        /// </summary>
        public static System.Collections.Generic.List<ReportRecordCollection> CategoryRepordsByCollections(System.Collections.Generic.IList<ReportRecord> reports) {
            System.Collections.Generic.List<ReportRecordCollection> collections = new System.Collections.Generic.List<ReportRecordCollection>();
            if (((reports == null) 
                        || (reports.Any() == false))) {
                return collections;
            }
            var list = reports.Select(
                        report => {
                            // Records with no name list, or with a single empty name, add no keys;
                            // they can still join a group later when their type list holds a key
                            // named by another record.
                            if (((report.CollectionNameList == null) 
                                        || ((report.CollectionNameList.Count == 1) 
                                            && report.CollectionNameList[0].IsNullOrEmpty()))) {
                                return null;
                            }
                            return new {report.CollectionNameTypeList, report.CollectionNameList};
                        }).Where(
                        report => (report != null)).ToList();
            if ((list.Count > 0)) {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                for (int index = 0; (index < list.Count); index++) {
                    IList<string> key = list[index].CollectionNameTypeList;
                    IList<string> value = list[index].CollectionNameList;
                    // Pairs are read only when both lists exist and have equal counts; otherwise
                    // that record adds no keys.
                    if (((key != null) 
                                && ((value != null) 
                                && (key.Count == value.Count)))) {
                        for (int innerIndex = 0; (innerIndex < key.Count); innerIndex++) {
                            // The first name seen for a key wins; later records cannot rename it.
                            if ((dic.ContainsKey(key[innerIndex]) == false)) {
                                dic.Add(key[innerIndex], value[innerIndex]);
                            }
                        }
                    }
                }
                foreach (KeyValuePair<string, string> reportInfo in dic) {
                    // Matches against the full input, not only against the records that supplied
                    // names.
                    var tReports = reports.Where(report => ((report.CollectionNameTypeList != null) 
                                    && report.CollectionNameTypeList.Contains(reportInfo.Key))).ToList();
                    if (tReports.Any()) {
                        collections.Add(new ReportRecordCollection {
                                ReportType = reportInfo.Key, 
                                ReportTypeName = reportInfo.Value, 
                                ReportRecords = new System.Collections.Generic.List<ReportRecord>(tReports.OrderByDescending(report => report.SortNum))});
                    }
                }
            }
            // Dictionary order is not relied on; this final sort by ReportType with
            // ReportRecordCollectionComparer sets the group order.
            collections = collections.OrderBy(report => report.ReportType, new ReportRecordCollectionComparer()).ToList();
            return collections;
        }
        
        /// <summary>
        /// 连接云端报表的使用次数
        /// </summary>
        public static void AttachUsingCount(IEnumerable<QuabevoReportUsingCountInfos> reportUsingCountInfos, ReportRecord currentReport) {
            // A null list leaves the record untouched. Otherwise the first info with the same
            // Entitle supplies UsingCount, and with no match the previous count stays.
            if ((reportUsingCountInfos != null)) {
                QuabevoReportUsingCountInfos usingCountInfo = reportUsingCountInfos.FirstOrDefault(x => (x.Entitle == currentReport.Entitle));
                if ((usingCountInfo != null)) {
                    currentReport.UsingCount = usingCountInfo.UsingCount;
                }
            }
        }
    }
}
