using System.Windows;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;

namespace Quabevo.Core.ViewModelComponent.Special
{
    /// <summary>
    /// Caliburn.Micro pre-processor for the toolbar actions of a screen: while the screen is
    /// flagged IsNoAuthority, the action does not run and the user is told that the right is
    /// missing.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class NotifyAuthDeniedAttribute : System.Attribute, IPreProcessorWithScreen
    {
        public bool Execute(object context)
        {
            var screen = context as ScreenViewModel;
            if (screen == null || !screen.IsNoAuthority)
                return true;

            MessageDialogView.ShowWarning(screen.SelfView ?? Application.Current.MainWindow, "暂无权限，可联系管理员开通。", MessageDialogButton.OK);
            return false;
        }
    }
}
