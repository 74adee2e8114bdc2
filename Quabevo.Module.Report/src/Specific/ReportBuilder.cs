/*
 * Opens a report by its Entitle. The code checks the repository for a downloaded record, loads the
 * report's release assembly from disk, and creates a view model whose type name is built from
 * Entitle before calling OpenReport. Any false result from the record overload makes the title
 * overload show the report manager container and start a download for that record. Instances
 * opened without currentObj are cached per assembly in a static dictionary and reused on later
 * opens. Any exception is sent through ReportHelper, the assembly is dropped from AssemblySource,
 * and false is returned.
 */
namespace Quabevo.Module.Report.Specific
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Container;
    using Quabevo.Domain.Modules.Report;
    using Quabevo.Module.Interface.Report.Repositories;
    using Quabevo.Module.Interface.Report.ViewModels;
    using Quabevo.Module.Report.ViewModels;
    using Quabevo.Shell.Interface.ViewModels;
    using Caliburn.Micro;
    public class ReportBuilder : IReportBuilder
    {
        /// <summary>
        /// Assembly.LoadFile returns the already loaded Assembly for the same path, so repeat opens
        /// of one report find their cache entry.
        /// </summary>
        public static Dictionary<Assembly, BaseActiveReportViewModel> dic = new Dictionary<Assembly, BaseActiveReportViewModel>();
        public void LoadReport(string reporttitle, object currentObj = null)
        {
            // Only Entitle is set, since the lookup below matches on Entitle alone.
            ReportRecord rp = new ReportRecord() { Entitle = reporttitle };
            if (!LoadReport(rp, currentObj))
            {
                ViewManager.ShowContainer<IContainerReportManagerViewModel>();
                IocApp.Get<IHomeReportManagerViewModel>().ShotCutReportDownload(rp);
            }
        }
        public bool LoadReport(ReportRecord report, object currentObj = null)
        {
            var assemblyFile = string.Empty;
            if (report == null)
            {
                return false;
            }
            try
            {
                var repo = IocApp.Get<IReportRepository>();
                // SingleOrDefault throws when more than one downloaded record matches, and that
                // case ends in the catch block.
                var rprecord = repo.Query<ReportRecord>(x => x.Entitle == report.Entitle && x.IsDownloaded, false).SingleOrDefault();
                // No downloaded record returns false, so the single-argument overload offers a
                // download in this case.
                if (rprecord == null)
                {
                    return false;
                }
                assemblyFile = UrlHelper.GetReleaseReportAssemblyPath(report.Entitle);
                if (!File.Exists(assemblyFile))
                {
                    return false;
                }
                // For an Entitle of "Sales" this gives
                // "Quabevo.Module.Report.Sales.SalesActiveReportViewModel".
                var typeName = string.Format("Quabevo.Module.Report.{0}.{0}ActiveReportViewModel", report.Entitle);
                Assembly assembly = Assembly.LoadFile(assemblyFile);
                // The cached instance is reused only for plain opens; passing currentObj always
                // creates a fresh instance.
                if (dic.ContainsKey(assembly) && currentObj == null)
                {
                    dic[assembly].OpenReport();
                }
                else
                {
                    // The type name is matched ignoring case and repo is passed as the constructor
                    // argument; a missing type or one that is not a BaseActiveReportViewModel
                    // gives null.
                    var instance = assembly.CreateInstance(typeName, true, BindingFlags.Default, null, new object[] { repo }, null, null) as BaseActiveReportViewModel;
                    if (instance == null)
                    {
                        return false;
                    }
                    // Instances given a default condition are never cached, so later plain opens
                    // don't inherit that condition.
                    if (currentObj != null)
                    {
                        instance.SetDefaultCondition(currentObj);
                    }
                    else
                    {
                        if (!dic.ContainsKey(assembly))
                        {
                            dic.Add(assembly, instance);
                        }
                    }
                    // Caliburn.Micro needs the report assembly in AssemblySource to find the
                    // report's views.
                    if (!AssemblySource.Instance.Contains(assembly))
                    {
                        AssemblySource.Instance.Add(assembly);
                    }
                    instance.OpenReport();
                }
            }
            catch (Exception ex)
            {
                ReportHelper.SendReportError(ex);
                if (File.Exists(assemblyFile))
                {
                    // The same path yields the already loaded assembly, so this removes the entry
                    // added above.
                    Assembly assembly = Assembly.LoadFile(assemblyFile);
                    if (AssemblySource.Instance.Contains(assembly))
                    {
                        AssemblySource.Instance.Remove(assembly);
                    }
                }
                return false;
            }
            // True is reached only after OpenReport has been called on a cached or new instance.
            return true;
        }
    }
}
