/*
 * Collects and submits a usage evaluation. LoadNew creates the record and prefills contact fields
 * from the first stored OurInfo row, and ChooseBusinessType sets the business mode. CanSave gates
 * submission on the required fields. Save then works on a background task: if the user is not
 * logged in, it first shows a login dialog on the UI thread and waits for it. It then posts the
 * record through SendToOss. On success it closes the view on the UI thread; on failure it records
 * a network error. _hasCommit is the state shared across these threads.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Home;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.Home.Repositories;
using System;
using System.Linq;
using Quabevo.Module.Home.Specific;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Core.Container;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Home.ViewModels
{
    public class EvaluationDetailViewModel : DetailViewModel<EvaluationInfo>, IEvaluationDetailViewModel
    {
        #region Properties...

        /// <summary>
        /// Set to true only when the login dialog inside Save is accepted, and reset to false when
        /// the post fails; HasCommit exposes it read-only.
        /// </summary>
        private bool _hasCommit;

        public override string DisplayName
        {
            get
            {
                return "提交使用评价";
            }
            set
            { }
        }

        public bool HasCommit
        {
            get
            {
                return _hasCommit;
            }
        }
        public override bool CanSave
        {
            get
            {
                // && binds tighter than ||, so the phone rule is (TelNo and TelCountryNo) or
                // Mobie. For example, with every other field filled, a TelNo with no country code
                // and an empty mobile gives false; adding a mobile makes it true.
                return _currentInfo != null && (
                        (_currentInfo.EvaluateContent.IsNotNullOrEmpty() && _currentInfo.OurName.IsNotNullOrEmpty()
                            && _currentInfo.OurContactName.IsNotNullOrEmpty() && _currentInfo.ContactPost.IsNotNullOrEmpty()
                            && (_currentInfo.BusinessMode.IsNotNullOrEmpty() && (_currentInfo.OurTelNo.IsNotNullOrEmpty() &&
                                _currentInfo.OurTelCountryNo.IsNotNullOrEmpty() || _currentInfo.OurMobie.IsNotNullOrEmpty()))));
            }
        }

        #endregion

        #region ctor...

        public EvaluationDetailViewModel(IEvaluationRepository repository)
        {
            _repository = repository;
        }

        #endregion

        #region Method...

        public override void Save()
        {
            if (!CanSave) return;
            //开启一个后台线程来完成操作
            WpfTask.FactoryStartNew
            (
                () => 
                {
                    //检查登陆状态
                    if (!LoginStoring.IsLoginSuccess)
                    {
                        // Stays true unless the login dialog is cancelled, so an already logged-in
                        // user skips straight to posting.
                        var returnedValue = true;
                        // Makes the worker block until the UI-thread dialog has closed, so it
                        // never posts before the login result is known.
                        var autoReset = new System.Threading.AutoResetEvent(false);
                        UIThread.BeginInvoke(() =>
                        {
                            if (!ViewManager.ShowDialog<ILoginViewModel>().ToBool())
                            {
                                returnedValue = false;
                            }
                            else
                            {
                                this._hasCommit = true;
                            }
                            autoReset.Set();
                        });
                        autoReset.WaitOne();
                        // A cancelled login ends Save without sending anything.
                        if (!returnedValue) return;
                    }

                        //向服务器发送数据
                        var succeeded = SendToOss();
                        if (succeeded)
                        {
                            System.Action action = () =>
                            {
                                _savedSuccess = true;
                                this.TryClose();
                            };
                            // Invoke is synchronous, so the view closes on the UI thread before
                            // the task ends.
                            UIThread.Invoke(action);
                        }
                        else
                        {
                            //请求失败
                            System.Action action = () =>
                            {
                                // Flags the network error in the login store and clears
                                // _hasCommit, so HasCommit reads false after a failed post.
                                LoginStoring.SetNetWorkError();
                                _hasCommit = false;
                            };
                            UIThread.Invoke(action);
                        }
                }
            ); 
        }

        /// <summary>
        /// Converts CurrentInfo and stamps it with the logged-in MemberId. Success means only that
        /// the response's string form equals "1"; a null or any other reply counts as failure.
        /// </summary>
        private bool SendToOss()
        {
            //将用户提交的使用反馈发送给OSS
            QuabevoEvaluationInfo ossInfo = QuabevoEvaluationInfo.Convert(this.CurrentInfo);
            ossInfo.MemberId = LoginStoring.MemberId.ToString();
            var ossObj = SOAHelper.PostQuabevoEvaluationInfo(ossInfo);

            return ossObj != null && ossObj.ToString() == "1";
        }

        /// <summary>
        /// Init(null, action) runs before the new record is created. OurIsMr is defaulted to true
        /// here, but Init&lt;T&gt; may then overwrite it from the stored OurInfo row.
        /// </summary>
        public void LoadNew<T>(Action<object> action)where T:EvaluationInfo
        {
            Init(null, action);
            CurrentInfo = Activator.CreateInstance<T>();
            CurrentInfo.OurIsMr = true;

            Init<T>();
         
        }

        private void Init<T>() where T : EvaluationInfo
        {
            // Lists every OurInfo row and uses only the first. If there are none, the contact
            // fields stay empty and CanSave stays false until the user fills them in.
            var list = ((NHibernate.IQueryOver<Quabevo.Domain.Infrastructure.OurInfo>)IocApp.Get<IOurInfoRepository>()
                .Query<OurInfo>(null)).List();

            OurInfo ourInfo = list.FirstOrDefault();
            if (null != ourInfo)
            {
                _currentInfo.OurName = ourInfo.OurName;
                _currentInfo.OurContactName = ourInfo.OurContacterName;
                _currentInfo.OurIsMr = ourInfo.OurIsMr;
                _currentInfo.OurTelCountryNo = ourInfo.OurTelCountryNo;
                _currentInfo.OurTelNo = ourInfo.OurTelNo;
                _currentInfo.OurMobie = ourInfo.OurMobie;
                _currentInfo.OurCityText = ourInfo.OurCityText;
            }

            CurrentInfo.SubscribeNotify((sender, e) =>
            {
            });
        }

        public void ChooseBusinessType(string type)
        {
            // Only "1", "2" or "3" are accepted; any other value, such as "4" or null, leaves
            // BusinessMode unchanged.
            if (type == "1" || type == "2" || type == "3")
                CurrentInfo.BusinessMode = type;

        }

        #endregion
    }
}
