/*
 * Screen view model that holds download progress for binding; ValueChanged sets ProgressValue and
 * ProgressPercent together, and each raises its own change notification. DisplayName gets a fixed
 * title on initialization and can be replaced with DisplayNameSetter.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Infrastructure.SpecFunc;

namespace Quabevo.View.Infrastructure.ViewModels.SpecFunc
{
    public class DownLoadingProgressViewModel:ScreenViewModel,IDownLoadingProgressViewModel
    {
        private int _progressValue;

        public int ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                NotifyOfPropertyChange(()=>ProgressValue);
            }
        }

        private int _progressPercent;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Because this runs on initialization, a name given through DisplayNameSetter before
            // initialization is overwritten here.
            DisplayName = "下载安装云端报表";
        }

        public int ProgressPercent
        {
            get { return _progressPercent; }
            set
            {
                _progressPercent = value;
                NotifyOfPropertyChange(() => ProgressPercent);
            }
        }

        public void ValueChanged(int vlaue)
        {
            // Both properties get the same number without scaling, so ValueChanged(40) sets both
            // to 40.
            ProgressValue = vlaue;
            ProgressPercent = vlaue;
        }

        public void DisplayNameSetter(string name)
        {
            DisplayName = name;
        }
    }
}
