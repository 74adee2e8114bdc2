/*
 * Opens reports whose view models live in separate report assemblies on disk. Both LoadReport
 * overloads that take a ReportRecord build the assembly path from Entitle and EntitleLanguageName.
 * They load the assembly once into the static dic cache and Caliburn.Micro's AssemblySource,
 * create the view model by a name built from the same two values, and call OpenReport on it. The
 * static overload first checks the local report list and reports the outcome through
 * LoadReportReturnType. The other methods hand off to ReportHelper, and OpenReportFromModule also
 * switches ViewManager.IsClearCache around that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Data.Service.Interface;
using Quabevo.Data.Entity.Report;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using System.Reflection;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;

namespace Quabevo.View.Report.Specific
{
   
    /// <summary>
    /// 报表构造类
    /// </summary>
    public class ReportBuilder : IReportBuilder
    {
        
        /// <summary>
        /// Shared by both loading methods and keyed only by EntitleLanguageName, so every report
        /// with the same language name reuses the first assembly loaded for it, for as long as the
        /// process runs.
        /// </summary>
        public static  Dictionary<string, Assembly> dic = new Dictionary<string, Assembly>();
        /// <summary>
        /// 加载本地报表
        /// </summary>
        /// <param name="report">报表信息</param>
        public bool LoadReport(ReportRecord report, object currentObj = null)
        {

            string dllname = string.Empty;
            if (report == null)
            {
                return false;

            }
            // 1、从本地加载报表DLL
            try
            {
                // A missing file returns false without raising or reporting an error.
                dllname = UrlHelper.GetReleaseReportAssemblyPath(report.Entitle, report.EntitleLanguageName);
                if (!File.Exists(dllname))
                {
                    return false;
                }
                if (!dic.ContainsKey(report.EntitleLanguageName))//判断dic是否已经加载过 ，如果之前加载过dll则不再获取file
                {
                    // The assembly is loaded from the file's bytes and added to AssemblySource so
                    // Caliburn.Micro can find its views; the Contains check avoids a duplicate
                    // entry.
                    byte[] dll = File.ReadAllBytes(dllname);
                    Assembly ass = Assembly.Load(dll);
                    dic[report.EntitleLanguageName] = ass;
                    if (!AssemblySource.Instance.Contains(ass))
                    {
                        AssemblySource.Instance.Add(ass);
                    }
                }
                Assembly asse = dic[report.EntitleLanguageName];


                // 2、加载显示窗体
                string viewTypename = string.Format("Quabevo.View.Report.{0}.{1}ActiveReportViewModel", report.EntitleLanguageName, report.Entitle);
                BaseActiveReportViewModel rpt =
                    asse.CreateInstance(viewTypename, true, BindingFlags.Default, null, new object[] { ClassFactory.GetInstance<IReportRecordService>() }, null, null) as BaseActiveReportViewModel;
                // Null when the type is not found or is not a BaseActiveReportViewModel.
                if (rpt == null)
                {
                    return false;
                }
                // SetDefaultCondition runs before OpenReport, and only when a current object was
                // given.
                if (currentObj != null)
                {
                    rpt.SetDefaultCondition(currentObj);
                }
                rpt.OpenReport();
            }
            catch (Exception ex)
            {
                // On any failure the error is sent, the assembly at the path is loaded with
                // LoadFile and removed from AssemblySource if the list contains it, and false is
                // returned.
                ReportHelper.SendReportError(ex);
                //出现异常卸载dll
                if (File.Exists(dllname))
                {
                    var ass = Assembly.LoadFile(dllname);
                    if (AssemblySource.Instance.Contains(ass))
                    {
                        AssemblySource.Instance.Remove(ass);
                    }
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// 打开报表
        /// </summary>
        /// <param name="report">报表信息</param>
        public static bool LoadReport(ReportRecord report, out LoadReportReturnType loadReportReturnType, object currentObj = null)
        {
            ReportRecord item = null;
            string dllname = string.Empty;
            loadReportReturnType = LoadReportReturnType.Success;

            if (report == null)
            {
                return false;

            }
            // 1、从本地加载报表DLL
            try
            {
                // A report is only opened when the local report list has an entry with the same
                // Entitle that is marked as downloaded.
                var reports = ReportHelper.InitLocalReports();
                item = reports.FirstOrDefault(x => x.Entitle == report.Entitle);
                if (item == null || item.IsDownloaded==false)//如果数据库不存在该报表信息或者是为下载保存标志，则认为已经该文件不存在
                {
                    // This case returns true, so callers must read loadReportReturnType to tell it
                    // apart from Success.
                    loadReportReturnType = LoadReportReturnType.DbNotExists;

                    return true;
                }
                dllname = UrlHelper.GetReleaseReportAssemblyPath(report.Entitle, report.EntitleLanguageName);

                if (!File.Exists(dllname)) //如果文件不存在
                {
                    // Unlike the missing-entry case above, a missing file returns false.
                    loadReportReturnType = LoadReportReturnType.FileNotExists;

                    return false;
                }
                
                if (!dic.ContainsKey(report.EntitleLanguageName))//判断dic是否已经加载过 ，如果之前加载过dll则不再获取file
                {
                    byte[] dll = File.ReadAllBytes(dllname);
                    Assembly ass = Assembly.Load(dll);
                    dic[report.EntitleLanguageName] = ass;
                    if (!AssemblySource.Instance.Contains(ass))
                    {
                        AssemblySource.Instance.Add(ass);
                    }
                }
                Assembly asse = dic[report.EntitleLanguageName];


                // 2、加载显示窗体
                string viewTypename = string.Format("Quabevo.View.Report.{0}.{1}ActiveReportViewModel", report.EntitleLanguageName, report.Entitle);
                BaseActiveReportViewModel rpt =
                    asse.CreateInstance(viewTypename, true, BindingFlags.Default, null, new object[] { ClassFactory.GetInstance<IReportRecordService>() }, null, null) as BaseActiveReportViewModel;
                if (rpt == null)
                {
                    // ObjectCreated here marks that the view model could not be created.
                    loadReportReturnType = LoadReportReturnType.ObjectCreated;

                    return false;
                }
                if (currentObj != null)
                {
                    rpt.SetDefaultCondition(currentObj);
                }
                rpt.OpenReport();
            }
            catch (Exception ex)
            {
                // The local entry's Version goes with the error only when that entry was found
                // before the failure.
                ReportHelper.SendReportError(ex, item != null ? item.Version : null);
                //出现异常卸载dll
                if (File.Exists(dllname))
                {
                    var ass = Assembly.LoadFile(dllname);
                    if (AssemblySource.Instance.Contains(ass))
                    {
                        AssemblySource.Instance.Remove(ass);
                    }
                }
                // Any exception maps to Others.
                loadReportReturnType = LoadReportReturnType.Others;

                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        public void LoadReport(string reporttitle, object currentObj = null)
        {
            // Only Entitle is set on the record; ReportHelper.OpenReport does the rest.
            ReportRecord record = new ReportRecord()
            {
                Entitle = reporttitle
            };
            ReportHelper.OpenReport(record);
        }

        /// <summary>
        /// 打开报表
        /// </summary>
        public void OpenReport(object obj, Window selfView = null, object currentObj = null)
        {
            ReportHelper.OpenReport(obj,selfView,currentObj);
        }

        /// <summary>
        /// 打开报表
        /// </summary>
        public void OpenReportFromModule(Window selfView, string reportKey, object currentObj = null)
        {
            // Does nothing when ActionMessage.TargetModel is null.
            if (ActionMessage.TargetModel == null)
            {
                return;
            }
            ViewManager.RegisterReportContainer();
            // IsClearCache is false only while ReportHelper opens the report, and is set back to
            // true only when that call returns normally.
            ViewManager.IsClearCache = false;
            ReportHelper.OpenReportFromModule(selfView, reportKey,currentObj);
            ViewManager.IsClearCache = true;
        }
    }

    /// <summary>
    /// 打开报表的返回类型
    /// </summary>
    public enum LoadReportReturnType
    {
        /// <summary>
        /// 打开报表成功
        /// </summary>
        Success,
        /// <summary>
        /// 数据库不存在该报表信息
        /// </summary>
        DbNotExists,
        /// <summary>
        /// 报表文件不存在
        /// </summary>
        FileNotExists,
        /// <summary>
        /// 窗体对象没有创建成功
        /// </summary>
        ObjectCreated,
       /// <summary>
       /// 其它
       /// </summary>
        Others
    }
}
