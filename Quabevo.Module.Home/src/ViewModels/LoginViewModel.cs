/*
 * Drives the login screen: it takes a user name and an MD5-hashed password, runs the login service
 * call on a background task, and applies the result on the UI thread in AfterLogin. A login can
 * start in three ways: the manual Login, AutoLogin with stored credentials when the saved setting
 * allows it, or a timer started by Register that polls the registration check and logs in once it
 * returns credentials. LoginStatus is shared by all three paths. While it is LoggingIn, new logins
 * and closing the window are refused until something sets it back to Defalut. When AfterLogin
 * treats the result as a success, it records the session, saves the auto-login flag, uploads
 * deleted inquiry ids, applies the quote download interval, seeds the local company record if none
 * exists, and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.NH.DataBase;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Login;
using Quabevo.Module.Home.Specific;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Infrastructure.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Special.Theme;
using Quabevo.Core.WPF.Common.Extensions;
using System.Windows.Controls;
using System.Threading;

namespace Quabevo.Module.Home.ViewModels
{
    public class LoginViewModel : ScreenViewModel, ILoginViewModel
    {
        /// <summary>
        /// Result of the most recent login call; it is written on a background task and read by
        /// AfterLogin on the UI thread.
        /// </summary>
        private QuabevoLoginInfoResult _loginEntity;

        /// <summary>
        /// Set only by the registration poll in CheckIsRegisted.
        /// </summary>
        private string _loginName;

        public string LoginName
        {
            get { return _loginName; }
        }

        private LoginStatusEnum _loginStatus;
        /// <summary>
        /// Holds the MD5 hash from PwdLoaded, a stored value from AutoLogin, or the password
        /// returned by the registration check; CanClose clears it.
        /// </summary>
        private string _passWord;
        private string _inputName;
        private bool _isChecked;

        public LoginStatusEnum LoginStatus
        {
            get { return _loginStatus; }
            set { _loginStatus = value; }
        }


        public string InputName
        {
            get { return _inputName; }
            set { _inputName = value; }
        }

        private bool _hasOurInfo;


        private IOurInfoRepository _ourInfoRepository;

        /// <summary>
        /// Queries the local OurInfo table on every read and resolves the repository if
        /// OnInitialize has not run yet; AfterLogin uses it to decide whether to seed company info.
        /// </summary>
        private bool HasOurInfo
        {
            get { return (_ourInfoRepository ?? (_ourInfoRepository = IocApp.Get<IOurInfoRepository>())).Query<OurInfo>(null, false).List().Any(); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoginStatus = LoginStatusEnum.Defalut;
            _ourInfoRepository = IocApp.Get<IOurInfoRepository>();
            // Restores the last entered name kept by LoginStoring.
            if (LoginStoring.InputName != null)
            {
                InputName = LoginStoring.InputName;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            if (LoginStoring.InputName != null)
            {
                InputName = LoginStoring.InputName;
            }
            // The auto-login box is re-checked on every activation, so SaveAutoLogon stores true
            // unless the user unchecks it before logging in.
            IsChecked = true;
        }

        public void SaveAutoLogon()
        {
            // Loads the whole settings file, changes one flag and writes it all back, so the other
            // settings are kept.
            var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
            appSetting.AutoLogin = IsChecked;
            appSetting.SaveData(UnitOfWork.AppSettingPath);
        }

        public void PwdLoaded(PasswordBox pwd)
        {
            pwd.PasswordChanged += (d, e) =>
            {
                string pw = pwd.Password;
                // Every change re-hashes the full password; an empty box gives an empty string,
                // which Login reports as missing input.
                _passWord = pw.IsNullOrEmpty() ? string.Empty : LoginStoring.CustomMd5(pw);
            };
        }
        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
            // Clearing the hash and status on each close request keeps a reopened screen from
            // reusing them.
            _passWord = "";
            LoginStatus = LoginStatusEnum.Defalut;
        }

        private Timer _timer;

        public void Register()
        {
            var entity = IocApp.Get<IOurInfoRepository>().Query<OurInfo>(null, false).List().FirstOrDefault();
            QuabevoOurInfo quabevoOurInfo = QuabevoOurInfo.Convert(entity);
            quabevoOurInfo.ClientId = SOAHelper.ClientId;
            var data = JsonConvertHelper.SerializeObject(quabevoOurInfo);
            // The company info, with the client id added, is serialized to JSON, turned into UTF-8
            // bytes, encoded by Create64Token and sent as the url query parameter.
            var token = SOACaller20.Create64Token(System.Text.Encoding.UTF8.GetBytes(data));
            var url = string.Format("http://www.vendor.example/reg/client?url={0}", token);

            HttpHelper.OpenUrl(url);

            // The poll fires at once and then every 5 seconds; calling Register again does not
            // create a second timer while one exists.
            if (_timer == null) _timer = new Timer(CheckIsRegisted, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(5));
        }

        private void CheckIsRegisted(object obj)
        {
            // Runs on a timer thread pool thread: it stops the timer once logged in, ignores error
            // or incomplete results, and skips the tick while a login is already running.
            QuabevoRegistResult result = SOAHelper.CheckIsRegistSuccessfully<QuabevoRegistResult>();
            if (LoginStoring.IsLoginSuccess)
            {
                // Interlocked.Exchange lets only one tick take the timer and dispose it, even if
                // ticks overlap.
                var timer = Interlocked.Exchange(ref _timer, null);
                if (timer != null) timer.Dispose();
                return;
            }
            if (result == null || result.Errors.IsNotNullOrEmpty() || result.BusinessError.IsNotNullOrEmpty())
                return;
            if (result.LoginName.IsNullOrEmpty() || result.Password.IsNullOrEmpty())
                return;
            // A login can take longer than the 5-second tick, so this keeps ticks from starting
            // logins on top of each other.
            if (LoginStatus == LoginStatusEnum.LoggingIn)
                return;
            _inputName = _loginName = result.LoginName;
            _passWord = result.Password;
            //使用账号,密码自动登录
            LoginStatus = LoginStatusEnum.LoggingIn;
            WpfTask.FactoryStartNew(() =>
            {
                QuabevoLoginInfo quabevo = QuabevoLoginInfo.New(SOAHelper.ClientId, SOAHelper.ComputerName, SOAHelper.ClientVersionNumber,
                    SOAHelper.OSProductName, "0", _inputName, _passWord, "0");
                _loginEntity = SOAHelper.Login<QuabevoLoginInfo, QuabevoLoginInfoResult>(_inputName, quabevo);
                UIThread.Invoke(AfterLogin);
            });
        }

        public void ClosingLoginView(System.ComponentModel.CancelEventArgs e)
        {
            // Keeps the window open while LoggingIn, so the pending result still reaches this view
            // model.
            if (LoginStatus == LoginStatusEnum.LoggingIn)
            {
                e.Cancel = true;
            }
            else
            {
                LoginStatus = LoginStatusEnum.Defalut;
                e.Cancel = false;
            }
        }


        public void AutoLogin()
        {
            // The whole check runs off the UI thread because it reads the settings file and calls
            // the login service.
            WpfTask.FactoryStartNew(() =>
            {
                var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                // Stops if auto-login is switched off; a missing settings file or no stored login
                // info also stops it.
                if (setting != null && setting.AutoLogin == false)
                {
                    return;
                }
                if (setting == null || !LoginStoring.HasLoginInfo)
                {
                    return;
                }
                LoginInfo loginInfo = LoginStoring.GetLoginInfo();
                if (loginInfo == null || loginInfo.InputName.IsNullOrEmpty() || loginInfo.Pwd.IsNullOrEmpty())
                {
                    return;
                }
                // Set from the background task, not the UI thread.
                InputName = loginInfo.InputName;
                _passWord = loginInfo.Pwd;
                QuabevoLoginInfo quabevo = QuabevoLoginInfo.New(SOAHelper.ClientId, SOAHelper.ComputerName, SOAHelper.ClientVersionNumber,
                    SOAHelper.OSProductName, "0", _inputName, _passWord, "1");
                _loginEntity = SOAHelper.Login<QuabevoLoginInfo, QuabevoLoginInfoResult>(_inputName, quabevo);

                // Only LoginStatus "1" goes on to AfterLogin; any other result does nothing, and
                // LoginStatus and the screen stay as they were.
                if (_loginEntity != null && _loginEntity.LoginStatus == "1")
                {
                    IsChecked = true;
                    UIThread.Invoke(AfterLogin);
                }
            });
        }

        public void Login()
        {
            // An empty name or empty password hash sets InputNull and skips the service call.
            if (InputName.IsNullOrEmpty() || _passWord.IsNullOrEmpty())
            {
                LoginStatus = LoginStatusEnum.InputNull;
                return;
            }
            // Ignores repeated clicks while a request is in flight.
            if (LoginStatus == LoginStatusEnum.LoggingIn)
                return;
            LoginStatus = LoginStatusEnum.LoggingIn;
            WpfTask.FactoryStartNew(() =>
            {
                QuabevoLoginInfo quabevo = QuabevoLoginInfo.New(SOAHelper.ClientId, SOAHelper.ComputerName, SOAHelper.ClientVersionNumber,
                    SOAHelper.OSProductName, "0", _inputName, _passWord, "0");
                _loginEntity = SOAHelper.Login<QuabevoLoginInfo, QuabevoLoginInfoResult>(_inputName, quabevo);
                UIThread.Invoke(AfterLogin);
            });
        }


        public void Logout()
        {
            // The server is told only when a session exists; local login state is cleared either
            // way.
            if (LoginStoring.IsLoginSuccess)
            {
                var quabevo = QuabevoLogoutInfo.New(LoginStoring.LoginName, SOAHelper.ClientId, SOAHelper.ComputerName,
                    SOAHelper.ClientVersionNumber,
                    SOAHelper.OSProductName);
                var resultEntity = SOAHelper.Logout<QuabevoLogoutInfo, QuabevoEntity>(LoginStoring.LoginName, quabevo);
            }
            LoginStoring.Logout();
        }

        private void AfterLogin()
        {
            // When UpdateComStatus returns true, nothing further happens: no session is recorded
            // and the screen stays open. Otherwise the result is treated as a successful login.
            if (LoginStoring.UpdateComStatus(this, _loginEntity))
            {

            }
            else
            {
                // Runs first: UpLoadDelInquireIds acts only when LoginStoring.IsLoginSuccess is
                // true and reads UserId and LoginName, so the session must be recorded before it.
                LoginStoring.LogonSuccessfully(InputName, _passWord, _loginEntity.ComStatus,
                    _loginEntity.UserId, _loginEntity.MemberId, _loginEntity.QuabevoOurInfo.ComName, _loginEntity.LoginName);
                //保存自动登录标识
                SaveAutoLogon();
                //删除之前的询价单
                UpLoadDelInquireIds();
                //查询时间间隔
                var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                // Zero counts as unset, so it is replaced by 30 and saved; the value is then
                // passed to the quote list manager.
                if (setting.RequestQuoteInterval == 0)
                {
                    setting.RequestQuoteInterval = 30;
                    setting.SaveData(UnitOfWork.AppSettingPath);
                }
                var quoteBillListManager = IocApp.Get<IQuoteBillListManagerViewModel>();
                quoteBillListManager.ResetDownloadInterval(setting.RequestQuoteInterval);

                // Seeds the local company record from the server profile only when none exists
                // locally.
                if (!HasOurInfo && _loginEntity.QuabevoOurInfo != null)
                {
                    var paramRepository = IocApp.GetRoot<ISysAdminParamRepository>();
                    var entity = OurInfo.New();
                    entity.OurName = _loginEntity.QuabevoOurInfo.ComName;
                    entity.OurContacterName = _loginEntity.QuabevoOurInfo.UserName;
                    // Gender "1" maps to true; any other value, null included, gives false.
                    entity.OurIsMr = _loginEntity.QuabevoOurInfo.Gender == "1";
                    entity.OurTelCountryNo = _loginEntity.QuabevoOurInfo.TelCountryNo;
                    entity.OurTelNo = _loginEntity.QuabevoOurInfo.ComTel;
                    entity.OurMobie = _loginEntity.QuabevoOurInfo.Mobile;
                    entity.OurFaxCountryNo = _loginEntity.QuabevoOurInfo.FaxCountryNo;
                    entity.OurFaxNo = _loginEntity.QuabevoOurInfo.ComFax;
                    entity.OurEmail = _loginEntity.QuabevoOurInfo.Email;
                    entity.OurAddress = _loginEntity.QuabevoOurInfo.ComAddress;
                    entity.OurProvinceCode = _loginEntity.QuabevoOurInfo.ComProvince;
                    entity.OurCityCode = _loginEntity.QuabevoOurInfo.ComCity;
                    // SingleOrDefault throws if two provinces share a key. If no province matches,
                    // the province and city text stay unset while both codes are still stored.
                    var province = paramRepository.ProvinceList.SingleOrDefault(x => x.ParameterKey == _loginEntity.QuabevoOurInfo.ComProvince);
                    if (province != null)
                    {
                        entity.OurProvinceText = province.ParameterValue;
                        var city = province.Children.SingleOrDefault(x => x.ParameterKey == _loginEntity.QuabevoOurInfo.ComCity);
                        if (city != null) entity.OurCityText = city.ParameterValue;
                    }
                    _ourInfoRepository.Save(entity);
                    _ourInfoRepository.Refresh(entity);
                }

                IocApp.Get<IHomeViewModel>().OurInfoRemind();
                // Closes only if the screen is still active, for example after an auto-login that
                // finished in the background.
                if (IsActive) TryClose(true);
            }
        }

        public void ReturnLogin()
        {
            LoginStatus = LoginStatusEnum.Defalut;
        }

        public void ErrorReturn()
        {
            LoginStatus = LoginStatusEnum.Defalut;
            // Closes only when both the view and this view model are active.
            if (SelfView.IsActive && IsActive) TryClose();
        }

        public void SetLoginStatus(string status)
        {
            // The string must be an exact, case-sensitive enum member name or a numeric value,
            // otherwise Enum.Parse throws.
            LoginStatus = (LoginStatusEnum)Enum.Parse(typeof(LoginStatusEnum), status);
        }

        public void FindPassword()
        {
            HttpHelper.OpenUrl("http://www.vendor.example/reset_passwords/new");
        }

        public override string DisplayName
        {
            // The getter always returns this fixed title; values given to the setter go to the
            // base but are never read back here.
            get { return "用户登录"; }
            set { base.DisplayName = value; }
        }

        public void UpLoadDelInquireIds()
        {
            if (LoginStoring.IsLoginSuccess)
            {
                long userId = LoginStoring.UserId;
                var repository = IocApp.Get<IInquireBillRepository>();
                // Picks the current user's bills that are deleted locally, have a server bill id
                // (non-zero) and are not yet marked as deleted on the server.
                var list = repository.QueryAll<InquireBillInfo>(x => x.IsDeleted && x.QuabevoUserId == userId && !x.IsQuabevoDeleted && x.QuabevoBillId != 0).List();
                if (list.Count == 0)
                {
                    return;
                }
                var idList = list.Select(x => x.QuabevoBillId).ToList();

                var resultEntity = SOAHelper.DeleteInquire<QuabevoEntity>(LoginStoring.LoginName, idList);
                // If UpdateComStatus returns true, the bills stay unmarked, so a later call sends
                // them again.
                if (LoginStoring.UpdateComStatus(this, resultEntity))
                {
                    return;
                }
                // Each bill is marked and saved on its own, so it is not sent again.
                foreach (var item in list)
                {
                    item.IsQuabevoDeleted = true;
                    repository.Save(item);
                }
            }
        }
    }

}
