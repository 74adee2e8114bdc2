/*
 * Drives the account registration dialog. It requests a verification code through an identity-code
 * child dialog, then validates the form and submits it. The password lives outside CurrentInfo:
 * the PasswordBox change handler from PwdLoaded captures it, and Save copies it in as Base64.
 * After a successful Register call, a native UID is read and reported before the dialog closes.
 */
using System;
using System.Text;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Home;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.Login.ViewModels
{
    public class RegisterViewModel : DetailViewModelBase, IRegisterViewModel
    {
        /// <summary>
        /// The title comes from the language resource, and the setter discards assignments, so the
        /// name cannot be overwritten.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("RegistAccount");//"注册账户";
            }

            set
            {

            }
        }
        private RegisterInfo _currentInfo = new RegisterInfo();
        public RegisterInfo CurrentInfo
        {
            get { return _currentInfo; }

            set
            {
                _currentInfo = value;
                NotifyOfPropertyChange(() => CurrentInfo);
            }
        }

        /// <summary>
        /// Native export read in Save; it receives a reference to the buffer's first byte along
        /// with the buffer length.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute(@"Library/UID-DLL.dll", EntryPoint = "GetBZUID", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int GetBZUID(ref Byte memory, int b);

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        private string _passWord;
        /// <summary>
        /// Must be called with the view's PasswordBox; until it is, and until the password changes,
        /// _passWord stays null.
        /// </summary>
        public void PwdLoaded(PasswordBox pwd)
        {
            pwd.PasswordChanged += (sender, e) =>
            {
                _passWord = pwd.Password;
            };
        }

        public void GeVerificationCode()
        {
            if (CurrentInfo.LogonName.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "MobileNumberIsRequiredMsg");//手机号为必填项
                return;
            }
            // Requires 11 digits starting with 1, e.g. 13012345678 passes and 1301234567 (10
            // digits) fails.
            if (!System.Text.RegularExpressions.Regex.IsMatch(CurrentInfo.LogonName, "^1[0-9]{10}$"))
            {
                MessageDialogView.ShowWarning(SelfView, "MobileNumberRuleErrorMsg");//手机号格式错误
                return;
            }

            IsEnableValidate = false;
            NotifyOfPropertyChange(() => IsEnableValidate);

            var identityCodeVm = ClassFactory.GetInstance<IIdentityCodeViewModel>();
            identityCodeVm.SetConfirmAction(IdentityCodeConfirm);

            ActivateItem(identityCodeVm);
            OpenChildView();
        }

        private void IdentityCodeConfirm(string identityCode)
        {
            // An empty code only closes the child view, and no request is sent.
            if (identityCode.IsNullOrEmpty())
            {
                this.CloseChildView();
                return;
            }
            CloseChildView();

            // On success a popup is shown; the request carries CurrentInfo.Mobile together with
            // the identity code.
            this.QuabevoRequest(() => QuabevoAccountRegisterRequestInfo.GeVerificationCode(CurrentInfo.Mobile, identityCode),
              x => { MessagePopUpPanel.Show("VerificationCodePostMsg"); });//验证码已发送
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, showing one warning and marking the
        /// event handled.
        /// </summary>
        protected override bool OnAfterValidate(RoutedEventArgs e)
        {
            if (CurrentInfo.LogonName.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "用户名为必填项");
                e.Handled = true;
                return false;
            }
            if (_passWord.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "PasswordIsRequiredMsg");//密码不能为空
                e.Handled = true;
                return false;
            }
            // Accepts 6 to 20 ASCII letters or digits: 'abc123' passes, while 'abc12' and
            // 'abc-123' fail.
            if (!System.Text.RegularExpressions.Regex.IsMatch(_passWord, "^[a-zA-Z0-9]{6,20}$"))
            {
                MessageDialogView.ShowWarning(SelfView, "PasswordFormatErrorMsg");//密码格式不正确
                e.Handled = true;
                return false;
            }
            if (CurrentInfo.ComName.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "公司名称为必填项");
                e.Handled = true;
                return false;
            }
            // An unset UsingMode equals the enum's default value and is rejected.
            if (CurrentInfo.UsingMode == default(UsingMode))
            {
                MessageDialogView.ShowWarning(SelfView, "使用模式为必选项");
                e.Handled = true;
                return false;
            }
            return true;
        }


        protected override void OnSave()
        {
        }

        public override void Save()
        {
            // The password is sent as Base64 of its UTF-8 bytes, e.g. 'abc123' becomes 'YWJjMTIz'.
            var code = Encoding.UTF8.GetBytes(_passWord);
            CurrentInfo.Password = Convert.ToBase64String(code);
            IsCloseTriggeredBySave = true;

            this.QuabevoRequest(() => QuabevoAccountRegisterRequestInfo.Register(CurrentInfo.VerificationCode, CurrentInfo),
                x =>
                {
                    //UID远程认证 start
                    byte[] memory = new Byte[33];
                    // Passing ref memory[0] gives the native code the address of the first byte,
                    // together with the 33-byte length.
                    GetBZUID(ref memory[0], 33);

                    // All 33 bytes are decoded with the system's default code page.
                    string uid = System.Text.Encoding.Default.GetString(memory, 0, memory.Length);

                    // Exceptions from this report are ignored and its result goes unused, so the
                    // dialog still closes after registration.
                    this.QuabevoRequestIgnoreException(() => QuabevoNorvalorRequestInfo.AfterRegistered(RegistryHelper.RegistryInfo.SourceMark, uid), xx =>
                    {
                    });
                    //UID远程认证 end
                    TryClose(true);
                }, null);
        }
         
        //显示用户协议
        public void LinkToCnTerms()
        {
            // Both link methods open a fixed page through HttpHelper.
            HttpHelper.OpenUrl("http://www.vendor-portal.example/info/ensure/46146.htm");
        }

        //显示用户政策
        public void LinkToCnPolicy()
        {
            HttpHelper.OpenUrl("http://www.vendor-portal.example/info/ensure/63303.htm");
        }

    }

}
