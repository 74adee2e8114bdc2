/*
 * Gates printing on the account's value-added subscription state, read from a product-combination
 * request. Execute gets that state through GetVipInfo and returns true to let the marked method
 * run. A missing state shows a web-message print dialog and an expired one shows a renewal prompt;
 * both block. A not-opened state asks the user whether to request activation and continues only if
 * that request goes through. Any other state passes without a dialog.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows;

namespace Quabevo.Module.Bill.Base.Authority
{
    /// <summary>
    /// 打印打开的权限
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class VipPrintAuthAttribute : Attribute, IPreProcessor
    {
        /// <summary>
        ///     获取VIP组合信息
        /// </summary>
        /// <returns>最高VIP信息</returns>
        public VipSimpleInfo GetVipInfo()
        {
            QuabevoProdCombinationInfoListResponse response = null;

            VipSimpleInfo result = null;

            // Requests the list with a null argument and keeps only its VipInfo; a null response
            // or a null VipInfo both give null.
            response = QuabevoProdCombinationRequestInfo.GetList(null);

            if (response != null
                && response.VipInfo != null)
            {
                result = response.VipInfo;
            }

            return result;
        }

        public bool Execute()
        {
            VipSimpleInfo vipInfo = GetVipInfo();

            if (vipInfo == null)
            {
                WebMessageForPrintDialogView.ShowDialogEx();
                return false;
            }

            // States other than EXPIRED and NOT_OPEN fall through to return true.
            switch (vipInfo.VipState)
            {
                case VipState.EXPIRED:
                    ShowExpriedDialogEx();

                    return false;
                case VipState.NOT_OPEN:
                    // The caller continues only when the user accepted and the activation request
                    // succeeded.
                    return ShowNotOpenDialogEx();
            }

            return true;
        }

        /// <summary>
        ///     显示未开通信息
        /// </summary>
        /// <returns>是否关闭本单</returns>
        public static bool ShowNotOpenDialogEx()
        {
            Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;

            MessageDialogResultEx result = MessageDialogView.ShowDialogEx(currnetWindow,
                              ScreenViewModel.GetLanguageValue("ValueAddedNotOpenMsg"), MessageDialogButton.YesNo, MessageDialogImage.Error,
                              null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));

            // Only an OK result starts the activation request; any other answer falls through to
            // the final return false.
            if (result == MessageDialogResultEx.OK)
            {
                QuabevoResponseInfoBase createVipMessResponse = null;

                // Sends an activation message tagged for the print service.
                createVipMessResponse = QuabevoProdCombinationRequestInfo.CreateVipMess("print");

                // A null response or a return code of "1" is handled as a network failure: an
                // error dialog is shown and false is returned. Any other code returns true.
                if (createVipMessResponse == null
                    || createVipMessResponse.ReturnCode == "1")
                {
                    MessageDialogView.ShowDialogEx(currnetWindow,
                                          ScreenViewModel.GetLanguageValue("NetworkErrorThenTryMsg"), MessageDialogButton.OK, MessageDialogImage.Error,
                                          null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public static void ShowExpriedDialogEx()
        {
            Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;

            // Puts the main login name in front of the localized expiry text and labels the OK
            // button with the localized renew text.
            MessageDialogResultEx result = MessageDialogView.ShowDialogEx(currnetWindow,
                              string.Format("主账号：{0}{1}",
                                            LoginStoring.MainLoginName,
                                            ScreenViewModel.GetLanguageValue("ValueAddedExpiredMsg")),
                              MessageDialogButton.OK, MessageDialogImage.Error,
                              ScreenViewModel.GetLanguageValue("RenewNow"),
                              null,
                              ScreenViewModel.GetLanguageValue("PromptingMessage"));

            //联系在线客服
            string url = "http://wpa.qq.com/msgrd?v=3&uin=10000&site=qq&menu=yes";
            // The contact address opens only when the user pressed the renew button; exceptions
            // from starting the process are caught and ignored.
            try
            {
                if (result == MessageDialogResultEx.OK)
                    System.Diagnostics.Process.Start(url);
            }
            catch (Exception)
            {
            }
            finally
            {

            }
        }
    }
}
