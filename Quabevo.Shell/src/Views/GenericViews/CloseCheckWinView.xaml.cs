/*
 * Dialog shown to collect the user's choice on closing. Each button stores a CloseType value
 * (continue quitting, submit a message, import products, import suppliers) and closes the window,
 * so the choice remains in CloseType after the window is gone. Submitting needs a radio option
 * chosen through OnChecked; otherwise a warning is shown and the window stays open. The bound
 * properties raise PropertyChanged through NotifyPropertyChanged. HasError and Validate form a
 * validation hook that switches validation on and asks bindings to update their sources.
 */
using Quabevo.Data.Service;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// CloseCheckWinView.xaml 的交互逻辑
    /// </summary>
    public partial class CloseCheckWinView : Window, INotifyPropertyChanged
    {
        private bool? _canValidateMark = true;
        public bool? CanValidateMark
        {
            get { return _canValidateMark; }
            set
            {
                _canValidateMark = value;
                NotifyPropertyChanged("CanValidateMark");
            }
        }

        /// <summary>
        /// 验证事件
        /// </summary>
        public virtual void Validate(RoutedEventArgs e)
        {
            // Marks the event handled exactly when HasError is true; reading HasError also changes
            // the validation flags and the error list as a side effect.
            e.Handled = HasError;
        }

        /// <summary>
        /// 是否允许验证错误信息
        /// </summary>
        public bool IsEnableValidate { get; set; }

        /// <summary>
        /// 是否可以更新绑定源
        /// </summary>
        public bool DoUpdateSource { get; set; }

        /// <summary>
        /// 验证错误控件列表
        /// </summary>
        public List<DependencyObject> ErrorControlList { get; set; }

        /// <summary>
        /// 是否存在错误信息
        /// </summary>
        public bool HasError
        {
            get
            {
                // The first read switches validation on and notifies bindings; later reads skip
                // this step.
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyPropertyChanged("IsEnableValidate");
                }
                // The list is emptied and DoUpdateSource is announced before the check. Only
                // entries added by handlers of that notification during this call can make the
                // result true.
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyPropertyChanged("DoUpdateSource");
                return ErrorControlList.Any();
            }
        }

        public CloseType CloseType { get; set; }
        private string _userName;
        private string _phone;
        private bool _isWarnVisible;
        private string _content;

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; NotifyPropertyChanged("UserName"); }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; NotifyPropertyChanged("Phone"); }
        }

        public bool IsWarnVisible
        {
            get { return _isWarnVisible; }
            set { _isWarnVisible = value; NotifyPropertyChanged("IsWarnVisible"); }
        }

        public string UserContent
        {
            get { return _content; }
            set { _content = value; NotifyPropertyChanged("UserContent"); }
        }

        public CloseCheckWinView()
        {
            InitializeComponent();
            ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// 0 means no option has been chosen yet; the field starts at 0 and is set by OnChecked.
        /// </summary>
        private int _radioIndex;

        public void OnChecked(int radioIndex)
        {
            _radioIndex = radioIndex;
            // Picking an option hides any warning raised by an earlier empty submit.
            IsWarnVisible = false;
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            CloseType = CloseType.ContinueQuite;
            Close();
        }

        private void btnCommit_Click(object sender, RoutedEventArgs e)
        {
            // Example: with no OnChecked call, or after OnChecked(0), submit only shows the
            // warning and returns; after OnChecked(2) it sets SubmitMsg and closes.
            if (_radioIndex == 0)
            {
                IsWarnVisible = true;
                return;
            }
            CloseType = CloseType.SubmitMsg;
            SendQuestionnaire();
            Close();
        }

        private void ImportProds_Click(object sender, RoutedEventArgs e)
        {
            CloseType = CloseType.ImportProduct;
            Close();
        }

        private void ImportSuppliers_Click(object sender, RoutedEventArgs e)
        {
            CloseType = CloseType.ImportSupplier;
            Close();
        }

        private void SendQuestionnaire()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
