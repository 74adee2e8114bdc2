/*
 * Collects and submits an evaluation. LoadNew creates the info object, and Init fills in the city
 * and links every property change to CanSave. Save runs on a background task. If the user is not
 * logged in, it first blocks on a login dialog shown on the UI thread, then sends the converted
 * entity and either closes the view or reports a network error. _isSubmitting keeps a second Save
 * from starting while one is running.
 */
using System;
using System.ComponentModel;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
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
    public class EvaluationDetailViewModel : DetailViewModel<EvaluationInfo>, IEvaluationDetailViewModel
    {
        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("SubmitEvaluation");
            }
            // Assignments are ignored; the title always comes from the language key.
            set { }
        }

        /// <summary>
        /// True from the start of Save until its background task ends, including the early exit
        /// after a cancelled login.
        /// </summary>
        private bool _isSubmitting;

        /// <summary>
        /// Set true after a successful login and false when sending fails.
        /// </summary>
        private bool _hasCommit;
        public bool HasCommit
        {
            get { return _hasCommit; }
            set
            {
                _hasCommit = value;
                NotifyOfPropertyChange(() => HasCommit);
            }
        }

        public override bool CanSave
        {
            get
            {
                // Example: content, names, post and mode filled, OurTelNo "123" with an empty
                // OurTelCountryNo and an empty OurMobie gives false; filling either
                // OurTelCountryNo or OurMobie makes it true.
                return CurrentInfo != null && CurrentInfo.EvaluateContent.IsNotNullOrEmpty() && CurrentInfo.OurName.IsNotNullOrEmpty() && CurrentInfo.OurContactName.IsNotNullOrEmpty() &&
                       CurrentInfo.ContactPost.IsNotNullOrEmpty() && CurrentInfo.BusinessMode.IsNotNullOrEmpty() && ((CurrentInfo.OurTelNo.IsNotNullOrEmpty() && CurrentInfo.OurTelCountryNo.IsNotNullOrEmpty()) || CurrentInfo.OurMobie.IsNotNullOrEmpty());
            }
        }

        public override void Save()
        {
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

                                            // Stays true unless the login dialog does not return
                                            // true.
                                            var returnedValue = true;
                                            // Lets the worker thread wait for the dialog, which
                                            // must run on the UI thread.
                                            var autoReset = new System.Threading.AutoResetEvent(false);
                                           

                                            UIThread.BeginInvoke(() =>
                                            {
                                                if (!ViewManager.ShowDialog<ILoginViewModel>().ToBool())
                                                {
                                                    returnedValue = false;
                                                }
                                                else
                                                {
                                                    HasCommit = true;
                                                }
                                                autoReset.Set();
                                            });

                                            // Without this wait the worker would send before the
                                            // login result is known.
                                            autoReset.WaitOne();

                                            if (!returnedValue)
                                            {
                                                // Clearing the flag here lets the user press Save
                                                // again after cancelling the login.
                                                _isSubmitting = false;
                                                return;
                                            }
                                        }

                                        // 登录后

                                        var success = SendToOss();
                                        if (success)
                                        {
                                            // Invoke runs synchronously, so the success flag and
                                            // the close happen before _isSubmitting is cleared
                                            // below.
                                            UIThread.Invoke(() =>
                                                            {
                                                                _savedSuccess = true;
                                                                TryClose();
                                                            });
                                        }
                                        else
                                        {
                                            UIThread.Invoke(() =>
                                                            {
                                                                LoginHelper.SetNetError();
                                                                HasCommit = false;
                                                            });
                                        }
                                        _isSubmitting = false;
                                    });
        }
        
        bool SendToOss()
        {
            var entity = QuabevoEvaluationInfo.Convert(CurrentInfo);
            // The member id comes from the current login, which is why login is required first.
            entity.MemberId = LoginStoring.MemberId.ToString();

            var returnInfo = QuabevoClientEvaluateRequestInfo.New(entity).Request<object>();

            // Only a response whose string form is exactly "1" counts as success; null or any
            // other value goes to the network-error path.
            return returnInfo != null && returnInfo.ToString() == "1";
        }

        public void LoadNew<T>(Action<object> action) where T : EvaluationInfo
        {
            base.Init(null, action);
            // Activator.CreateInstance<T> needs a public parameterless constructor on T and throws
            // at run time without one.
            CurrentInfo = Activator.CreateInstance<T>();
            CurrentInfo.OurIsMr = true;
            Init<T>();
        }

        private void Init<T>() where T : EvaluationInfo
        {
            if (CurrentInfo.OurCityText.IsNullOrEmpty())
            {
                // The city is filled in the background from our own company info only when it is
                // empty, so a value the user has entered is not overwritten.
                WpfTask.FactoryStartNew(() =>
                {
                    var ourInfo = Quabevo.Core.Container.ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                    // If no company info is returned, the city stays empty.
                    if (ourInfo != null) CurrentInfo.OurCityText = ourInfo.OurCityText;
                });
            }


            // Every property change on the info re-raises CanSave, so the save button follows the
            // required fields.
            CurrentInfo.SubscribeNotify((sender, e) => { NotifyOfPropertyChange(() => CanSave); }, this);
        }

        /// <summary>
        /// Raises change notifications for the three phone fields so their bindings refresh
        /// together.
        /// </summary>
        public void LinkTelNo()
        {
            NotifyOfPropertyChange(()=>CurrentInfo.OurTelCountryNo);
            NotifyOfPropertyChange(()=>CurrentInfo.OurMobie);
            NotifyOfPropertyChange(()=>CurrentInfo.OurTelNo);
        }

        public void ChooseBusinessType(string type)
        {
            // Values other than "1", "2" or "3" are ignored and BusinessMode keeps its value.
            if (type == "1" || type == "2" || type=="3")
            {
                CurrentInfo.BusinessMode = type;
            }
        }

    }
}
