using Quabevo.Core.Common.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 错误报告：显示 LogHelper 收集的错误信息。
    /// </summary>
    internal class ErrorReportViewModel : ScreenViewModel, IErrorReportViewModel
    {
        /// <summary>
        /// The error collected last (LogHelper.CollectError).
        /// </summary>
        public string ErrorMessage
        {
            get { return LogHelper.CurrentLogMessage; }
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
