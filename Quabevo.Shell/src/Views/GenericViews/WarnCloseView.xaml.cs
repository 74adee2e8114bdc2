/*
 * Asks the user to confirm closing the app inside a modal window owned by the main view. The user
 * can also choose whether to close directly and whether to be warned again. ShowWarn opens the
 * dialog and turns its outcome into a MessageDialogResult. Activation reloads the stored
 * CloseAppDirectly value, and confirming writes both choices back to AppSetting before the dialog
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// Interaction logic for WarnCloseView.xaml
    /// </summary>
    public partial class WarnCloseView : Window, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Static, so the value is shared by every instance of this window.
        /// </summary>
        private static bool _closeAppDirectly;
        public bool CloseAppDirectly
        {
            get { return _closeAppDirectly; }
            set
            {
                _closeAppDirectly = value;
                OnPropertyChanged("CloseAppDirectly");
            }
        }

        private bool _notWarnCloseApp;
        public bool NotWarnCloseApp
        {
            get { return _notWarnCloseApp; }
            set
            {
                _notWarnCloseApp = value;
                OnPropertyChanged("NotWarnCloseApp");
            }
        }

        #endregion

        #region Constructors

        public WarnCloseView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Overriden
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Runs on every activation, so the stored value overwrites any unsaved change each
            // time the window regains focus.
            LoadAppSetting();
        }
        #endregion
        
        #region Methods

        public static MessageDialogResult ShowWarn(Window mainView)
        {
            var warnWindow = new WarnCloseView {Owner = mainView};
            var rs = warnWindow.ShowDialog();
            // A null result maps to Affirmative. Cancel closes without setting DialogResult, which
            // WPF reports as false, giving Negative.
            return rs.HasValue ? (((bool)rs)?MessageDialogResult.Affirmative:MessageDialogResult.Negative) : MessageDialogResult.Affirmative;
        }

        private void ConfirmClose(object sender, RoutedEventArgs e)
        {
            // Saved before DialogResult, because setting DialogResult closes the window.
            SaveSetting();
            this.DialogResult = true;
        }

        public void SaveSetting()
        {
            var setting = AppSetting.LoadData();
	        setting.CloseAppDirectly = _closeAppDirectly;
            // Stored inverted. NotWarnCloseApp is never loaded, so it starts false in each new
            // window.
            setting.WarnCloseApp = !_notWarnCloseApp;
            setting.SaveData();
        }

        public void LoadAppSetting()
        {
            AppSetting setting = AppSetting.LoadData();
            CloseAppDirectly = setting.CloseAppDirectly;
        }

        private void CancelClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a handler removed between the check and the call is not invoked
            // as null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #endregion
    }
}
