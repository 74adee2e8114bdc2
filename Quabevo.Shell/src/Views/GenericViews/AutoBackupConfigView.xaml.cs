/*
 * Lets the user choose the folder for automatic backups and stores it in the application settings.
 * The constructor reads the current folder and passes it through SetWarnText, as the folder
 * browser does with each path the user picks. SetWarnText shows the warning when the path's first
 * three characters match no available drive or the folder cannot be written, then stores the path
 * in both the field and the text box. Saving writes that stored path into freshly loaded settings
 * and closes the window with a true result.
 */
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Special.Theme.Views;
using System.Linq;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Shell.Views;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Shell.Views.GenericViews
{
	/// <summary>
	/// Interaction logic for AutoBackupConfigView.xaml
	/// </summary>
	public partial class AutoBackupConfigView : Window, INotifyPropertyChanged {

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the warning's layout space, so the window does not shift
        /// when the warning appears.
        /// </summary>
        private Visibility _warnText = Visibility.Hidden;
        public Visibility WarnText {
            get {
                return _warnText;
            }
            set {
                _warnText = value;
                OnPropertyChanged("WarnText");
            }
        }

        /// <summary>
        /// Holds the folder that SaveSetting writes; it is kept in step with the text box by
        /// SetWarnText.
        /// </summary>
        private string _strBackupFolder;
        public AutoBackupConfigView() {
            InitializeComponent();
            AppSetting.LoadData();
            autoBackupFolder.Text = _strBackupFolder = SystemHelper.GetAutoBackupFolder();

            SetWarnText(_strBackupFolder);
        }

        /// <summary>
        /// Shows the dialog and returns Negative only if it was explicitly declined.
        /// </summary>
        public static MessageDialogResult ShowConfig(Window mainView) {
            var dlg = new AutoBackupConfigView() {
                Owner = mainView
            };

            bool? ret = dlg.ShowDialog();
            if (ret == null)
                return MessageDialogResult.Affirmative;

            return (ret == true) ? MessageDialogResult.Affirmative : MessageDialogResult.Negative;
        }

        private void SaveConfig(object sender, RoutedEventArgs e) {
            SaveSetting();
            // Setting DialogResult closes the modal window and makes ShowDialog in ShowConfig
            // return true.
            DialogResult = true;
        }

        public void SaveSetting() {
            // Settings are reloaded here so that only AutoBackupFolder changes and every other
            // stored value is kept.
            AppSetting setting = AppSetting.LoadData();

            setting.AutoBackupFolder = _strBackupFolder;

            setting.SaveData();
        }

        private void Browser_Click(object sender, RoutedEventArgs e) {
            OpenChooseDirBrowser();
        }

        public void OpenChooseDirBrowser() {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                var strSelectedFolder = dlg.SelectedPath;
                SetWarnText(strSelectedFolder);
            }
        }

        public void SetWarnText(string strSelectedFolder) {
            var drivers = SystemHelper.GetAvailableDrivers();
            // Drives are matched by their root, for example "D:\Backup" gives "D:\", which matches
            // a drive whose name starts with "D:\".
            var selectedDriver = drivers.FirstOrDefault(x => x.Name.Substring(0, 3) == strSelectedFolder.Substring(0, 3));

            // no driver found
            if (selectedDriver == null)
            {
                WarnText = Visibility.Visible;
            }
            else
            {
                var canWrite = SystemHelper.CheckCanWrite(strSelectedFolder);
                if (canWrite)
                {
                    WarnText = Visibility.Hidden;
                }
                else
                {
                    WarnText = Visibility.Visible;
                }
            }

            // Text is set after WarnText, so autoBackupFolder_TextChanged already sees the new
            // warning state when it runs.
            _strBackupFolder = autoBackupFolder.Text = strSelectedFolder;
        }

        private void autoBackupFolder_TextChanged(object sender, TextChangedEventArgs e) {
            if (WarnText == Visibility.Visible) {
                btnChooseDir.IsEnabled = false;
            }
            else {
                btnChooseDir.IsEnabled = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
