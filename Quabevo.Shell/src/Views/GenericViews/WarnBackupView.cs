/*
 * Shows a modal backup warning that displays a caller-supplied message. An integer type decides
 * whether confirming also opens the automatic backup configuration window. ShowWarn creates the
 * window with the given owner, blocks on ShowDialog, and maps the result to Confirm or Cancel.
 * Confirm runs the optional configuration step and then closes the window with a true result.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Quabevo.Special.Theme.Views;


namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// WarnBackupView.xaml 的交互逻辑
    /// </summary>
    public partial class WarnBackupView : Window
    {
        private string _strWarnText;
        /// <summary>
        /// Action selector; only 1 adds the configuration step, and any other value simply closes
        /// the window.
        /// </summary>
        private int _iType = 0;

        /// <summary>
        /// Stores the message before InitializeComponent, so WarnText already holds it when the
        /// markup loads.
        /// </summary>
        public WarnBackupView(string strMessage, int iType)
        {
            _strWarnText = strMessage;
            _iType = iType;   
            InitializeComponent();
        }

        public string WarnText
        {
            get { return _strWarnText; }
            set
            {
                _strWarnText = value;
                OnPropertyChanged("WarnText");
            }
        }

        /// <summary>
        /// 
        /// 警告
        /// 
        /// </summary>
        public static MessageDialogResult ShowWarn(Window mainView, string strMessage, int iType)
        {
            var warnView = new WarnBackupView(strMessage, iType)
            {
                Owner = mainView
            };

            // A missing result or true gives Confirm; false gives Cancel.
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

        private void Confirm(object sender, RoutedEventArgs e)
        {
            // With type 1, the config window opens with this warning as its owner. Its result is
            // ignored, so the dialog returns true either way.
            if (_iType == 1)
            {
                AutoBackupConfigView.ShowConfig(this);
            }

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
