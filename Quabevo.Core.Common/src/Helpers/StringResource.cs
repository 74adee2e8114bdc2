namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Format strings of the collected error logs.
    /// </summary>
    internal static class StringResource
    {
        /// <summary>{0} title, {1} time.</summary>
        internal const string CollectLog_OpreatTime = "操作：{0}，时间：{1}.\r\n";

        internal const string CollectLog_ErrorMsg = "错误信息：{0}.\r\n";

        internal const string CollectLog_ErrorInfo = "异常原因：{0}.\r\n";

        internal const string CollectLog_InnerError = "内部异常：{0}.\r\n";

        internal const string CollectLog_StackTrace = "异常原因堆栈：详见错误日志.\r\n";

        internal const string CollectLog_StackTrace1000 = "异常原因堆栈：{0}.\r\n";

        /// <summary>{0} current, {1} UI, {2} installed culture.</summary>
        internal const string CollectLog_EnvironmentCulture = "运行系统文化环境：{0}；\r\n运行界面文化环境：{1}；\r\n安装时文化环境：{2}.";

        /// <summary>{0} version number, {1} version type.</summary>
        internal const string Log_VersionInfo = "版本：{0} {1}";
    }
}
