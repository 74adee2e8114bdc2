/*
 * Asks the server for a custom-field judgement and blocks use when that judgement does not come
 * back true. Execute is the pre-processor entry point: it returns true to let the marked method
 * continue, or shows an error dialog and returns false. ExecuteEx inverts that result, so its
 * callers get true when use is blocked.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows;

namespace Quabevo.Module.Bill.Base.Authority
{
    /// <summary>
    ///     检查web端是否更变自定义字段为4类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class CheckWebCustomPropAttribute : Attribute, IPreProcessor
    {
        /// <summary>
        ///     检查自定义字段
        /// </summary>
        public bool CheckWebCustomProp()
        {
            QuabevoDataResultResponse response = null;

            response = QuabevoCustomerPropRequestInfo.GetWebJudge();

            // A null response or any non-success return code makes the check return false, so a
            // failed request never blocks the user.
            if (response == null || response.ReturnCode != ResponseReturnCode.Success)
            {
                return false;
            }

            // Blocks only when the server's Result converts to false: a Result of true gives false
            // here, and Execute then returns true.
            return !response.SaftyGetProperty(ar => ar.Result.SafelyConvertTo<bool>());
        }

        public static bool ExecuteEx()
        {
            var attr = new CheckWebCustomPropAttribute();
            // Inverted: true means the dialog was shown and use is blocked.
            return !attr.Execute();
        }

        public bool Execute()
        {
            if (CheckWebCustomProp())
            {
                //显示提示信息
                ShowCannotUseDialogEx();

                return false;
            }

            return true;
        }

        /// <summary>
        ///     显示无法使用的提示
        /// </summary>
        public static void ShowCannotUseDialogEx()
        {
            // Parents the dialog to the active window, or to the main window when no window is
            // active.
            Window currnetWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            MessageDialogResultEx dialogResult =MessageDialogView.ShowDialogEx(currnetWindow,
                                        "该账户已在<a href=erp.example>https://erp.example</a>端设置更丰富的自定义字段类型，故无法使用pc端。",
                                        MessageDialogButton.OK, MessageDialogImage.Error);
        }
    }
}
