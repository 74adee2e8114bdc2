/*
 * Keeps the client's login session as static state for the whole process and passes changes in
 * company status to the shell and the login dialog. LogonSuccessfully records the user and company
 * data, calls Refresh to route the stored status, and then saves a LoginInfo record through the
 * repository. UpdateComStatus checks a server reply in a fixed order: missing entity, business
 * flag, company status through Refresh(entity), password error text, and finally the entity's
 * error fields. Each of these steps returns true when it has handled the reply as an error.
 * SetStatusError and SetNetWorkError log out and then reopen the login view as a dialog carrying a
 * status text.
 */
using System;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Login;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Repository.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Common.SOACaller;
using System.Text;
using Quabevo.Core.Common.Helpers;
using System.Security.Cryptography;

namespace Quabevo.Module.Home.Specific
{
    public static class LoginStoring
    {
        /// <summary>
        /// Resolved once from the container when the class is first used, and shared by
        /// SaveLoginInfo, HasLoginInfo and GetLoginInfo.
        /// </summary>
        private static IOurInfoRepository _resposity = IocApp.Get<IOurInfoRepository>();

        /// <summary>
        /// 是否登录
        /// </summary>
        private static bool _isLoginSuccess;
        /// <summary>
        /// 用户登录名
        /// </summary>
        private static string _loginName;
        /// <summary>
        /// 企业名称
        /// </summary>
        private static string _comName;
        /// <summary>
        /// 用户Id
        /// </summary>
        private static long _userId;
        /// <summary>
        /// 企业Id
        /// </summary>
        private static long _memberId;
        /// <summary>
        /// 企业状态
        /// </summary>
        private static ComStatus _comStatus;
        /// <summary>
        /// 登录密码
        /// </summary>
        private static string _loginPassword;
        /// <summary>
        /// shell
        /// </summary>
        private static IShellViewModel _shellViewModel;
        /// <summary>
        /// 用户名
        /// </summary>

        private static string _inputName;

        /// <summary>
        /// Set to true only by Refresh(entity), when a New company reports ComInfoFullStatus "0".
        /// It is cleared at the start of UpdateComStatus. Refresh() reads it to choose between the
        /// LoginNoInfo and LoginInfoChecking messages.
        /// </summary>
        private static bool _comInfoFullStatus;

        /// <summary>
        /// SetNetWorkError and SetStatusError reassign this field, so every later call in this
        /// class uses the login view model resolved there.
        /// </summary>
        private static ILoginViewModel vm = IocApp.Get<ILoginViewModel>();

        public static bool IsLoginSuccess
        {
            get { return _isLoginSuccess; }
        }

        public static string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public static string InputName
        {
            get { return _inputName; }
            set { _inputName = value; }
        }

        public static ComStatus ComStatus
        {
            get { return _comStatus; }
            set { _comStatus = value; }
        }


        public static long UserId
        {
            get { return _userId; }
        }

        public static long MemberId
        {
            get { return _memberId; }
        }

        /// <summary>
        /// The flag and the names are set before comStatus is parsed. A text that is not a
        /// ComStatus value throws after they are set, and a null comStatus keeps the previous
        /// status. Refresh runs before SaveLoginInfo, so the shell is updated before the record is
        /// written.
        /// </summary>
        public static void LogonSuccessfully(string inputName, string loginPassword, string comStatus, long userId, long memberId, string comName, string loginName)
        {
            _isLoginSuccess = true;
            _inputName      = inputName;
            _loginName      = loginName;
            _loginPassword  = loginPassword;
            _comName        = comName;
            if (comStatus != null)
            {
                if(!Enum.TryParse<ComStatus>(comStatus, out _comStatus))
                    throw new Exception("ComStatus is wrong");
            }
            _userId = userId;
            _memberId = memberId;
            Refresh();
            //save
            SaveLoginInfo();
        }

        /// <summary>
        /// Only the flag and both ids are cleared. The names, password and company status stay, and
        /// the shell receives the company name with "Unlogin".
        /// </summary>
        public static void Logout()
        {
            _isLoginSuccess = false;
            _userId = _memberId = 0;
            if (_shellViewModel == null)
            {
                _shellViewModel = IocApp.Get<IShellViewModel>();
            }
            _shellViewModel.SendLoginMessage(_comName, "Unlogin");
        }

        /// <summary>
        /// Updates the stored record when one exists and otherwise creates a new one, so only one
        /// LoginInfo is kept. GetLoginInfo uses SingleOrDefault, which throws if more than one
        /// record is stored.
        /// </summary>
        public static void SaveLoginInfo()
        {
            LoginInfo loginInfo;
            if (HasLoginInfo)
            {
                loginInfo = GetLoginInfo();
                loginInfo.LoginName = _loginName;
                loginInfo.Pwd = _loginPassword;
                loginInfo.ComName = _comName;
                loginInfo.UserId = Convert.ToInt64(_userId);
                loginInfo.MemberId = Convert.ToInt64(_memberId);
                loginInfo.InputName = _inputName;
            }
            else
            {
                loginInfo = new LoginInfo()
                {
                    LoginName = _loginName,
                    Pwd = _loginPassword,
                    ComName = _comName,
                    UserId = Convert.ToInt64(_userId),
                    MemberId = Convert.ToInt64(_memberId),
                    InputName = _inputName
                };
            }
            _resposity.Save(loginInfo);
        }

        public static bool HasLoginInfo
        {
            get
            {
                // Loads the whole list of records just to test whether any row exists.
                return _resposity.Query<LoginInfo>().List().Any();
            }

        }

        public static LoginInfo GetLoginInfo()
        {
            return _resposity.Query<LoginInfo>().SingleOrDefault();
        }

        /// <summary>
        /// Routes the stored _comStatus rather than a server reply. It returns true only for
        /// Deleted, UserdDeleted and Frozen, where the login view receives an error status. Every
        /// other status sends a shell message, resets the login view to Defalut and returns false.
        /// </summary>
        public static bool Refresh()
        {
            if (_shellViewModel == null)
            {
                _shellViewModel = IocApp.Get<IShellViewModel>();
            }
            switch (ComStatus)
            {
                case ComStatus.New:
                    if (_comInfoFullStatus)
                    {
                        _shellViewModel.SendLoginMessage(null, "LoginNoInfo");
                    }
                    else
                    {
                        _shellViewModel.SendLoginMessage(_comName, "LoginInfoChecking");
                    }
                    break;

                case ComStatus.Approved_Revised:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfo");
                    break;
                case ComStatus.Rejected:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfoNotAcpt");
                    break;
                case ComStatus.Approved:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfo");
                    break;
                case ComStatus.UserdDeleted:
                case ComStatus.Deleted:
                    // When the login view is open, only its status text changes. Otherwise
                    // SetStatusError logs out and opens a new login dialog.
                    if (vm.IsActive)
                        vm.SetLoginStatus(LoginStatusEnum.DeleteError.ToString());
                    else
                        SetStatusError(LoginStatusEnum.DeleteError.ToString());
                    return true;
                case ComStatus.Frozen:
                    if (vm.IsActive)
                        vm.SetLoginStatus(LoginStatusEnum.DisableError.ToString());
                    else
                        SetStatusError(LoginStatusEnum.DisableError.ToString());
                    return true;
                case ComStatus.Rejected_Revised:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfoChecking");
                    break;
                default:
                    break;
            }
            vm.SetLoginStatus(LoginStatusEnum.Defalut.ToString());
            return false;
        }

        /// <summary>
        /// Unlike Refresh(), this reads the status from the server entity and stores it. A null
        /// ComStatus returns false at once, with no message sent and the stored status unchanged.
        /// </summary>
        public static bool Refresh(QuabevoEntity entity)
        {
            if (_shellViewModel == null)
            {
                _shellViewModel = IocApp.Get<IShellViewModel>();
            }
            if (entity.ComStatus == null)
            {
                return false;
            } 

            ComStatus comStatus;
            // The TryParse result is ignored. On failure comStatus holds default(ComStatus), which
            // is then stored and routed like any other value.
            Enum.TryParse<ComStatus>(entity.ComStatus, out comStatus);
            _comStatus = comStatus;

            switch (comStatus)
            {
                case ComStatus.New:
                    // This is the only place that sets _comInfoFullStatus to true. Any other value
                    // sends LoginInfoChecking and leaves the flag as UpdateComStatus left it.
                    if (entity.ComInfoFullStatus == "0") // "0"： 未完善，需要完善企业信息
                    {
                        _comInfoFullStatus = true;
                        _shellViewModel.SendLoginMessage(null, "LoginNoInfo");
                    }
                    else
                    {
                        _shellViewModel.SendLoginMessage(_comName, "LoginInfoChecking");
                    }
                    break;

                case ComStatus.Approved_Revised:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfo");
                    break;
                case ComStatus.Rejected:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfoNotAcpt");
                    break;
                case ComStatus.Approved:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfo");
                    break;
                case ComStatus.UserdDeleted:
                case ComStatus.Deleted:
                    if (vm.IsActive)
                        vm.SetLoginStatus(LoginStatusEnum.DeleteError.ToString());
                    else
                        SetStatusError(LoginStatusEnum.DeleteError.ToString());
                    return true;
                case ComStatus.Frozen:
                    if (vm.IsActive)
                        vm.SetLoginStatus(LoginStatusEnum.DisableError.ToString());
                    else
                        SetStatusError(LoginStatusEnum.DisableError.ToString());
                    return true;
                case ComStatus.Rejected_Revised:
                    _shellViewModel.SendLoginMessage(_comName, "LoginInfoChecking");
                    break;
                default:
                    break;
            }
            vm.SetLoginStatus(LoginStatusEnum.Defalut.ToString());
            return false;
        }



        /// <summary>
        /// Returns true when the reply was handled as an error, so the caller should stop. A null
        /// entity is treated as a network failure.
        /// </summary>
        public static bool UpdateComStatus(ScreenViewModel viewModel, QuabevoEntity entity)
        {
            if (entity == null)
            {
                SetNetWorkError();
                return true;
            }
            _comInfoFullStatus = false;
            // A business flag of "0" is reported as disabled before the company status is
            // examined.
            if (entity.BusinessFlag == "0")
            {
                SetStatusError(LoginStatusEnum.DisableError.ToString());
                entity.BusinessError = null;
                return true;
            } 
            if (Refresh(entity)) // check the status of COM
            {
                return true;
            }

            // BusinessError is cleared after use, so a later CheckErrorList on the same entity
            // does not show it a second time.
            if (entity.BusinessError.IsNotNull() && entity.BusinessError.Contains("密码错误"))
            {
                vm.SetLoginStatus(LoginStatusEnum.PasswordError.ToString());
                entity.BusinessError = null;
                return true;
            }
            if (CheckErrorList(viewModel, entity))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shares its steps with SetStatusError and differs only in the fixed "NetworkError" status
        /// text.
        /// </summary>
        public static void SetNetWorkError()
        {
            if (_isLoginSuccess)
            {
                Logout();
            }
            if (vm.IsActive)
            {
                vm.TryClose();
            }
            // The login view model is resolved again from the container after the old one has been
            // closed, and the status is set before ShowDialog.
            vm = IocApp.Get<ILoginViewModel>();
            vm.SetLoginStatus("NetworkError");
            ViewManager.ShowDialog(vm);
        }

        public static void SetStatusError(string status)
        {
            if (_isLoginSuccess)
            {
                Logout();
            }
            if (vm.IsActive)
            {
                vm.TryClose();
            }
            vm = IocApp.Get<ILoginViewModel>();
            vm.SetLoginStatus(status);
            ViewManager.ShowDialog(vm);
        }

        /// <summary>
        /// Errors are checked first, so when both fields are filled only Errors is shown. The
        /// method returns true whenever either field is shown.
        /// </summary>
        public static bool CheckErrorList(ScreenViewModel viewModel, QuabevoEntity entity)
        {
            if (entity.Errors.IsNotNullOrEmpty())
            {
                MessageDialogView.ShowWarning(viewModel.SelfView, entity.Errors);
                return true;
            }
            if (entity.BusinessError.IsNotNullOrEmpty())
            {
                // A message containing this substring shows a confirm dialog instead of a warning.
                // Choosing OK opens the membership page through CreateUrlWithLogon.
                if (entity.BusinessError.Contains("上限"))
                {
                    var result = MessageDialogView.ShowDialog(viewModel.SelfView,
                                                         "抱歉，您在本平台发布的询价单已经达到上限，您可以免费申请高级会员提升发布上限。",
                                                         MessageDialogButton.OK_Cancel,
                                                         MessageDialogImage.Help,
                                                         "立即申请");
                    if (result == MessageDialogResult.OK)
                    {
                        Core.Common.SOACaller.HttpHelper.OpenUrl(CreateUrlWithLogon("http://www.vendor.example/membership/"));
                    }
                }
                else
                {
                    MessageDialogView.ShowWarning(viewModel.SelfView, entity.BusinessError);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of str with MD5 and returns the hex text produced by the
        /// ByteArrayToHexString extension.
        /// </summary>
        public static string CustomMd5(string str)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            var md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            return md5Bytes.ByteArrayToHexString();
        }

        public static string CreateUrlWithLogon(string url)
        {
            // For login "abc" and url "u", the hashed text is "abc##u##quabevo".
            var encryptCode = string.Format("{0}##{1}##{2}", LoginName, url, "quabevo");
            // The MD5 hex text is encoded again as UTF-8, passed to Create64Token, and the stored
            // password is appended to the result.
            string token = string.Format("{0}{1}", SOACaller20.Create64Token(Encoding.UTF8.GetBytes(CustomMd5(encryptCode))), _loginPassword);
            // LoginName, url, the fixed tab value and the token are inserted into the query string
            // as they are.
            var para = string.Format("username={0}&sucurl={1}&tab={2}&token={3}", LoginName, url, "quabevo", token);
            return string.Format("http://login.vendor.example/client/logon?{0}", para);
        }
    }
}
