/*
 * Shows a modal warning window and keeps the user's choice to stop seeing it. The constructor
 * reads the saved flag from the stored settings. Both button handlers reload the settings, copy
 * the current flag into them and save before acting. Confirm then closes the dialog, while Modify
 * opens the backup configuration on top and leaves this dialog open.
 */
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Special.Theme.Views;
using System.Windows;

namespace Quabevo.Shell.Views.GenericViews
{
    public partial class WarnCantWriteView : Window
    {
        #region == 構造 ==
        public WarnCantWriteView()
        {
            InitializeComponent();

            var appsetting = AppSetting.LoadData();
            _noWarnCantWrite = appsetting.NoWarnCantWrite;
        }
        #endregion

        #region == 静的方法 ==
        public static MessageDialogResult ShowWarn(Window mainView)
        {
            var warnView = new WarnCantWriteView()
            {
                Owner = mainView
            };

            // ShowDialog gives null or false unless DialogResult was set to true; both map to
            // Negative, so only that case returns Affirmative.
            var result = warnView.ShowDialog();
            if (result.HasValue && result.Value)
                return MessageDialogResult.Affirmative;
            else
                return MessageDialogResult.Negative;
        }
        #endregion

        private bool _noWarnCantWrite = false;
        public bool NoWarnCantWrite
        {
            get { return _noWarnCantWrite; }
            set
            {
                _noWarnCantWrite = value;
                OnPropertyChanged("WarnCantWrite");
            }
        }

        private void Confirm(object sender, RoutedEventArgs e)
        {
            var setting = AppSetting.LoadData();
            setting.NoWarnCantWrite = _noWarnCantWrite;
            setting.SaveData();
            // Setting DialogResult closes this modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void Modify(object sender, RoutedEventArgs e)
        {
            var setting = AppSetting.LoadData();
            setting.NoWarnCantWrite = _noWarnCantWrite;
            setting.SaveData();

            // The configuration window gets this dialog as its owner, not the main window.
            AutoBackupConfigView.ShowConfig(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
