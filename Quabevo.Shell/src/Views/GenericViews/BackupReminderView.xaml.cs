using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Special;
using System;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;

namespace Quabevo.Shell.Views.GenericViews
{
	/// <summary>
	/// Interaction logic for BackupReminderView.xaml
	/// </summary>
	public partial class BackupReminderView : Window, INotifyPropertyChanged {

        private bool _backupReminder;
        public bool NoBackupReminder
        {
            get { return _backupReminder; }
            set {
                _backupReminder = value;
                OnPropertyChanged("NoBackupReminder");
            }
        }

		public BackupReminderView() {
			InitializeComponent();
		}

        /// <summary>
        /// Shows the dialog and returns Negative only if it was explicitly declined.
        /// </summary>
        public static MessageDialogResult ShowWarn(Window mainView) {
            var dlg = new BackupReminderView() {
                Owner = mainView
            };

            bool? ret = dlg.ShowDialog();
            if (ret == null)
                return MessageDialogResult.Affirmative;

            return (ret == true) ? MessageDialogResult.Affirmative : MessageDialogResult.Negative;
        }

        /// <summary>
        /// The backup reminder, once a calendar month until the user turns it off. Confirmed, it leads to the
        /// backup to the cloud: first the automatic backup folder (where the cloud copy is kept before it is
        /// overwritten) is checked, unset (WarnBackupView, type 1 opens its setting) or not writable
        /// (WarnCantWriteView, unless turned off), then the backup record is fetched and the backup screen opens.
        /// </summary>
        public static void RemindIfDue(Window mainView) {
            var setting = AppSetting.LoadData();
            if (setting.NoBackupReminder || (setting.LastRemindMonth.Year == DateTime.Now.Year && setting.LastRemindMonth.Month == DateTime.Now.Month))
                return;
            if (ShowWarn(mainView) != MessageDialogResult.Affirmative)
                return;

            if (string.IsNullOrEmpty(setting.AutoBackupFolder))
                WarnBackupView.ShowWarn(mainView, "您还未设置自动备份目录，备份前的云端数据将保存到桌面。是否现在设置？", 1);
            else if (!setting.NoWarnCantWrite && !SystemHelper.CheckCanWrite(SystemHelper.GetAutoBackupFolder()))
                WarnCantWriteView.ShowWarn(mainView);

            // As the shell's 云端备份: the backup record first, then the backup screen.
            var uploadViewModel = Quabevo.Core.Container.ClassFactory.GetInstance<IUpLoadLocalDataViewModel>();
            ViewManager.ShowLoading(() => uploadViewModel.GetCloudBackupInfo(), () => ViewManager.ShowDialog(uploadViewModel));
        }

        private void ConfirmClose(object sender, RoutedEventArgs e) {
            SaveSetting();
            DialogResult = true;
        }

        public void SaveSetting() {
            // Settings are reloaded so that only these two fields are overwritten.
            AppSetting setting = AppSetting.LoadData();

            // Stores the full current time, not only the month.
            setting.LastRemindMonth = DateTime.Now;
            setting.NoBackupReminder = _backupReminder;
            setting.SaveData();
        }

        private void CancelClose(object sender, RoutedEventArgs e) {
            // Cancelling also saves, so the reminder date and the opt-out choice are stored
            // however the dialog is left. No DialogResult is set here.
            SaveSetting();
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
