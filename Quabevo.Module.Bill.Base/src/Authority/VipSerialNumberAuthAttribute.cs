/*
 * Gates the serial-number feature on the account's value-added subscription state, using the same
 * request and dialog flow as the print gate but with serial-number texts. Execute returns true to
 * let the marked method run. A missing state shows the not-opened prompt but still returns false,
 * and an expired state shows a renewal prompt. A not-opened state continues only after a
 * successful activation request. Opened and expiring states continue after a warning that points
 * the user to the web page for serial-number management.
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
    /// 序列号的判断
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class VipSerialNumberAuthAttribute : Attribute, IPreProcessor
    {
        /// <summary>
        /// 获取VIP组合信息
        /// </summary>
        /// <returns>最高VIP信息</returns>
        public VipSimpleInfo GetVipInfo()
        {
            QuabevoProdCombinationInfoListResponse response = null;

            VipSimpleInfo result = null;

            // A null response or a null VipInfo leaves the result null, which Execute treats as a
            // missing state.
            response = QuabevoProdCombinationRequestInfo.GetList(null);

            if (response != null && response.VipInfo != null)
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
                // Whatever the user does in this prompt, a missing state always blocks, because
                // the prompt's return value is ignored.
                ShowNotOpenDialogEx();
                return false;
            }

            switch (vipInfo.VipState)
            {
                case VipState.EXPIRED:
                    ShowExpriedDialogEx();

                    return false;
                case VipState.NOT_OPEN:
                    // True only when the user accepted and the activation request succeeded; in
                    // that case the web-page warning has already been shown.
                    return ShowNotOpenDialogEx();
                case VipState.OPENED:
                case VipState.Expiring:
                    // Opened and expiring subscriptions still pass, but first get a warning that
                    // points to the web page; any other state passes silently.
                    Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
                    const string msg = @"序列号管理服务可在网页端操作，地址：<a href=inventory.example>inventory.example</a>。";
                    MessageDialogView.ShowWarning(currnetWindow, msg);
                    break;
            }

            return true;
        }

        /// <summary>
        /// 显示未开通信息
        /// </summary>
        /// <returns>是否关闭本单</returns>
        public static bool ShowNotOpenDialogEx()
        {
          Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;

            MessageDialogResultEx result = MessageDialogView.ShowDialogEx(currnetWindow,
                              ScreenViewModel.GetLanguageValue("ValueAddedOfSerialNumberNotOpenMsg"), MessageDialogButton.YesNo, MessageDialogImage.Error,
                              null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));

            if (result == MessageDialogResultEx.OK)
            {
                QuabevoResponseInfoBase createVipMessResponse = null;

                // Sends an activation message tagged for the serial-number service.
                createVipMessResponse = QuabevoProdCombinationRequestInfo.CreateVipMess("serialNumber");

                // A null response or a return code of "1" shows the network-error dialog and leads
                // to false; any other code shows the web-page warning and returns true.
                if (createVipMessResponse == null
                    || createVipMessResponse.ReturnCode == "1")
                {
                    MessageDialogView.ShowDialogEx(currnetWindow,
                                          ScreenViewModel.GetLanguageValue("NetworkErrorThenTryMsg"), MessageDialogButton.OK, MessageDialogImage.Error,
                                          null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
                }
                else
                {
                        const string msg = @"序列号管理服务可在网页端操作，地址：<a href=inventory.example>inventory.example</a>。";
                        MessageDialogView.ShowWarning(currnetWindow, msg); 
                    return true;
                }
            }

            // Reached when the user's answer is not OK or the activation request failed.
            return false;
        }

        public static void ShowExpriedDialogEx()
        {
            Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;

            // The same expiry prompt as the print gate's: the main login name plus the localized
            // expiry text, with a renew button.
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
            // The contact address opens only on OK; exceptions from starting the process are
            // caught and ignored.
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
