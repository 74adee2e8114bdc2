/*
 * Progress screen for a report download.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 报表下载进度。
    /// </summary>
    public interface IDownLoadingProgressViewModel : IScreenViewModel
    {
        /// <summary>
        /// Called with each new progress value as an int.
        /// </summary>
        void ValueChanged(int vlaue);
    }
}
