/*
 * Shows a modal lock window that can only be dismissed by re-entering the password of the saved
 * account. ShowLock picks an owner window, keeps the owner and the view in static fields, and
 * blocks in ShowDialog while a blur effect is applied behind it. The password box keeps only a
 * hashed copy of what is typed. Deblocking sends an unlock request on a background task, stores
 * the numeric reply in _unlockFlag, then runs AfterLogin on the UI thread, which turns that flag
 * into a LoginStatus, warns the user, or closes the window. The static isShow flag, cleared in
 * ViewClosed, keeps a second dialog from opening while one is shown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;

namespace Quabevo.View.Login.Specific
{
    /// <summary>
    /// 密码验证窗口
    /// </summary>
    public partial class CheckPassWordView : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// These static fields are shared by all instances; _ownerWindow is also the parent for
        /// warning dialogs and for the forced auto login.
        /// </summary>
        private static bool isShow;
        private static CheckPassWordView _checkPassWordView;
        /// <summary>
        /// Invoked once when the window closes and then cleared; this class never assigns it.
        /// </summary>
        private static Action _confirm;
        private static Window _ownerWindow;

        private string _inputName;
        private bool _isSuccess;
        private QuabevoLoginInfoResult _loginEntity;
        private LoginStatusEnum _loginStatus;
        private string _passWord;
        /// <summary>
        /// Reply code: -1 means no reply or no network, 0 means success, 1 to 6 mean a wrong
        /// password, and above 6 means the account is locked. It is written on the worker thread
        /// and read in AfterLogin.
        /// </summary>
        private int _unlockFlag;

        public CheckPassWordView()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            LoginStatus = LoginStatusEnum.Defalut;
            // Prefills the account name from the last login, if there is one.
            if (LoginStoring.InputName != null)
            {
                InputName = LoginStoring.InputName;
            }
        }

        public string InputName
        {
            get { return _inputName; }
            set
            {
                _inputName = value;
                OnPropertyChanged("InputName");
            }
        }

        /// <summary>
        /// 登录状态
        /// </summary>
        public LoginStatusEnum LoginStatus
        {
            get { return _loginStatus; }
            set
            {
                _loginStatus = value;
                OnPropertyChanged("LoginStatus");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void PwdLoaded(object sender, EventArgs e)
        {
            var pwd = QuabevoPassword;
            pwd.PasswordChanged += (param0, param1) =>
            {
                string pw = pwd.Password;
                // Only the CustomMd5 digest is kept, never the raw text. Clearing the box stores
                // an empty string, so a later unlock attempt reports InputNull.
                _passWord = pw.IsNullOrEmpty() ? string.Empty : LoginStoring.CustomMd5(pw);
            };
        }

        public static void ShowLock(Window ownerWindow)
        {
            var checkPassWordView = new CheckPassWordView();
            // Falls back from the given window to the active application window, then to the main
            // window. If all are null, the dialog has no owner and no activation or close handlers
            // are attached.
            ownerWindow = ownerWindow
                          ??
                          Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ??
                          Application.Current.MainWindow;
            _ownerWindow = ownerWindow;
            _checkPassWordView = checkPassWordView;
            if (ownerWindow != null)
            {
                _checkPassWordView.Owner = ownerWindow;
                // Whenever the owner is activated, the lock window activates itself again, so it
                // stays in front until ViewClosed removes this handler.
                ownerWindow.Activated += checkPassWordView.OwnerDeactive;
                _checkPassWordView.Closed += checkPassWordView.ViewClosed;
            }

            if (isShow)
            {
                return;
            }
            isShow = true;

            ViewManager.ApplyBlurEffect();
            // ShowDialog blocks until the window closes, so the window effect is reset only after
            // unlocking or closing.
            _checkPassWordView.ShowDialog();
            ViewManager.ResetWindowEffect();
        }

        public void ViewClosed(object sender, EventArgs e)
        {
            if (_confirm != null)
            {
                _confirm();
            }
            _confirm = null;
            isShow = false;
            // Removes the handlers attached in ShowLock, so a closed view is no longer
            // reactivated.
            Owner.Activated -= OwnerDeactive;
            Closed -= ViewClosed;
        }

        public void OwnerDeactive(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// 密码解锁
        /// </summary>
        public void Deblocking(object sender, EventArgs e)
        {
            // The account name comes from the saved login info, not from the bound text, so
            // unlocking always targets the saved account.
            LoginInfo loginInfo = ClassFactory.GetInstance<ILoginInfoService>().GetLoginInfo();
            if (loginInfo == null || loginInfo.InputName.IsNullOrEmpty())
            {
                LoginStatus = LoginStatusEnum.Defalut;
                return;
            }
            InputName = loginInfo.InputName;

            //检查登录账户及密码是否为空
            if (InputName.IsNullOrEmpty() || _passWord.IsNullOrEmpty())
            {
                LoginStatus = LoginStatusEnum.InputNull;
                return;
            }
            // Ignores further clicks while a request is pending; ClosingLockView also uses
            // LoggingIn to block closing.
            if (LoginStatus == LoginStatusEnum.LoggingIn)
            {
                return;
            }

            //登录
            LoginStatus = LoginStatusEnum.LoggingIn;

            WpfTask.FactoryStartNew(() =>
            {
                //数据验证
                object result = ((QuabevoAcltRequestInfoBase) QuabevoUnlockRequestInfo.New(_inputName, _passWord)).Request<object>();
                // A reply is still treated as a failure if the network is reported unavailable.
                if (result == null || !NetworkInterface.GetIsNetworkAvailable())
                {
                    _unlockFlag = -1;
                }
                else
                {
                    _unlockFlag = result.SafelyConvertTo<int>();
                }
                // AfterLogin sets bound properties and opens dialogs, so it must run on the UI
                // thread.
                UIThread.Invoke(AfterLogin);
            }, null);
        }

        /// <summary>
        /// 验证解锁判断
        /// </summary>
        public void AfterLogin()
        {

            //检查密码是否为空
            if (!_passWord.IsNotNullOrEmpty())
            {
                // The password is checked again because the box may have been cleared while the
                // request was running.
                LoginStatus = LoginStatusEnum.InputNull;
                return;
            }

            if (_unlockFlag == -1)
            {
                MessageDialogView.ShowWarning(_ownerWindow, "解锁失败\r\n抱歉，网络或服务器异常，请稍候再试。",
                                              MessageDialogButton.OK);
                LoginStatus = LoginStatusEnum.NetworkError;
                return;
            }
            if (_unlockFlag == 0)
            {
                _isSuccess = true;
                LoginStatus = LoginStatusEnum.Defalut;
                // AutoLogin runs before the window closes; the window closes only if it is still
                // active.
                AutoLogin();
                if (IsActive)
                {
                    Close();
                }
                return;
            }
            // For example, a reply of 4 gives PasswordError, while 7 falls through to the
            // account-locked warning below.
            if (_unlockFlag > 0 && _unlockFlag <= 6)
            {
                LoginStatus = LoginStatusEnum.PasswordError;
                return;
            }
            if (_unlockFlag > 6)
            {
                MessageDialogView.ShowWarning(_ownerWindow,
                                      "抱歉，您在该账号下输入密码累计错误次数已超6次，为确保账号安全，系统已锁定账号，请您稍后再试。",
                                      MessageDialogButton.OK);
                // After the locked warning the window stays open with no error state shown.
                LoginStatus = LoginStatusEnum.Defalut;
            }
        }

        public void AutoLogin()
        {
            // Forces a login through LoginHelper only when the session is not already logged in.
            if (!LoginStoring.IsLoginSuccess)
            {
                LoginHelper.ForceAutoLogin(_ownerWindow);
            }
        }

        /// <summary>
        /// 忘记密码
        /// </summary>
        public void FindPassword()
        {
            HttpHelper.OpenUrl("http://www.shop.example/reset_passwords/new");
        }

        public void ClosingLockView(CancelEventArgs e)
        {
            if (LoginStatus == LoginStatusEnum.LoggingIn)
            {
                // Closing is refused while a request is running, so AfterLogin never acts on a
                // closed window.
                e.Cancel = true;
                return;
            }
            LoginStatus = LoginStatusEnum.Defalut;
            e.Cancel = false;
        }

        public void SetLoginStatus(string status)
        {
            // Enum.Parse is case-sensitive here and throws for a name that is not in
            // LoginStatusEnum.
            LoginStatus = (LoginStatusEnum) Enum.Parse(typeof (LoginStatusEnum), status);
        }

        /// <summary>
        /// 返回登录界面
        /// </summary>
        public void Login()
        {
            // The logout flag is set before this window closes and the login dialog is shown.
            LoginStoring.IsLogout = true;
            Close();
            ViewManager.ShowDialog<Interface.Home.ILoginViewModel>();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            QuabevoPassword.Focus();
        }
    }
}
