/*
 * A taskbar balloon that offers to restore cloud backup data. The constructor registers a closing
 * handler with the parent TaskbarIcon; once that fires, hovering no longer keeps the balloon open.
 * The close image asks the parent icon to close the balloon, and when the fade-out animation
 * completes, the hosting Popup is shut. OpenDownLoadDataView brings the app up and loads the cloud
 * backup info behind a loading indicator. It then shows the download dialog, or a warning if
 * loading fails.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;

namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// LastCloudBuckupCheckBalloon.xaml 的交互逻辑
    /// </summary>
    public partial class LastCloudBuckupCheckBalloon : UserControl
    {
        private bool isClosing;

        public LastCloudBuckupCheckBalloon()
        {
            this.InitializeComponent();

            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);
        }

        /// <summary>
        /// Handles the closing event of the balloon and remembers
        /// that it is being closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            //marks the balloon as closing so hovering no longer resets the close timer
            e.Handled = true;
            isClosing = true;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.CloseMe();
        }

        public void CloseMe()
        {
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // After closing has started, hovering is ignored so a close already in progress is not
            // postponed.
            if (isClosing)
            {
                return;
            }

            var tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The cast requires the balloon's direct parent to be a Popup; any other parent throws
            // InvalidCastException.
            var popup = (Popup)Parent;
            popup.IsOpen = false;
        }

        [LoginAuthor]
        public void OpenDownLoadDataView()
        {
            BehaviorLogAttribute.Write("云端有新备份数据弹窗我要恢复");
            ClassFactory.GetInstance<IShellViewModel>().OpenApp();
            // Resolving the view model once means the instance that loads the backup info is the
            // same one shown in the dialog.
            var downloadViewModel = ClassFactory.GetInstance<IDownLoadCloudDataViewModel>();
            // The first lambda does the loading work, the second shows the dialog modally on
            // success, and the third handles any exception.
            ClassFactory.GetInstance<IShellViewModel>().Loading("正在努力加载中，请稍候...",
                () => downloadViewModel.GetCloudBackupInfo(),
                () => { ViewManager.ShowDialog(downloadViewModel); }, ex =>
                {
                    // The warning is wrapped in UIThread.Invoke so the dialog is created on the UI
                    // thread.
                    UIThread.Invoke(() =>
                    {
                        MessageDialogView.ShowWarning(ClassFactory.GetInstance<IHomeViewModel>().SelfView, "当前操作的用户数过多，需要排队，过会再试吧！");
                    });
                });
        }

        private void LastCloudBuckupCheckBalloon_OnLoaded(object sender, RoutedEventArgs e)
        {
            BehaviorLogAttribute.Write("云端有新备份数据弹窗");
        }
    }
}
