/*
 * Screen view model for a progress window titled for downloading and installing cloud reports.
 * ValueChanged pushes one integer into both ProgressValue and ProgressPercent, and each setter
 * raises a change notification so bound controls refresh.
 */
namespace Quabevo.Module.Report.ViewModels
{
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Module.Interface.Report.ViewModels;

    public partial class DownLoadingProgressViewModel : ScreenViewModel, IDownLoadingProgressViewModel
    {
        private int _progressValue;

        public int ProgressValue
        {
            get { return _progressValue; }           
            set { _progressValue = value; NotifyOfPropertyChange("ProgressValue"); }
        }

        private int _progressPercent;

        public int ProgressPercent
        {
            get { return _progressPercent; }
            set { _progressPercent = value; NotifyOfPropertyChange("ProgressPercent"); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "下载安装云端报表";
        }

        public void ValueChanged(int vlaue)
        {
            ProgressValue = vlaue;
            // The percent is the raw value with no scaling, so a call with 42 shows 42 in both
            // properties.
            ProgressPercent = vlaue;
        }
    }
}
