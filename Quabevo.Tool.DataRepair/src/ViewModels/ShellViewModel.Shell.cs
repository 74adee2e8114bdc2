using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Tool.DataRepair.ViewModels
{
    /// <summary>
    /// The shell members the read-only bill windows of Quabevo.View reach through ViewManager
    /// (IShellViewModel). The tool has one window, no login, no message centre and no selection
    /// area, so the members for those do nothing here.
    /// </summary>
    public partial class ShellViewModel
    {
        private bool _isShowBlur;
        private bool _isLoading;
        private string _loadingMsg;

        public IList<IScreenViewModel> ScreenViewModels
        {
            get { return Items; }
        }

        public object CurrentActiveItem
        {
            get { return ActiveItem; }
        }

        public bool IsShowBlur
        {
            get { return _isShowBlur; }
            set
            {
                _isShowBlur = value;
                NotifyOfPropertyChange(() => IsShowBlur);
            }
        }

        public string LoadingMsg
        {
            get { return _loadingMsg; }
            set
            {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public string MessagesCount { get; set; }

        public bool IsShowBottom { get; set; }

        /// <summary>The tool's error report ends the process itself, so it never closes the shell.</summary>
        public bool IsCloseForErrorReport { get; private set; }

        public IScreenViewModel ProdSelectChildViewModel { get; set; }

        public void ShowScreenInMe(IScreenViewModel screen)
        {
            ActivateItem(screen);
        }

        public void Loading(string msg = null)
        {
            LoadingMsg = msg;
            IsLoading = true;
        }

        /// <summary>
        /// Runs func on a worker; actionCompleted runs on the UI thread when func returns true,
        /// actionNoCompleted receives the exception when it throws.
        /// </summary>
        public void Loading(string msg, Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null)
        {
            Loading(msg);
            WpfTask.FactoryStartNew(() =>
            {
                var result = false;
                try
                {
                    result = func();
                }
                catch (Exception exception)
                {
                    if (actionNoCompleted != null)
                        UIThread.Invoke(() => actionNoCompleted(exception));
                }
                finally
                {
                    IsLoading = false;
                    if (result && actionCompleted != null)
                        UIThread.Invoke(actionCompleted);
                }
            });
        }

        /// <summary>Starts the tool again and ends this instance.</summary>
        public void ReStart(string autoImportPath = null)
        {
            Process.Start(Assembly.GetEntryAssembly().Location, autoImportPath ?? string.Empty);
            ForceClose();
        }

        public void ForceClose()
        {
            Application.Current.Shutdown();
        }

        public object GetBView()
        {
            return SelfView;
        }

        public void baseMOpenPage(string url)
        {
            HttpHelper.OpenUrl(url);
        }

        /// <summary>The message is a language key, as the main shell takes it.</summary>
        public void ShowMessageInPopUpPanel(string message)
        {
            MessageDialogView.ShowSuccess(SelfView, LanguageReader.GetValue(message));
        }

        /// <summary>The tool is not set up by a guy wire.</summary>
        public void GuyWireCompleted() { }

        public void OpenApp() { }

        public void OnlineInquiryTool() { }

        public void UpdateLoginStatus(string status) { }

        public void UpdateLoginStatus(string strComStatus, bool isCompanyInfoFull) { }

        public void InitMessagesCount() { }

        public void ResetMessagesCount() { }

        public void QQGroupOperation() { }

        public void ShowRecommend(string supplierName, string supplierContacterName, string supplierContacterTelNo) { }

        public void OpenSelectionContentControl() { }

        public void CloseSelectionContentControl() { }

        public void OpenMessageCenterInHomeView(string tabName) { }
    }
}
