using System;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 错误报告：显示 LogHelper 收集的错误信息。
    /// </summary>
    internal class ErrorReportViewModel : ScreenViewModel, IErrorReportViewModel
    {
        private const int Timeout = 5000;

        /// <summary>
        /// The error collected last (LogHelper.CollectError).
        /// </summary>
        public string ErrorMessage
        {
            get { return LogHelper.CurrentLogMessage; }
        }

        /// <summary>
        /// 发送错误报告: posts the report (QuabevoErrorReportInfo as JSON) to the client service, the
        /// way the error log is posted (QuabevoErrorLogInfo), and closes. Reporting never breaks
        /// the program: a failed post is dropped.
        /// </summary>
        public void SendReport()
        {
            var report = QuabevoErrorReportInfo.New(Data.Service.LoginStoring.UserId, Data.Service.LoginStoring.MemberId,
                Data.Service.LoginStoring.LoginName, Computer.ClientId, SysHelper.VersionNumber, SysHelper.ComputerName,
                Environment.OSVersion.ToString(), ErrorMessage);
            try
            {
                HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaClientV2 + "/client_error_report", JsonConvertHelper.SerializeObject(report), Timeout);
            }
            catch (Exception)
            {
            }
            TryClose();
        }

        /// <summary>
        /// The shell collects an error only while none is pending, so the reported one is cleared
        /// when the report closes.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
                LogHelper.Clear();
        }
    }
}
