/*
 * Turns exceptions into localized error-report text and, for some calls, appends that text to a
 * log file in the BIMLogs folder under UrlHelper.DocumentPath. Two static properties hold the
 * shared result: CurrentLogMessage keeps the last text that was built, and IsThread keeps the flag
 * passed to the collector methods. The collector methods build text from StringResource formats
 * and only store and return it. The writer methods build fixed Chinese text and write it to disk.
 * Each method catches its own failures and returns null instead of throwing.
 */
using System;
using System.Text;
using System.IO;
using Quabevo.Core.Common.SOACaller;
using System.Globalization;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// 日志辅助类
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// Lock object shared by the three collector methods and WriteError(Exception, …), so their
        /// updates to the static properties do not interleave; Clear and WriteErrorEx write those
        /// properties without taking it.
        /// </summary>
        static object _syncRoot = new object();
        /// <summary>
        /// 获取当前的日志信息
        /// </summary>
        public static string CurrentLogMessage { get; private set; }

        /// <summary>
        /// 线程信息,用于标记当前LogMessage是否为线程记录信息,否的话,返回给显示模块的需要自行处理一些异常提示.
        /// </summary>
        public static bool IsThread { get; private set; }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public static void Clear()
        {
            // Resets both shared properties; this is not done under the lock.
            CurrentLogMessage = null;
            IsThread = false;
        }
        /// <summary>
        /// 用Eazfuscator收集错误日志
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="title"></param>
        /// <param name="isThread"></param>
        /// <returns></returns>
        public static string CollectErrorEazfuscator(Exception ex, string title, bool isThread = false)
        {
            // This variant adds the header, the messages and the stack-trace resource only, with
            // no inner-exception chain and no culture line. IsThread is set before anything can
            // fail, so it keeps the new value even when a failure (such as a null ex) makes the
            // method return null.
            try
            {
                lock (_syncRoot)
                {
                    IsThread = isThread;
                    // The header formats the title and the current local time; a null title
                    // formats as empty text.
                    StringBuilder sb = new StringBuilder(string.Format(StringResource.CollectLog_OpreatTime, title, DateTime.Now.ToString()));
                    // 来自软装适配器的错误信息是SysWebException,需要处理.
                    // 为了能正常初始化措辞,软装适配器的异常信息都要在资源文件里写好,不要写硬编码.
                    if (ex is SysWebException)
                    {
                        // For a SysWebException the wrapper's Msg is written first, then ex
                        // becomes the wrapped Ex, so the ErrorInfo line shows the wrapped
                        // exception's message; if Ex is null, reading Message throws and the
                        // method returns null.
                        var temp = ex as SysWebException;
                        sb.Append(string.Format(StringResource.CollectLog_ErrorMsg, temp.Msg));
                        ex = temp.Ex;

                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                    }
                    else
                    {
                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                    }
                    // No arguments are passed, so the resource text is appended with no trace
                    // value in it.
                    sb.Append(string.Format(StringResource.CollectLog_StackTrace));


                    CurrentLogMessage = sb.ToString();
                    return CurrentLogMessage;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 收集错误日志
        /// </summary>
        /// <param name="ex">错误异常</param>
        /// <param name="title">标题</param>
        /// <param name="isThread">线程信息</param>
        public static string CollectError(this Exception ex, string title = null, bool isThread = false)
        {
            // Extension method: builds header, messages, inner-exception chain, stack trace and
            // culture names, stores the text in CurrentLogMessage and returns it.
            try
            {
                lock (_syncRoot)
                {
                    IsThread = isThread;
                    StringBuilder sb = new StringBuilder(string.Format(StringResource.CollectLog_OpreatTime, title, DateTime.Now.ToString()));

                    // 来自软装适配器的错误信息是SysWebException,需要处理.
                    // 为了能正常初始化措辞,软装适配器的异常信息都要在资源文件里写好,不要写硬编码.
                    if (ex is SysWebException)
                    {
                        // Unlike the previous method, ErrorInfo here uses the wrapper's own
                        // Message, and ex switches to the wrapped Ex only afterwards, so the stack
                        // trace and inner chain come from the wrapped exception.
                        var temp = ex as SysWebException;
                        sb.Append(string.Format(StringResource.CollectLog_ErrorMsg, temp.Msg));
                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                        ex = temp.Ex;
                    }
                    else
                    {
                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                    }

                    // The trace must be read before ex is reused for the walk, because the next
                    // line replaces it.
                    string stackTrace = ex.StackTrace;
                    ex = ex.InnerException;
                    // Example: A has inner B, and B has inner C; entries are appended for B and
                    // then C. Exception.ToString of B already includes C, so C's text appears
                    // twice.
                    while (ex != null)
                    {
                        sb.Append(string.Format(StringResource.CollectLog_InnerError, ex.ToString())); //内部异常信息
                        ex = ex.InnerException;
                    }
                    // The trace of the outermost (or unwrapped) exception goes after all inner
                    // entries.
                    sb.Append(string.Format(StringResource.CollectLog_StackTrace1000, stackTrace));
                    // Records the current, current UI and installed UI culture names.
                    sb.Append(string.Format(StringResource.CollectLog_EnvironmentCulture, CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, CultureInfo.InstalledUICulture.Name));
                    CurrentLogMessage = sb.ToString();
                    return CurrentLogMessage;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 收集错误日志,不会返回自定义的消息
        /// </summary>
        /// <param name="ex">错误异常</param>
        /// <param name="title">标题</param>
        /// <param name="isThread">线程信息</param>
        public static string CollectErrorEx(Exception ex, string title = null, bool isThread = false)
        {
            // Runs the same steps as CollectError, so the same input gives the same text and the
            // same property updates.
            try
            {
                lock (_syncRoot)
                {
                    IsThread = isThread;
                    StringBuilder sb = new StringBuilder(string.Format(StringResource.CollectLog_OpreatTime, title, DateTime.Now.ToString()));

                    // 来自软装适配器的错误信息是SysWebException,需要处理.
                    // 为了能正常初始化措辞,软装适配器的异常信息都要在资源文件里写好,不要写硬编码.
                    if (ex is SysWebException)
                    {
                        var temp = ex as SysWebException;
                        sb.Append(string.Format(StringResource.CollectLog_ErrorMsg, temp.Msg));
                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                        ex = temp.Ex;
                    }
                    else
                    {
                        sb.Append(string.Format(StringResource.CollectLog_ErrorInfo, ex.Message));
                    }

                    string stackTrace = ex.StackTrace;
                    ex = ex.InnerException;
                    while (ex != null)
                    {
                        sb.Append(string.Format(StringResource.CollectLog_InnerError, ex.ToString())); //内部异常信息
                        ex = ex.InnerException;
                    }
                    sb.Append(string.Format(StringResource.CollectLog_StackTrace1000, stackTrace));
                    sb.Append(string.Format(StringResource.CollectLog_EnvironmentCulture, CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, CultureInfo.InstalledUICulture.Name));
                    CurrentLogMessage = sb.ToString();
                    return CurrentLogMessage;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


        #region 写日志

        /// <summary>
        /// 写Error.txt日志
        /// </summary>
        /// <param name="ex">错误信息</param>
        /// <param name="title">标题</param>
        /// <param name="customMsg">自定义消息</param>
        /// <returns></returns>
        public static string WriteError(Exception ex, string title = null, string customMsg = null)
        {
            // The whole build, including the file I/O, runs under the lock, so concurrent callers
            // do not interleave lines in the same daily file.
            try
            {
                lock (_syncRoot)
                {
                    string dir = UrlHelper.DocumentPath + "\\BIMLogs\\";
                    // The folder is never created; if it is missing, null is returned and
                    // CurrentLogMessage is left unchanged.
                    if (!System.IO.Directory.Exists(dir)) return null;
                    // One file per local calendar day; with append set to true, each call adds to
                    // that day's file.
                    string fileName = string.Format("Error-{0}.txt",
                        DateTime.Now.ToString("yyyy-MM-dd"));
                    StreamWriter sw = new StreamWriter(
                        dir + fileName,
                        true, Encoding.Default);
                    StringBuilder sb = new StringBuilder(string.Format("{0}出错. \r\n", DateTime.Now.ToString()));
                    if (!string.IsNullOrEmpty(title))
                        sb.Append(string.Format("操作：{0}.\r\n", title));
                    if (!string.IsNullOrEmpty(customMsg))
                        sb.Append(string.Format("说明:{0}.\r\n", customMsg));


                    // The outer message comes first, then the inner chain, the trace and the
                    // culture names. A null ex throws here and the method returns null.
                    sb.Append(string.Format("异常原因1:{0}.", ex.Message));
                    string stackTrace = ex.StackTrace;
                    ex = ex.InnerException;
                    while (ex != null)
                    {
                        sb.Append(string.Format("\r\n异常原因:{0}.", ex.ToString())); //内部异常信息
                        ex = ex.InnerException;
                    }

                    sb.Append(string.Format("\r\n异常原因堆栈:{0}.", stackTrace));
                    sb.Append(string.Format("\r\n运行系统文化环境：{0}；\r\n运行界面文化环境：{1}；\r\n安装时文化环境：{2}.", CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, CultureInfo.InstalledUICulture.Name));
                    // CurrentLogMessage is set before the file write, so it still holds the new
                    // text if the write fails and null is returned.
                    CurrentLogMessage = sb.ToString();
                    sw.WriteLine(sb.ToString());
                    sw.Flush();
                    sw.Close();
                    return CurrentLogMessage;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 写Error.txt日志
        /// </summary>
        /// <param name="ex">错误信息</param>
        /// <param name="title">标题</param>
        /// <param name="customMsg">自定义消息</param>
        /// <returns></returns>
        public static string WriteErrorEx(Exception ex, string title = null, string customMsg = null)
        {
            try
            {
                // Unlike WriteError, this runs without the lock and never sets IsThread.
                string dir = UrlHelper.DocumentPath + "\\BIMLogs\\";
                if (!System.IO.Directory.Exists(dir)) return null;
                // The first group of a Guid string is 8 hex digits, so each call normally creates
                // its own file named Error- followed by those digits; append mode matters only if
                // a name repeats.
                string fileName = string.Format("Error-{0}.txt", Guid.NewGuid().ToString().Split('-')[0]);
                StreamWriter sw = new StreamWriter(
                    dir + fileName,
                    true, Encoding.Default);
                StringBuilder sb = new StringBuilder(string.Format("{0}出错. \r\n", DateTime.Now.ToString()));
                if (!string.IsNullOrEmpty(title))
                    sb.Append(string.Format("操作：{0}.\r\n", title));
                if (!string.IsNullOrEmpty(customMsg))
                    sb.Append(string.Format("说明:{0}.\r\n", customMsg));


                sb.Append(string.Format("异常原因1:{0}.", ex.Message));
                string stackTrace = ex.StackTrace;
                ex = ex.InnerException;
                while (ex != null)
                {
                    sb.Append(string.Format("\r\n异常原因:{0}.", ex.ToString())); //内部异常信息
                    ex = ex.InnerException;
                }

                sb.Append(string.Format("\r\n异常原因堆栈:{0}.", stackTrace));
                sb.Append(string.Format("\r\n运行系统文化环境：{0}；\r\n运行界面文化环境：{1}；\r\n安装时文化环境：{2}.", CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, CultureInfo.InstalledUICulture.Name));
                CurrentLogMessage = sb.ToString();
                sw.WriteLine(sb.ToString());
                sw.Flush();
                sw.Close();
                return CurrentLogMessage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 写Error.txt日志
        /// </summary>
        /// <param name="msg">错误信息</param>
        public static void WriteError(string msg)
        {
            try
            {
                // The new Exception is never thrown, so its StackTrace and InnerException are
                // null: the trace section is empty and no inner lines are added. The returned text
                // is discarded.
                WriteError(new Exception(msg));
            }
            catch (Exception)
            { }
        }

        #endregion

        #region 【配置文件导入导出日志】

        /// <summary>
        /// 捕获软装配置方案文件导入导出时出现的异常，并写入到ErrorLog日志文件中
        /// </summary>
        /// <param name="exception">待捕获的异常。</param>
        /// <param name="title">导入或导出操作标题。</param>
        /// <param name="customMsg">自定义提醒消息，如描述发生异常的操作或者位置。</param>
        /// <param name="isThrowEx">日志写入发生异常时，是否进行抛出。</param>
        public static void WriteExceptionToLog(Exception exception, string title = null,
                                              string customMsg = "导入导出异常", bool isThrowEx = false)
        {
            try
            {
                // Only null is replaced by the version string. An empty title is kept and then
                // left out by WriteError's IsNullOrEmpty check.
                if (title == null)
                {
                    title = string.Format(StringResource.Log_VersionInfo, SysHelper.VersionNumber, SysHelper.VersionType);
                }
                // WriteError catches its own failures and returns null, so the catch below only
                // sees exceptions raised while building the default title.
                WriteError(exception, title, customMsg);
            }
            catch
            {
                if (isThrowEx)
                {
                    // A bare throw rethrows the caught exception with its original stack.
                    throw;
                }
            }
        }

        #endregion

    }
}
