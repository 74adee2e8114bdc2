/*
 * Acts as a method attribute that gates an operation: Execute reads the VIP state from the
 * product-combination list request and returns whether the decorated call may go ahead. If no VIP
 * data comes back, a message dialog is shown and the call is blocked. An expired state shows a
 * renewal prompt and blocks. A not-opened state asks the user to open the service and allows the
 * call only if the open request succeeds, while any other state passes. Both dialog helpers attach
 * their message box to the active window, or to the main window if none is active.
 */
using System;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using System.Windows;
using System.Diagnostics;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base.Authority
{
    /// <summary>
    /// AllowMultiple lets the attribute be stacked on one method, and Inherited false keeps it off
    /// overriding methods.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class VipProdCombinationAttribute : Attribute, IPreProcessor
    {
        /// <summary>
        /// 获取组合商品接口返回的Vip信息
        /// </summary>
        /// <returns>
        /// QuabevoProdCombinationInfoListResponse 中的Vip信息
        /// </returns>
        public VipSimpleInfo GetVipInfo()
        {
            QuabevoProdCombinationInfoListResponse result = null;
            VipSimpleInfo list = null;
            result = QuabevoProdCombinationRequestInfo.GetList();
            // Returns null when either the response or its VIP part is missing, which Execute
            // treats as a blocking failure.
            if (result != null && result.VipInfo != null)
                list = result.VipInfo;
            return list;
        }




        public bool Execute()
        {
            VipSimpleInfo list = GetVipInfo();
            if (list == null)
            {
                WebMessageForPrintDialogView.ShowDialogEx();
                return false;
            }
            // Only EXPIRED and NOT_OPEN change the outcome; every other state falls through to
            // true.
            switch (list.VipState)
            {
                case VipState.EXPIRED:
                    ShowExpriedDialogEx();
                    return false;
                case VipState.NOT_OPEN:
                    return ShowNotOpenDialogEx();
            }
            return true;
        }

        /// <summary>
        /// 增值服务未开通，询问是否开通
        /// </summary>
        /// <returns></returns>
        public static bool ShowNotOpenDialogEx()
        {
            // The dialog needs an owner window, and the active one keeps the prompt in front of
            // where the user is working.
            Window dlgO = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);//获取当前光标所在窗口
            if (dlgO == null)
                dlgO = Application.Current.MainWindow;
            MessageDialogResultEx result = MessageDialogView.ShowDialogEx(dlgO, ScreenViewModel.GetLanguageValue("ValueAddedNotOpenMsg"), MessageDialogButton.YesNo, MessageDialogImage.Warning, null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
            // The open request is sent only when the dialog returns OK; any other answer ends in
            // false.
            if (result == MessageDialogResultEx.OK)
            {
                QuabevoResponseInfoBase result1 = null;
                result1 = QuabevoStoreRoomInfoRequestInfo.CreateVipMess();

                // A null response or a return code of "1" counts as failure, so the user sees a
                // network-error message and false is returned.
                if (result1 == null || result1.ReturnCode == "1")
                {
                    MessageDialogView.ShowDialogEx(dlgO, ScreenViewModel.GetLanguageValue("NetworkErrorThenTryMsg"), MessageDialogButton.OK, MessageDialogImage.Warning, null, null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 增值已经到期
        /// </summary>
        public static void ShowExpriedDialogEx()
        {
            Window dlgO = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);//获取当前光标所在窗口
            if (dlgO == null)
                dlgO = Application.Current.MainWindow;
            MessageDialogResultEx result = MessageDialogView.ShowDialogEx(dlgO, "ValueAddedExpiredMsg", MessageDialogButton.OK, MessageDialogImage.Warning, ScreenViewModel.GetLanguageValue("RenewNow"), null, ScreenViewModel.GetLanguageValue("PromptingMessage"));
            string purcharseUrl = "http://wpa.qq.com/msgrd?v=3&uin=123456789&site=qq&menu=yes";
            try
            {
                // The address is opened only on OK, and an exception from starting the process is
                // caught so the method still returns normally.
                if (result == MessageDialogResultEx.OK)
                    System.Diagnostics.Process.Start(purcharseUrl);
            }
            catch (Exception)
            {
            }
        }
    }
}
