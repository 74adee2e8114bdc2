using System;
using System.Windows.Input;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.LoginInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Home;
using Quabevo.View.Login.Views;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.Login.ViewModels
{
    /// <summary>
    /// 用户登录: sign in by scanning the QR code with the app, or with login name and password
    /// (Enter in the password box). Both end in LoginHelper.AfterLogin, which stores the account
    /// and closes this window.
    /// </summary>
    public class LoginViewModel : ScreenViewModel, ILoginViewModel
    {
        public override string DisplayName
        {
            get { return "用户登录"; }
            set { base.DisplayName = value; }
        }

        private string _passWord;

        private string _inputName;

        /// <summary>
        /// 登录名 (bound by name to the txtQuabevoId box).
        /// </summary>
        public string txtQuabevoId
        {
            get { return _inputName; }
            set
            {
                _inputName = value;
                NotifyOfPropertyChange(() => txtQuabevoId);
            }
        }

        private LoginStatusEnum _loginStatus;

        public LoginStatusEnum LoginStatus
        {
            get { return _loginStatus; }
            set
            {
                _loginStatus = value;
                NotifyOfPropertyChange(() => LoginStatus);
                NotifyOfPropertyChange(() => Login_failure);
                NotifyOfPropertyChange(() => DeleteTB);
                NotifyOfPropertyChange(() => PauseTB);
            }
        }

        /// <summary>
        /// 网络异常 line is shown.
        /// </summary>
        public bool Login_failure
        {
            get { return LoginStatus == LoginStatusEnum.NetworkError; }
        }

        /// <summary>
        /// 账户已被删除 line is shown.
        /// </summary>
        public bool DeleteTB
        {
            get { return LoginStatus == LoginStatusEnum.DeleteError; }
        }

        /// <summary>
        /// 账户已被禁用 line is shown.
        /// </summary>
        public bool PauseTB
        {
            get { return LoginStatus == LoginStatusEnum.DisableError; }
        }

        /// <summary>
        /// 是否打开程序时候的登录: closing the window without signing in then exits the program.
        /// </summary>
        public bool ExitAppWhenClose { get; set; }

        #region 二维码登录

        private QrCodeHelper _qrCode;

        /// <summary>
        /// The code the app scans; it follows the current QR session.
        /// </summary>
        public string QRCodeText
        {
            get { return _qrCode == null ? null : _qrCode.Text; }
        }

        public string ColorSelectedInfoBorderBrush
        {
            get { return "#FF4292DA"; }
        }

        public string ColorSelectedInfoBorderBackground
        {
            get { return "#FFFFFFFF"; }
        }

        /// <summary>
        /// The old session is aborted before being replaced, so its background wait cannot sign in
        /// after this window has moved on.
        /// </summary>
        private void ExexuteQrCode()
        {
            if (_qrCode != null)
            {
                _qrCode.Abort();
            }
            _qrCode = new QrCodeHelper();
            _qrCode.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Text") NotifyOfPropertyChange(() => QRCodeText);
            };
            NotifyOfPropertyChange(() => QRCodeText);
            _qrCode.Exexute(AfterScannedSuccessful);
        }

        /// <summary>
        /// Called from the QR session's background task.
        /// </summary>
        private void AfterScannedSuccessful(QuabevoProxyLoginInfoResult loginResult)
        {
            UIThread.Invoke(() =>
            {
                var inputName = loginResult == null ? null : loginResult.LoginName;
                LoginHelper.AfterLogin(inputName, string.Empty, false, false, loginResult, SelfView);
            });
        }

        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();
            if (LoginStoring.InputName != null)
            {
                txtQuabevoId = LoginStoring.InputName;
            }
            ExexuteQrCode();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var loginView = view as LoginView;
            if (loginView == null) return;
            loginView.QuabevoPassword.PasswordChanged += (sender, e) =>
            {
                string pw = loginView.QuabevoPassword.Password;
                _passWord = pw.IsNullOrEmpty() ? string.Empty : LoginStoring.CustomMd5(pw);
            };
            loginView.QuabevoPassword.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter) Login();
            };
        }

        protected override void OnDeactivate(bool close)
        {
            if (_qrCode != null)
            {
                _qrCode.Abort();
            }
            _passWord = string.Empty;
            base.OnDeactivate(close);
            // The login shown at program start ends the program when it is closed unsigned.
            if (close && ExitAppWhenClose && !LoginStoring.IsLoginSuccess)
            {
                ClassFactory.GetInstance<IShellViewModel>().ForceClose();
            }
        }

        /// <summary>
        /// 登录 with login name and password.
        /// </summary>
        public void Login()
        {
            if (_inputName.IsNullOrEmpty() || _passWord.IsNullOrEmpty())
            {
                LoginStatus = LoginStatusEnum.InputNull;
                return;
            }
            if (LoginStatus == LoginStatusEnum.LoggingIn)
                return;
            LoginStatus = LoginStatusEnum.LoggingIn;
            var inputName = _inputName;
            var passWord = _passWord;
            WpfTask.FactoryStartNew(() =>
            {
                var token = SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, inputName);
                var result = QuabevoProxyLoginRequestInfo.New(SOAHelper.ClientId, token, inputName, passWord, false, "0").Request<QuabevoProxyLoginResponeInfo>();
                // A null response goes on as a null login result, which AfterLogin reports as a
                // network error.
                var loginEntity = result == null ? null : result.LoginResult;
                UIThread.Invoke(() =>
                {
                    LoginStatus = LoginStatusEnum.Defalut;
                    LoginHelper.AfterLogin(inputName, passWord, false, false, loginEntity, SelfView);
                });
            });
        }

        /// <summary>
        /// 注册: the registration dialog.
        /// </summary>
        public void Register()
        {
            ViewManager.ShowDialog<IRegisterViewModel>();
        }

        public void SetLoginStatus(string status)
        {
            LoginStatus = (LoginStatusEnum)Enum.Parse(typeof(LoginStatusEnum), status);
        }

        /// <summary>
        /// 退出登录: tells the service, then clears the stored session.
        /// </summary>
        public void Logout()
        {
            if (LoginStoring.IsLoginSuccess)
            {
                QuabevoLoginRequestInfo.Logout(LoginStoring.UserIdEnc, Computer.MacAddress, QuabevoLogoutInfo.New(LoginStoring.LoginName));
                LoginStoring.IsLogout = true;
            }
            LoginStoring.Logout();
            ClassFactory.GetInstance<IShellViewModel>().UpdateLoginStatus(LoginStatusString.Unlogin);
        }
    }
}
