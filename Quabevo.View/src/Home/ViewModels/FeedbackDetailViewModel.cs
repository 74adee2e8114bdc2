using System;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Home;

namespace Quabevo.View.Home.ViewModels
{
    /// <summary>
    /// 意见反馈: title, content, the business modules it concerns and the contact; sent to the
    /// feedback service after login, like the evaluation form.
    /// </summary>
    public class FeedbackDetailViewModel : DetailViewModel<FeedbackInfo>, IFeedbackDetailViewModel
    {
        public override string DisplayName
        {
            get
            {
                return "意见反馈";
            }
            set { }
        }

        private bool _isSubmitting;

        public override bool CanSave
        {
            get
            {
                // Title, content and contact are required. A contact number is satisfied by either
                // a landline with its area code or a mobile number.
                return CurrentInfo != null && CurrentInfo.Title.IsNotNullOrEmpty() && CurrentInfo.Content.IsNotNullOrEmpty() && CurrentInfo.ContactName.IsNotNullOrEmpty() &&
                       ((CurrentInfo.ContactTelNo.IsNotNullOrEmpty() && CurrentInfo.ContactAreacode.IsNotNullOrEmpty()) || CurrentInfo.ContactMobile.IsNotNullOrEmpty());
            }
        }

        public override void Save()
        {
            // Guards against double submission while the background send is still running.
            if (_isSubmitting)
                return;
            if (!CanSave)
                return;
            _isSubmitting = true;
            WpfTask.FactoryStartNew(() =>
            {
                // 需要登录
                if (!LoginStoring.IsLoginSuccess)
                {
                    var returnedValue = true;
                    // The background thread waits until the login dialog, shown on the UI
                    // thread, has returned a result.
                    var autoReset = new System.Threading.AutoResetEvent(false);
                    UIThread.BeginInvoke(() =>
                    {
                        if (!ViewManager.ShowDialog<ILoginViewModel>().ToBool())
                        {
                            returnedValue = false;
                        }
                        autoReset.Set();
                    });
                    autoReset.WaitOne();

                    if (!returnedValue)
                    {
                        _isSubmitting = false;
                        return;
                    }
                }

                var success = SendToOss();
                UIThread.Invoke(() =>
                {
                    if (success)
                    {
                        TryClose();
                    }
                    else
                    {
                        // A failed send reports a network error and leaves the form open.
                        LoginHelper.SetNetError();
                    }
                });
                _isSubmitting = false;
            });
        }

        bool SendToOss()
        {
            var entity = QuabevoFeedbackInfo.Convert(CurrentInfo);
            entity.ModuleNames = CurrentInfo.ModuleNames;
            entity.MemberId = LoginStoring.MemberId;

            var returnInfo = QuabevoClientFeedbackRequestInfo.New(entity).Request<object>();

            // The send counts as successful only when the service replies with the value "1".
            return returnInfo != null && returnInfo.ToString() == "1";
        }

        public void LoadNew(Action<object> action)
        {
            base.Init(null, action);
            CurrentInfo = new FeedbackInfo();
            // The contact defaults to our own company info.
            var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
            if (ourInfo != null)
            {
                CurrentInfo.ComName = ourInfo.OurName;
                CurrentInfo.ContactName = ourInfo.OurContacterName;
                CurrentInfo.ContactGender = ourInfo.OurIsMr;
                CurrentInfo.ContactAreacode = ourInfo.OurTelCountryNo;
                CurrentInfo.ContactTelNo = ourInfo.OurTelNo;
                CurrentInfo.ContactMobile = ourInfo.OurMobie;
            }
            // CanSave is recomputed on any change to CurrentInfo, so the save command follows the
            // field input.
            CurrentInfo.SubscribeNotify((sender, e) => { NotifyOfPropertyChange(() => CanSave); }, this);
        }
    }
}
