using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Special;
using System;
using System.ComponentModel;
using System.Windows;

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
