/*
 * Shows a modal warning that there is not enough space for a backup, with a flag to stop this
 * warning from appearing again. The flag is read from AppSetting when the window is built and is
 * exposed through NoWarnNotEnoughSpace, which raises PropertyChanged. Confirm writes it back to
 * storage and closes the dialog. ShowWarn turns the dialog result into a MessageDialogResult. If
 * the dialog is closed any other way, the edited flag is not saved.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Special.Theme.Views;
using Microsoft.Win32;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// WarnBackupNoSpaceView.xaml 的交互逻辑
    /// </summary>
    public partial class WarnBackupNoSpaceView : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Working copy of the "don't warn again" flag; it is saved only by Confirm.
        /// </summary>
        private bool _noWarnNotEnoughSpace;

        public WarnBackupNoSpaceView()
        {
            InitializeComponent();
            // Reads the stored settings so the flag starts from its saved value.
            var sysInfo = AppSetting.LoadData();
            _noWarnNotEnoughSpace = sysInfo.NoWarnNotEnoughSpace;
        }

        public bool NoWarnNotEnoughSpace
        {
            get { return _noWarnNotEnoughSpace; }
            set
            {
                _noWarnNotEnoughSpace = value;
                OnPropertyChanged("NoWarnNotEnoughSpace");
            }
        }

        /// <summary>
        /// 
        /// 警告
        /// 
        /// </summary>
        public static MessageDialogResult ShowWarn(Window mainView)
        {
            var warnView = new WarnBackupNoSpaceView()
            {
                Owner = mainView
            };

            // Blocks until the window closes. No value gives Confirm, false gives Cancel, and true
            // gives Confirm.
            var result = warnView.ShowDialog();

            //如果没有结果
            if (!result.HasValue)
                return MessageDialogResult.Confirm;
            //如果选择了取消
            if (!result.Value)
                return MessageDialogResult.Cancel;
            //其他情况返回确认
            return MessageDialogResult.Confirm;

        }

        /// <summary>
        /// Setting DialogResult to true closes the window, so ShowWarn returns Confirm.
        /// </summary>
        private void Confirm(object sender, RoutedEventArgs e)
        {
            // Reloads settings at this point and overwrites only this flag, so other stored values
            // are kept as they are now.
            var sysInfo = AppSetting.LoadData();
            sysInfo.NoWarnNotEnoughSpace = _noWarnNotEnoughSpace;
            sysInfo.SaveData();

            //退出
            DialogResult = true;

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
