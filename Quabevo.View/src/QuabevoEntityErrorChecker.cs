/*
 * Checks a QuabevoEntity returned after login or a request and reports the first problem it finds,
 * returning true so the caller can stop. HasError runs the checks in a fixed order: missing
 * entity, business flag, company status, password text, entity errors, then any other business
 * error. Each failing check either updates the shared login view model's status, logs out, or
 * shows a dialog on the given owner window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Home;
using Caliburn.Micro;
using LoginStoring = Quabevo.Data.Service.LoginStoring;
using ComStatus = Quabevo.Data.Entity.QuabevoInfo.ComStatus;

namespace Quabevo.View
{
    public class QuabevoEntityErrorChecker
    {
        private QuabevoEntityErrorChecker() { }   

        /// <summary>
        /// Resolved once from ClassFactory when the type is first used and shared by every check
        /// below.
        /// </summary>
        private static ILoginViewModel _loginViewModel = ClassFactory.GetInstance<ILoginViewModel>();
        /// <summary>
        /// Suspend becomes DisableError; the three closed or deleted statuses all become
        /// DeleteError.
        /// </summary>
        private static readonly Dictionary<ComStatus, LoginStatusEnum> _comStatusLoginStatusEnumMap = new Dictionary<ComStatus, LoginStatusEnum>()
        {
            { ComStatus.Closed, LoginStatusEnum.DeleteError},
            { ComStatus.UserdDeleted, LoginStatusEnum.DeleteError},
            { ComStatus.Deleted, LoginStatusEnum.DeleteError},
            { ComStatus.Suspend,LoginStatusEnum.DisableError},                
        };

        /// <summary>
        /// Order matters: the password check must run before IsInquiryBillsOverUpperLimit, which
        /// would otherwise show the same BusinessError as a plain warning.
        /// </summary>
        public static bool HasError(QuabevoEntity entity, Window ownerWin)
        {
            // A null entity is treated as a network failure, which also logs out.
            if (entity == null)
            {
                ShowErrorInLoginWin(LoginStatusEnum.NetworkError);
                return true;
            }

            if (entity.BusinessFlag == "0")
            {
                ShowErrorInLoginWin(LoginStatusEnum.DisableError);
                // Clearing BusinessError keeps a later check on the same entity from reporting it
                // again.
                entity.BusinessError = null;
                return true;
            }

            if (IsCompanyStatusError(entity.ComStatus))
                return true;

            // Matches the localized PasswordError text anywhere in the message.
            if (entity.BusinessError.IsNotNull() && entity.BusinessError.Contains(LanguageReader.GetValue("PasswordError")))
            {
                _loginViewModel.SetLoginStatus(LoginStatusEnum.PasswordError.ToString());               
                entity.BusinessError = null;             
                return true;
            }

            if (entity.Errors.IsNotNullOrEmpty())
            {
                MessageDialogView.ShowWarning(ownerWin,entity.Errors, MessageDialogButton.OK);
                // After the warning dialog the login status goes back to its default rather than
                // an error state.
                _loginViewModel.SetLoginStatus(LoginStatusEnum.Defalut.ToString()); 
                return true;
            }

            if (IsInquiryBillsOverUpperLimit(entity,ownerWin))
                return true;

            return false;
        }

        public static void ShowErrorInLoginWin(LoginStatusEnum status)
        {
            // Logs out first, then sets the status shown in the login window.
            LoginHelper.Logout();
            _loginViewModel.SetLoginStatus(status.ToString()); 
        }


        private static bool IsCompanyStatusError(string strComStatus)
        {
            // A blank status counts as no error and leaves the login status untouched.
            if (string.IsNullOrWhiteSpace(strComStatus))
            {
                return false;
            }
 
            ComStatus mStatus;
            // The TryParse result is ignored: an unknown status string leaves mStatus at the
            // enum's default value and falls to the default branch, unless that default is one of
            // the listed statuses.
            Enum.TryParse(strComStatus, out mStatus);

            switch (mStatus)
            {
                case ComStatus.Closed:
                case ComStatus.UserdDeleted:
                case ComStatus.Deleted:
                case ComStatus.Suspend:
                    // When the login view model is active only its status changes; otherwise the
                    // session is logged out too.
                    if (_loginViewModel.IsActive)
                        _loginViewModel.SetLoginStatus(_comStatusLoginStatusEnumMap[mStatus].ToString());
                    else
                        ShowErrorInLoginWin(_comStatusLoginStatusEnumMap[mStatus]);
                    return true;
                default:
                    // Reached on every valid non-error status, so a normal status also resets the
                    // login status to default.
                    _loginViewModel.SetLoginStatus(LoginStatusEnum.Defalut.ToString());
                    return false;
            }
        }

        private static bool IsInquiryBillsOverUpperLimit(QuabevoEntity entity,Window ownerWin)
        {
            if(entity.BusinessError.IsNotNullOrEmpty())
            {
                // A business error containing the limit marker offers an upgrade page; the Yes
                // button opens the URL built by CreateUrlWithLogon.
                if (entity.BusinessError.Contains("上限"))
                {
                    var result = MessageDialogView.ShowDialog(ownerWin,
                        "抱歉，您在示例采购网发布的询价单已经达到上限，您可以申请百购通会员提升发布上限。",
                        MessageDialogButton.YesNo, MessageDialogImage.Forbid, "立即申请");

                    if (result == MessageDialogResult.Yes)
                        Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(Quabevo.Data.Service.LoginStoring.CreateUrlWithLogon("http://www.procurement.example/membership/"));
 
                    return true;
                }

                // Any other non-empty business error is shown as a warning and still counts as an
                // error.
                MessageDialogView.ShowWarning(ownerWin, entity.BusinessError, MessageDialogButton.OK);                
                return true;
            }
            return false;
        }
    }
}
