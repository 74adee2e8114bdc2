/*
 * Guards a method by running this check first: true lets the method run, and false stops it after
 * warning that data is still loading.
 */
namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    using System;
    using Quabevo.Core.Common.Helpers;
    using Caliburn.Micro;
    using Quabevo.Special.Theme.Views;
    using System.Windows;
    using Quabevo.Core.WPF.Common.LanguageEx;

    /// <summary>
    /// 检查Cache数据源是否已经加载，如果还没有加载完毕就弹窗提示，然后终止方法的执行
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class CacheLoadingCheckerAttribute : Attribute, IPreProcessorWithScreen
    {
        public bool Execute(object context)
        {
            // When SysHelper.Canmodify is true, the check passes and no warning is shown.
            if (SysHelper.Canmodify)
                return true;

            // A context that is not a ScreenViewModel also passes, because there is no screen to
            // warn on.
            if (!(context is ScreenViewModel))
                return true;

            var screen = (ScreenViewModel)context;
            if (screen.ErrorPopUpPanel != null)
            {
                // The screen's own panel is used first, and the main-window dialog is only the
                // fallback.
                screen.ErrorPopUpPanel.Show("LoadingData");
            }
            else
            {
                MessageDialogView.ShowWarning(Application.Current.MainWindow, LanguageReader.GetValue("LoadingData"), MessageDialogButton.OK);
            }
            return false;
        }
    }

}
