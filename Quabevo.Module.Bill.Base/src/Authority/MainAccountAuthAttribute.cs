/*
 * Method attribute whose Execute lets an action proceed only when the stored login has no module
 * authority info; otherwise it shows a warning and returns false.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.Bill.Base.Authority
{
    /// <summary>
    /// 主账号权限（只有主账户可以操作）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class MainAccountAuthAttribute : Attribute, IPreProcessor
    {
        public bool Execute()
        {
            // Any non-null value blocks the action, even an empty one.
            if (LoginStoring.ModuleAuthorityInfos == null)
                return true;

            MessageDialogView.ShowWarning(Application.Current.MainWindow, "仅主账号可以操作！", MessageDialogButton.OK);
            return false;
        }
    }
}
