/*
 * Form view model that submits a custom report request. It starts with an empty CustomReport and
 * re-evaluates CanSave whenever any of its properties changes. Save converts the entry, adds the
 * logged-in member id and posts it on a worker thread. The reply is handled back on the UI thread,
 * where Saveting is cleared before success or the network error is shown.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity.Report;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Quabevo.View;

namespace Quabevo.View.Report.ViewModels
{
    public class SendCustomReportViewModel : Core.ViewModelComponent.ViewModels.DetailViewModel<CustomReport>,View.Interface.Report.ViewModels.ISendCustomReportViewModel
    {
        #region..属性
        private bool _Saveting;

        public override bool CanSave
        {
            get
            {
                // Requires contact name, at least one of telephone or mobile, company name and
                // content to be non-empty; for example a name, a mobile, a company and content
                // enable Save even with no telephone.
                if (!string.IsNullOrEmpty(CurrentInfo.Contactname))
                {
                    if (!string.IsNullOrEmpty(CurrentInfo.ContactTelephone) || !string.IsNullOrEmpty(CurrentInfo.ContactMobilephone))
                    {
                        if (!string.IsNullOrEmpty(CurrentInfo.CompanyName))
                        {
                            return !string.IsNullOrEmpty(CurrentInfo.Content);
                        }
                    }
                }
                return false;
            }
        }

        public bool Saveting
        {
            get
            {
                return _Saveting;
            }
            set
            {
                _Saveting = value;
                NotifyOfPropertyChange(() => Saveting);
            }
        }     
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CurrentInfo = new CustomReport();
            this.DisplayName = "提交报表建议";
            // Only this CurrentInfo instance is subscribed; if CurrentInfo is replaced later, the
            // new object does not refresh CanSave.
            CurrentInfo.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentInfo_PropertyChanged);
        }

        void CurrentInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raised for every property change, not only the ones CanSave reads.
            NotifyOfPropertyChange("CanSave");
        }

        /// <summary>
        /// Posts the request (as the older report module's Submit did): a reply of exactly 1 is success and closes the
        /// form; any other reply counts as a network error.
        /// </summary>
        [Home.Specific.LoginAuthorAttribute]
        public override void Save()
        {
            // Set before the background post and cleared on the UI thread when the reply arrives,
            // so the view can show that a request is pending.
            Saveting = true;
            var infoToReport = QuabevoCustomReport.Convert(_currentInfo);
            // The member id is read on the calling thread before the worker starts.
            infoToReport.MemberId = LoginStoring.MemberId;
            WpfTask.ThreadStart(() =>
            {
                var msg = SOAHelper.PostQuabevoCustomReportInfo(infoToReport);
                UIThread.Invoke(() =>
                {
                    Saveting = false;
                    int res;
                    // A null or non-numeric reply parses to 0 and so counts as a failure.
                    if (!int.TryParse(msg, out res)) res = 0;
                    if (res == 1)
                    {
                        MessageDialogView.ShowSuccess(SelfView, "提交成功！\r\n我们将尽快与您联系。", null);
                        TryClose();
                    }
                    else
                    {
                        LoginHelper.SetNetError();
                    }
                });
            });
        }

        public void LinkTelNo()
        {
            // Raises change notifications for the contact area code and telephone so their
            // bindings re-read them.
            NotifyOfPropertyChange(() => CurrentInfo.ContactAreacode);
            NotifyOfPropertyChange(() => CurrentInfo.ContactTelephone);
            NotifyOfPropertyChange(() => CurrentInfo.ContactTelephone);
        }

     }
}
